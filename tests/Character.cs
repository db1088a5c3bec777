/*
 * Test fixture that builds a throwaway character in a fresh temp folder: eight one-colour 4×4
 * PNGs, a c.rsi, and a table t1 with 'a' from 0.5 to 1.0 and 'i' from 1.0 to 1.5. Each instance
 * resets the shared ApplicationManager and Config singletons so every test starts from the same
 * state. Open loads a RipSyncImage from an Object element the way a saved project is loaded, and
 * Colors reads back one pixel per part so a whole frame can be compared as colour names, e.g. at
 * 0.7 the first two parts are red (animation frame 0) and blue (unit 'a').
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using RipSync.Managers;
using RipSync.Plugins.Extensions.RipSyncImage;
using RipSync.RSTimeTable;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>
	/// テスト用のキャラクター：一色の画像と .rsi を一時フォルダに書き、プロジェクトの要素から開く。
	/// 部品は4ピクセルずつ横に並ぶ：アニメーション(赤/緑)、口(灰/a青/i黄)、x(マゼンタ)、!x(シアン)、y(黒)。
	/// </summary>
	public class Character : IDisposable {
		public const string Triggers =
			"<Triggers><Trigger name='x' group='g' /><Trigger name='y' group='g' />"
			+ "<Selection><Item Trigger='x' /><Item Trigger='y' /></Selection></Triggers>";
		public const string Images =
			"<Images>"
			+ "<Image name='red' path='red.png' size='4,4' /><Image name='green' path='green.png' size='4,4' />"
			+ "<Image name='gray' path='gray.png' size='4,4' /><Image name='blue' path='blue.png' size='4,4' />"
			+ "<Image name='yellow' path='yellow.png' size='4,4' />"
			+ "<Image name='on' path='magenta.png' size='4,4' trigger='x' />"
			+ "<Image name='off' path='cyan.png' size='4,4' trigger='!x' />"
			+ "<Image name='ypart' path='black.png' size='4,4' trigger='y' />"
			+ "<Animation name='anim' count='2' interval='1.0' size='4,4'>"
			+ "<Frame index='0' imageName='red' /><Frame index='1' imageName='green' /></Animation>"
			+ "<Set name='root' count='5' size='20,4'><Part index='0' imageName='anim' />"
			+ "<Part index='1' imageName='mouth' offset='4,0' /><Part index='2' imageName='on' offset='8,0' />"
			+ "<Part index='3' imageName='off' offset='12,0' /><Part index='4' imageName='ypart' offset='16,0' /></Set>"
			+ "</Images>";
		public const string Mouths =
			"<Mouths><Default imageName='gray' /><Mouth symbol='a' imageName='blue' /><Mouth symbol='i' imageName='yellow' /></Mouths>";

		public readonly string Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		public readonly string Path1;
		public readonly Table Table1 = new Table("t1");

		public Character() : this(Triggers + Images + Mouths) {
		}

		public Character(string _body) {
			Directory.CreateDirectory(Dir);
			foreach (string color in new[] { "red", "green", "gray", "blue", "yellow", "magenta", "cyan", "black" }) {
				using (Bitmap bmp = new Bitmap(4, 4)) {
					using (Graphics g = Graphics.FromImage(bmp)) {
						g.Clear(Color.FromName(color));
					}
					bmp.Save(Path.Combine(Dir, color + ".png"));
				}
			}
			Path1 = Path.Combine(Dir, "c.rsi");
			// The body goes after Title, Size and RootImageName, so a test can pass a deliberately
			// broken body and check that loading fails.
			File.WriteAllText(Path1, "<RipSyncImage><Title>T</Title><Size>20,4</Size><RootImageName>root</RootImageName>" + _body + "</RipSyncImage>");
			Table1.Units.Add(new Unit(0.5, 1.0, "a"));
			Table1.Units.Add(new Unit(1.0, 1.5, "i"));
			// ApplicationManager and Config are process-wide singletons that every fixture clears
			// and refills, which is why the assembly turns off parallel test runs; setting Now
			// also raises DrawRequested.
			ApplicationManager app = ApplicationManager.GetInstance();
			app.TimeTableManager.Tables.Clear();
			app.TimeTableManager.Tables.Add(Table1);
			app.PreviewManager.Now = 0;
			Config.GetInstance().FilePath = "";
		}

		/// <summary>
		/// ホストがプロジェクトを開くときと同じく、要素からLoadする。
		/// </summary>
		public RipSyncImage Open(string _events = "", string _table = "t1") {
			XmlDocument doc = new XmlDocument();
			// _events is raw TriggerEvent XML placed inside Triggers; the default table name t1 is
			// Table1's name.
			doc.LoadXml("<Object><FileName>" + Path1 + "</FileName><Triggers>" + _events + "</Triggers><Table>" + _table + "</Table></Object>");
			RipSyncImage rsi = new RipSyncImage();
			Assert.True(rsi.Load(doc, doc.DocumentElement));
			return rsi;
		}

		/// <summary>
		/// 部品ごとの色の名前（透明なら"0"）。
		/// </summary>
		public static string[] Colors(RipSyncImage _rsi, double _time) {
			Bitmap bmp = (Bitmap)_rsi.GetImage(_time);
			string[] ret = new string[5];
			for (int i = 0; i < 5; i++) {
				// Column i*4+1, row 1 lies inside part i's 4×4 square, e.g. part 2 is sampled at
				// x=9; a fully transparent pixel means the part was not drawn.
				Color c = bmp.GetPixel(i * 4 + 1, 1);
				ret[i] = (c.A == 0) ? "0" : Name(c);
			}
			return ret;
		}

		static string Name(Color _c) {
			foreach (string color in new[] { "red", "green", "gray", "blue", "yellow", "magenta", "cyan", "black" }) {
				// ToArgb compares only the colour value; Color equality also compares names, so a
				// pixel read from a bitmap would never equal a named colour. Unmatched colours
				// fall back to Color.ToString().
				if (Color.FromName(color).ToArgb() == _c.ToArgb()) {
					return color;
				}
			}
			return _c.ToString();
		}

		public static T Field<T>(object _obj, string _name) {
			// Looks up a non-public instance field on the object's runtime type; a wrong name
			// gives a null FieldInfo and so a NullReferenceException.
			return (T)_obj.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_obj);
		}

		public void Dispose() {
			// Any failure deleting the folder is ignored.
			try { Directory.Delete(Dir, true); } catch { }
		}
	}
}
