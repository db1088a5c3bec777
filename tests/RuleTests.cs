/*
 * Tests RipSyncImage's loading rules and trigger logic without dialogs, each test building its own
 * Character. One theory breaks a single part of the default body per case and expects Load to
 * return false; the others check event ordering, replay from defaults when seeking back, and the
 * Selection rule.
 */
using System;
using System.Linq;
using System.Xml;
using RipSync.Plugins.Extensions.RipSyncImage;
using RipSync.Plugins.Extensions.RipSyncImage.Singer;
using Xunit;

namespace Tests {
	public class RuleTests {
		[Theory]
		[InlineData("NoImages")]
		[InlineData("SymbolTwice")]
		[InlineData("UnknownMouthImage")]
		public void BrokenDefinitionFailsTheLoad(string _case) {
			string body = Character.Triggers + Character.Images + Character.Mouths;
			switch (_case) {
			case "NoImages":
				body = Character.Triggers + Character.Mouths;
				break;
			case "SymbolTwice":
				body = body.Replace("symbol='i'", "symbol='a'");
				break;
			case "UnknownMouthImage":
				// Only the 'i' mouth is followed by </Mouths>, so only that one is changed to name
				// a missing image.
				body = body.Replace("imageName='yellow' /></Mouths>", "imageName='none' /></Mouths>");
				break;
			}
			using (Character c = new Character(body)) {
				XmlDocument doc = new XmlDocument();
				doc.LoadXml("<Object><FileName>" + c.Path1 + "</FileName></Object>");
				Assert.False(new RipSyncImage().Load(doc, doc.DocumentElement));
			}
		}

		[Fact]
		public void EventsAreMergedAndOrderedByTime() {
			using (Character c = new Character()) {
				RipSyncImage rsi = c.Open();
				Trigger x = rsi.Configure.Triggers.GetTrigger("x");
				// Events are added out of order with two at 2.0; the list must end sorted by time,
				// with only the later-added OFF left at 2.0.
				rsi.Triggers.AddTrigger(new TriggerEvent(2.0, x, true));
				rsi.Triggers.AddTrigger(new TriggerEvent(1.0, x, true));
				rsi.Triggers.AddTrigger(new TriggerEvent(2.0, x, false));
				Assert.Equal(new[] { "1True", "2False" }, rsi.Triggers.Triggers.Select(e => e.Time + "" + e.Status));
			}
		}

		[Fact]
		public void SeekingBackReplaysFromTheDefaults() {
			using (Character c = new Character()) {
				RipSyncImage rsi = c.Open("<TriggerEvent><Time>1</Time><TriggerName>x</TriggerName><Status>ON</Status></TriggerEvent>");
				// Drawing 1.2 and then 0.2 checks that x shows off again, so state is rebuilt from
				// the defaults rather than carried over from the previous call.
				Assert.Equal("magenta", Character.Colors(rsi, 1.2)[2]);
				Assert.Equal(new[] { "0", "cyan" }, Character.Colors(rsi, 0.2).Skip(2).Take(2));
			}
		}

		[Fact]
		public void SelectionTurnsTheOtherTriggersOff() {
			using (Character c = new Character()) {
				RipSyncImage rsi = c.Open(
					"<TriggerEvent><Time>1</Time><TriggerName>x</TriggerName><Status>ON</Status></TriggerEvent>"
					+ "<TriggerEvent><Time>2</Time><TriggerName>y</TriggerName><Status>ON</Status></TriggerEvent>");
				// At 1.5 only x is on; at 2.5 y's ON turns x off through the shared Selection, so
				// the '!x' part (cyan) shows again next to black.
				Assert.Equal(new[] { "magenta", "0", "0" }, Character.Colors(rsi, 1.5).Skip(2));
				Assert.Equal(new[] { "0", "cyan", "black" }, Character.Colors(rsi, 2.5).Skip(2));
			}
		}
	}
}
