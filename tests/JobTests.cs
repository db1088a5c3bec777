/*
 * UI-level tests of the RipSyncImage plugin covering drawing by time, save and load, the setting
 * dialog, plugin config, the property panel and the trigger form. xUnit makes a new class instance
 * per test, so each test gets its own Character fixture and Dispose removes its folder. Modal
 * dialogs are answered through Answer, which must be called before the code that opens them, and
 * private controls are reached with Character.Field.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using RipSync.Managers;
using RipSync.Plugins.Extensions.RipSyncImage;
using RipSync.Plugins.Extensions.RipSyncImage.Singer;
using RipSync.RSTimeTable;
using Xunit;

namespace Tests {
	public class JobTests : IDisposable {
		readonly Character c = new Character();

		public void Dispose() {
			c.Dispose();
		}

		static PreviewManager Preview {
			get { return ApplicationManager.GetInstance().PreviewManager; }
		}

		/// <summary>
		/// 設定フォームが開いたら_answerで答える。
		/// </summary>
		static void Answer(Action<RipSyncImageSettingForm> _answer) {
			// A Windows Forms timer, so Tick runs on the UI thread inside the modal dialog's
			// message loop while ShowDialog blocks the test; it polls every 100 ms, stops once a
			// setting form is open, then runs _answer once.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += (s, e) => {
				RipSyncImageSettingForm frm = Application.OpenForms.OfType<RipSyncImageSettingForm>().FirstOrDefault();
				if (frm != null) {
					timer.Stop();
					_answer(frm);
				}
			};
			timer.Start();
		}

		[Fact]
		public void DrawsFrameFromTimeTableAndTriggers() {
			RipSyncImage rsi = c.Open("<TriggerEvent><Time>1</Time><TriggerName>x</TriggerName><Status>ON</Status></TriggerEvent>");
			Assert.Equal(new Size(20, 4), rsi.GetImageSize());
			Assert.Equal("T", rsi.GetFavoriteName());
			// At 0.2: animation frame 0 (red), default mouth gray since no unit covers 0.2, x
			// still off so the 'on' part is blank and the '!x' part cyan, y off.
			Assert.Equal(new[] { "red", "gray", "0", "cyan", "0" }, Character.Colors(rsi, 0.2));
			Assert.Equal(new[] { "red", "blue", "0", "cyan", "0" }, Character.Colors(rsi, 0.7));
			// At 1.2 the one-second animation is on frame 1 (green), unit 'i' covers 1.0–1.5
			// (yellow), and x is on, so magenta replaces cyan.
			Assert.Equal(new[] { "green", "yellow", "magenta", "0", "0" }, Character.Colors(rsi, 1.2));
			// At 2.2 the two frames have wrapped back to red and the table has ended, so the mouth
			// is the default again.
			Assert.Equal(new[] { "red", "gray", "magenta", "0", "0" }, Character.Colors(rsi, 2.2));

			// An XML declaration and a comment before the root must not stop the title from being
			// read.
			File.WriteAllText(c.Path1, "<?xml version='1.0' encoding='utf-8'?><!-- c -->" + File.ReadAllText(c.Path1));
			Assert.Equal("T", c.Open().GetFavoriteName());
		}

		[Fact]
		public void SaveAndLoadKeepFileTableEventsAndImage() {
			RipSyncImage rsi = c.Open(
				"<TriggerEvent><Time>1</Time><TriggerName>x</TriggerName><Status>ON</Status></TriggerEvent>"
				+ "<TriggerEvent><Time>2</Time><TriggerName>x</TriggerName><Status>OFF</Status></TriggerEvent>");
			// A failed read of a missing file must leave the object as it was; the save below
			// still carries the original file, table and events.
			Assert.False(rsi.ReadConfig(Path.Combine(c.Dir, "none.rsi"), c.Table1));
			XmlDocument doc = new XmlDocument();
			XmlElement elm = doc.CreateElement("Object");
			doc.AppendChild(elm);
			Assert.True(rsi.Save(doc, elm));

			RipSyncImage loaded = new RipSyncImage();
			// The table must come back as the very same registered Table instance, and the events
			// in the same order.
			Assert.True(loaded.Load(doc, elm));
			Assert.Equal(c.Path1, loaded.FileName);
			Assert.Same(c.Table1, loaded.Table);
			Assert.Equal(
				rsi.Triggers.Triggers.Select(e => e.Time + e.Trigger.Name + e.Status),
				loaded.Triggers.Triggers.Select(e => e.Time + e.Trigger.Name + e.Status));
			Assert.Equal(new[] { "green", "yellow", "magenta", "0", "0" }, Character.Colors(loaded, 1.2));
			// At 2.2 the OFF event at 2 has taken effect, so cyan shows again.
			Assert.Equal(new[] { "red", "gray", "0", "cyan", "0" }, Character.Colors(loaded, 2.2));
		}

		[Fact]
		public void ExtensionMappingOpensThroughTheSettingDialog() {
			// Queued first because CreateObject shows the setting dialog modally; picking t1 and
			// pressing OK must give a drawable object bound to that table, and Cancel must give
			// null.
			Answer(frm => { frm.Table = c.Table1; ((Button)frm.AcceptButton).PerformClick(); });
			RipSyncImage rsi = (RipSyncImage)new rsi().CreateObject(c.Path1);
			Assert.Same(c.Table1, rsi.Table);
			Assert.Equal(new[] { "red", "blue", "0", "cyan", "0" }, Character.Colors(rsi, 0.7));

			Answer(frm => ((Button)frm.CancelButton).PerformClick());
			Assert.Null(new rsi().CreateObject(c.Path1));
		}

		[Fact]
		public void SettingDialogChangesTableAndKeepsEvents() {
			RipSyncImage rsi = c.Open("<TriggerEvent><Time>1</Time><TriggerName>x</TriggerName><Status>ON</Status></TriggerEvent>");
			Table other = new Table("t2");
			ApplicationManager.GetInstance().TimeTableManager.Tables.Add(other);
			// The dialog must open filled with the current file and table; switching to t2 and
			// pressing OK changes only the table and keeps the one loaded event.
			Answer(frm => {
				Assert.Equal(c.Path1, frm.FileName);
				Assert.Same(c.Table1, frm.Table);
				frm.Table = other;
				((Button)frm.AcceptButton).PerformClick();
			});
			Assert.True(rsi.ShowSettingDialog());
			Assert.Same(other, rsi.Table);
			Assert.Single(rsi.Triggers.Triggers);
		}

		[Fact]
		public void PluginConfigKeepsFilePath() {
			string path = Path.Combine(c.Dir, "config.xml");
			RipSyncImage rsi = new RipSyncImage();
			Config.GetInstance().FilePath = "/data/characters";
			Assert.True(rsi.SavePluginConfig(path));
			Config.GetInstance().FilePath = "";
			Assert.True(rsi.LoadPluginConfig(path));
			Assert.Equal("/data/characters", Config.GetInstance().FilePath);
		}

		[Fact]
		public void PropertyPanelSetsTableAndEditsEvents() {
			RipSyncImage rsi = c.Open();
			Table other = new Table("t2");
			ApplicationManager.GetInstance().TimeTableManager.Tables.Add(other);
			using (Form host = new Form()) {
				Control panel = rsi.GetPropertyControl();
				host.Controls.Add(panel);
				// Showing the host form creates the controls' window handles before the test
				// drives them.
				host.Show();
				int draws = 0;
				// Subscribed after the panel is built, so the count covers only the table change,
				// which must request exactly one redraw.
				Preview.DrawRequested += (s, e) => draws++;
				Character.Field<ComboBox>(panel, "comboBoxRipSyncTable").SelectedItem = other;
				Assert.Same(other, rsi.Table);
				Assert.Equal(1, draws);

				// The second tab's setting button opens the trigger form held in configForm; with
				// x selected, each On click must add an ON event at the preview time, 1.5 then
				// 2.5.
				Character.Field<TabControl>(panel, "tabControlTrigger").SelectedIndex = 1;
				Character.Field<Button>(panel, "buttonSetting").PerformClick();
				TriggerConfigForm form = Character.Field<TriggerConfigForm>(panel, "configForm");
				Character.Field<ListView>(form, "listViewTriggers").Items.Cast<ListViewItem>().First(i => i.Text == "x").Selected = true;
				Preview.Now = 1.5;
				Character.Field<Button>(form, "buttonOn").PerformClick();
				Preview.Now = 2.5;
				Character.Field<Button>(form, "buttonOn").PerformClick();
				ListView events = Character.Field<ListView>(panel, "listViewTriggerEvents");
				Assert.Equal(new[] { 1.5, 2.5 }, rsi.Triggers.Triggers.Select(e => e.Time));
				Assert.Equal(2, events.Items.Count);

				// Clearing the selection first makes only the first row, the 1.5 event, the one
				// deleted.
				events.SelectedItems.Clear();
				events.Items[0].Selected = true;
				Character.Field<Button>(panel, "buttonDelete").PerformClick();
				Assert.Equal(new[] { 2.5 }, rsi.Triggers.Triggers.Select(e => e.Time));

				Preview.Now = 0;
				events.Items[0].Selected = true;
				// A left double click (clicks=2) is raised by calling the private handler directly
				// and must move the preview to the selected event's time, 2.5.
				panel.GetType().GetMethod("listViewTriggerEvents_MouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(panel, new object[] { events, new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0) });
				Assert.Equal(2.5, Preview.Now);
				form.Close();
			}
		}

		[Fact]
		public void TriggerFormMovesPreviewTime() {
			RipSyncImage rsi = c.Open();
			using (TriggerConfigForm form = new TriggerConfigForm(rsi.Configure, rsi.Triggers)) {
				form.Show();
				// From 1.0, Append adds the 0.5 in textBoxdTime to give 1.5; GetNow copies that
				// time into textBoxTime, and Move jumps the preview to the 3 typed there.
				Preview.Now = 1.0;
				Character.Field<TextBox>(form, "textBoxdTime").Text = "0.5";
				Character.Field<Button>(form, "buttonTimeAppend").PerformClick();
				Assert.Equal(1.5, Preview.Now);
				Character.Field<Button>(form, "buttonGetNow").PerformClick();
				Assert.Equal("1.5", Character.Field<TextBox>(form, "textBoxTime").Text);
				Character.Field<TextBox>(form, "textBoxTime").Text = "3";
				Character.Field<Button>(form, "buttonMove").PerformClick();
				Assert.Equal(3.0, Preview.Now);
			}
		}
	}
}
