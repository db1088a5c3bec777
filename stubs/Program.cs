// ホストプログラムの代役（スタブ）：プラグインを読み込み、プレビューとプロパティを表示する。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using RipSync.Extensions;
using RipSync.Managers;
using RipSync.Plugins.Bases;
using RipSync.RSTimeTable;

namespace RipSync {
	static class Program {
		/// <summary>
		/// Host.exe FILE [TABLE…]
		/// </summary>
		[STAThread]
		static int Main(string[] args) {
			if (args.Length < 1) {
				Console.Error.WriteLine("使い方: Host.exe FILE [TABLE…]");
				return 2;
			}
			Application.EnableVisualStyles();
			ApplicationManager app = ApplicationManager.GetInstance();
			for (int i = 1; i < args.Length; i++) {
				app.TimeTableManager.Tables.Add(ReadTable(args[i]));
			}
			// プラグイン専用コンフィグはファイルを開く前に読み込む
			List<Type> types = PluginLoader.FindTypes(typeof(GraphicObject));
			List<GraphicObject> configured = new List<GraphicObject>();
			foreach (Type t in types) {
				GraphicObject o = (GraphicObject)Activator.CreateInstance(t);
				if (o.HasPluginConfig()) {
					if (File.Exists(ConfigPath(t))) {
						o.LoadPluginConfig(ConfigPath(t));
					}
					configured.Add(o);
				}
			}
			string file = Path.GetFullPath(args[0]);
			bool isProject = file.EndsWith(".project", StringComparison.OrdinalIgnoreCase);
			GraphicObject obj = isProject ? OpenProject(file, types) : OpenFile(file);
			if (obj == null) {
				Console.Error.WriteLine("{0} を開けませんでした。", args[0]);
				return 1;
			}
			Application.Run(new MainForm(obj));
			SaveProject(obj, isProject ? file : Path.ChangeExtension(file, ".project"));
			foreach (GraphicObject o in configured) {
				o.SavePluginConfig(ConfigPath(o.GetType()));
			}
			return 0;
		}

		/// <summary>
		/// タイムテーブルを読み込む。1行に「開始 終了 音素記号」。
		/// </summary>
		static Table ReadTable(string _path) {
			Table table = new Table(Path.GetFileNameWithoutExtension(_path));
			foreach (string line in File.ReadAllLines(_path)) {
				string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length == 3) {
					table.Units.Add(new Unit(double.Parse(f[0], CultureInfo.InvariantCulture), double.Parse(f[1], CultureInfo.InvariantCulture), f[2]));
				}
			}
			return table;
		}

		static string ConfigPath(Type _type) {
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _type.FullName + ".config.xml");
		}

		/// <summary>
		/// 拡張子に対応するマッピングでオブジェクトを生成する
		/// </summary>
		static GraphicObject OpenFile(string _file) {
			foreach (Type t in PluginLoader.FindTypes(typeof(ExtensionMapping))) {
				ExtensionMapping mapping = (ExtensionMapping)Activator.CreateInstance(t);
				if (_file.EndsWith("." + mapping.Extension, StringComparison.OrdinalIgnoreCase)) {
					return mapping.CreateObject(_file) as GraphicObject;
				}
			}
			return null;
		}

		/// <summary>
		/// 保存したプロジェクトからオブジェクトを生成する
		/// </summary>
		static GraphicObject OpenProject(string _file, List<Type> _types) {
			try {
				XmlDocument doc = new XmlDocument();
				doc.Load(_file);
				XmlElement elm = (XmlElement)doc.DocumentElement.SelectSingleNode("Object");
				Type t = _types.Find(x => x.FullName == elm.GetAttribute("type"));
				GraphicObject obj = (GraphicObject)Activator.CreateInstance(t);
				return obj.Load(doc, elm) ? obj : null;
			} catch (Exception e) {
				Logger.GetInstance().ErrorWrite("Host", e);
				return null;
			}
		}

		static void SaveProject(GraphicObject _obj, string _file) {
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Project");
			doc.AppendChild(root);
			XmlElement elm = doc.CreateElement("Object");
			elm.SetAttribute("type", _obj.GetType().FullName);
			root.AppendChild(elm);
			_obj.Save(doc, elm);
			doc.Save(_file);
		}
	}

	/// <summary>
	/// プレビューとプロパティを表示するメインウィンドウ
	/// </summary>
	class MainForm : Form {
		private GraphicObject obj;
		private PictureBox picture = new PictureBox();

		public MainForm(GraphicObject _obj) {
			obj = _obj;
			Button setting = new Button();
			setting.Text = "オブジェクトの設定";
			setting.Dock = DockStyle.Top;
			setting.Click += (s, e) => { obj.ShowSettingDialog(); obj.GetPropertyControl(); Redraw(); };
			picture.Dock = DockStyle.Fill;
			picture.SizeMode = PictureBoxSizeMode.CenterImage;
			Control property = obj.GetPropertyControl();
			property.Dock = DockStyle.Right;
			Controls.Add(picture);
			Controls.Add(property);
			Controls.Add(setting);
			Size size = obj.GetImageSize();
			ClientSize = new Size(Math.Max(size.Width, 200) + property.Width, Math.Max(size.Height + setting.Height, property.Height));
			ApplicationManager.GetInstance().PreviewManager.DrawRequested += OnDrawRequested;
			FormClosed += (s, e) => ApplicationManager.GetInstance().PreviewManager.DrawRequested -= OnDrawRequested;
			Redraw();
		}

		private void OnDrawRequested(object sender, EventArgs e) {
			Redraw();
		}

		/// <summary>
		/// 現在のプレビュー時刻の画像を描き直す
		/// </summary>
		private void Redraw() {
			double now = ApplicationManager.GetInstance().PreviewManager.Now;
			Size size = obj.GetImageSize();
			Bitmap bitmap = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
			Image image = obj.GetImage(now);
			if (image != null) {
				using (Graphics g = Graphics.FromImage(bitmap)) {
					g.DrawImage(image, 0, 0, size.Width, size.Height);
				}
			}
			Image old = picture.Image;
			picture.Image = bitmap;
			if (old != null) {
				old.Dispose();
			}
			Text = String.Format("{0} - {1}", obj.GetFavoriteName(), now);
		}
	}
}
