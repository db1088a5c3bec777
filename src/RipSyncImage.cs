using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using RipSync.Managers;
using RipSync.Plugins.Bases;
using RipSync.RSTimeTable;
using RipSync.Plugins.Extensions.RipSyncImage.Singer;


namespace RipSync.Plugins.Extensions.RipSyncImage {
	/// <summary>
	/// レンダリングオブジェクトのクラス
	/// </summary>
	public class RipSyncImage : GraphicObject {
		// privateメンバ
		private SingerConfig config = null;
		private RSTimeTable.Table table = null;
		private PropertyControl propertyControl;
		private string filename = "";
		private TriggerEventList triggers = new TriggerEventList();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RipSyncImage()
		:base("RSI（リップシンクイメージ）", "リップシンクアニメーションを表示する。") {
			propertyControl = new PropertyControl(this);
			Config.GetInstance();
		}
		
		/// <summary>
		/// 設定ダイアログを表示する
		/// </summary>
		/// <returns>設定したら真を返す</returns>
		public override bool ShowSettingDialog() {
			// The form starts from the current file and table so an unchanged OK can be told apart
			// from a real edit.
			using (RipSyncImageSettingForm frm = new RipSyncImageSettingForm()) {
				frm.FileName = filename;
				frm.Table = table;
				if (frm.ShowDialog() == DialogResult.OK) {
					// A new or different file means a full reload, which replaces the trigger
					// event list.
					if (filename == null || filename == "" || filename != frm.FileName) {
						DialogResult ret = DialogResult.OK;
						// Only ask for confirmation when a file was already set; the first choice
						// has no triggers to lose.
						if (filename != null && filename != "") {
							ret = MessageBox.Show(
								"設定ファイルを変更するとトリガー設定がクリアされます\n"
								+ "続行しますか",
								"質問"
								, MessageBoxButtons.OKCancel
								, MessageBoxIcon.Question
							);
						}
						if (ret == DialogResult.OK) {
							// The reload result decides the return value, so a file that fails to
							// parse reports no change.
							return ReadConfig(frm.FileName, frm.Table);
						} else {
							return false;
						}
					} else if (table != frm.Table) {
						// A table is only useful when the config has a mouth part; without one the
						// change is dropped and reported as no change.
						if (config != null && config.HasMouthImages()) {
							ApplicationManager.GetInstance().IsChanged = true;
							table = frm.Table;
							return true;
						} else {
							return false;
						}
					} else {
						return false;
					}
				} else {
					return false;
				}
			}
		}

		/// <summary>
		/// 画像サイズを取得する
		/// </summary>
		/// <returns>
		/// 画像サイズ
		/// </returns>
		public override Size GetImageSize() {
			// Without a loaded config the size is (-1, -1) rather than an empty size.
			if (config != null) {
				return config.GetSize();
			} else {
				return new Size(-1, -1);
			}
		}
		
		/// <summary>
		/// 画像取得
		/// </summary>
		/// <param name='_time'>
		/// 取得する時間。
		/// </param>
		/// <returns>
		/// そのときの画像。
		/// </returns>
		public override Image GetImage(double _time) {
			if (config != null) {
				Unit unit = null;
				// Triggers are applied before the images are updated so the frame drawn at this
				// time sees the switch states for this time.
				triggers.Apply(_time);
				if (table != null) {
					// With no table the unit stays null and mouth parts fall back to their default
					// image.
					unit = table.GetUnit(_time);
				}
				config.GetRootImage().SetParameter(_time, unit);
				return config.GetRootImage().GetImage();
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// 名前を取得する。
		/// </summary>
		/// <returns>
		/// このオブジェクトの名前。
		/// </returns>
		public override string GetFavoriteName() {
			if (config != null) {
				return config.Title;
			} else {
				return "無題";
			}
		}

		/// <summary>
		/// 現在の状態をセーブする
		/// </summary>
		/// <param name='_doc'>
		/// XmlDocument。
		/// </param>
		/// <param name='_elm'>
		/// Xmlノード。
		/// </param>
		/// <returns>
		/// 保存したら真。 
		/// </returns>
		public override bool Save(XmlDocument _doc, XmlElement _elm) {
			XmlElement elm;
			elm = _doc.CreateElement("FileName");
			// The file name is stored relative to the application path and turned back into a full
			// path on load.
			elm.AppendChild(_doc.CreateTextNode(ApplicationManager.GetInstance().ToRelativePath(filename)));
			_elm.AppendChild(elm);
			elm = _doc.CreateElement("Triggers");
			_elm.AppendChild(elm);
			triggers.Save(_doc, elm);
			// The Table element is written only when a table is set; Load then passes a null
			// table.
			if (table != null) {
				elm = _doc.CreateElement("Table");
				elm.AppendChild(_doc.CreateTextNode(table.Name));
				_elm.AppendChild(elm);
			}
			return true;
		}

		/// <summary>
		/// 保存したデータを読み込む。
		/// </summary>
		/// <param name='_doc'>
		/// XmlDocument。
		/// </param>
		/// <param name='_elm'>
		/// Xmlノード。
		/// </param>
		/// <returns>
		/// 読み込んだら真。
		/// </returns>
		public override bool Load(XmlDocument _doc, XmlElement _elm) {
			string _filename = null;
			Table _table = null;
			XmlElement triggers = null;
			// Children are read in any order; only the last FileName, Triggers and Table elements
			// count.
			foreach (XmlNode node in _elm.ChildNodes) {
				if (!(node is XmlComment)) {
					switch (node.Name) {
					case "FileName":
						// Takes the first child's text value, so an empty FileName element throws
						// here.
						_filename = ApplicationManager.GetInstance().ToFullPath(node.ChildNodes[0].Value);
						break;
					case "Triggers":
						triggers = (XmlElement)node;
						break;
					case "Table":
						_table = ApplicationManager.GetInstance().TimeTableManager.GetTable(node.ChildNodes[0].Value);
						break;
					}
				}
			}
			// The config is read before the triggers because trigger names are looked up in the
			// trigger list the config provides.
			bool ret = ReadConfig(_filename, _table);
			if (!ret) {
				return false;
			}
			if (triggers != null) {
				// Without a Triggers element the event list stays empty after the reload.
				return this.triggers.Load(_doc, triggers);
			}
			return true;
		}

		/// <summary>
		/// 設定を読み込む
		/// </summary>
		/// <param name='_filename'>
		/// 設定ファイルのパス。
		/// </param>
		/// <param name='_table'>
		/// タイムテーブル。
		/// </param>
		/// <returns>
		/// 設定を読み込めたら真。
		/// </returns>
		internal bool ReadConfig(string _filename, Table _table) {
			try {
				// The file name is stored only after the file is read, so a failed read keeps the
				// previous file name and config.
				config = new SingerConfig(_filename, Path.GetDirectoryName(_filename));
				filename = _filename;
				// A table is attached only when the config has a mouth part; otherwise the
				// previous table stays.
				if (config.HasMouthImages()) {
					table = _table;
				}
				// Setting the trigger list clears all existing trigger events, because they point
				// to triggers from the old config.
				triggers.SetSingerTriggers(config.Triggers);
				propertyControl.Refresh();
				ApplicationManager.GetInstance().IsChanged = true;
				return true;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// プロパティ設定用のコントロールを取得する
		/// </summary>
		/// <returns>
		/// コントロール
		/// </returns>
		public override Control GetPropertyControl() {
			propertyControl.Refresh();
			return propertyControl;
		}
		
		/// <summary>
		/// オブジェクトを生成して返す
		/// </summary>
		/// <param name="_filename">
		/// ファイル名
		/// </param>
		/// <returns>
		/// 生成したオブジェクト。
		/// </returns>
		internal static RipSyncImage CreateObject(string _filename) {
			RipSyncImage newObj = new RipSyncImage();
			using(RipSyncImageSettingForm frm = new RipSyncImageSettingForm()) {
				frm.FileName = _filename;
				if (frm.ShowDialog() == DialogResult.OK) {
					// A null is returned when the dialog is cancelled or the file cannot be read.
					if (newObj.ReadConfig(frm.FileName, frm.Table)) {
						return newObj;
					} else {
						return null;
					}
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// プラグイン専用コンフィグを保持しているかどうかを取得する
		/// </summary>
		/// <returns>
		/// 真なら保持している。
		/// </returns>
		public override bool HasPluginConfig() {
			return true;
		}

		/// <summary>
		/// プラグイン専用コンフィグを保存する
		/// </summary>
		/// <param name='_filename'>
		/// ファイル名。
		/// </param>
		/// <returns>
		/// 真なら成功。
		/// </returns>
		public override bool SavePluginConfig(string _filename) {
			return Config.Save(_filename);
		}

		/// <summary>
		/// プラグイン専用コンフィグを読み込む
		/// </summary>
		/// <param name='_filename'>
		/// ファイル名。
		/// </param>
		/// <returns>
		/// 真なら成功。
		/// </returns>
		public override bool LoadPluginConfig(string _filename) {
			return Config.Load(_filename);
		}

		/// <summary>
		/// SingerConfigを取得する
		/// </summary>
		internal SingerConfig Configure {
			get {
				return config;
			}
		}
		/// <summary>
		/// トリガーイベントリストを取得する。
		/// </summary>
		internal TriggerEventList Triggers {
			get {
				return triggers;
			}
		}
		/// <summary>
		/// ファイル名
		/// </summary>
		internal string FileName {
			get {
				return filename;
			}
		}
		/// <summary>
		/// タイムテーブル。
		/// </summary>
		internal Table Table {
			get {
				return table;
			}
			set {
				table = value;
			}
		}
	}
	
	/// <summary>
	/// 拡張子マッピング
	/// </summary>
	public class rsi : ExtensionMapping {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public  rsi():base("rsi", "拡張子rsi(リップシンクイメージ)を読み込む。", "rsi") {}
		/// <summary>
		/// オブジェクトを生成して返す
		/// </summary>
		/// <param name="_filename">
		/// ファイル名
		/// </param>
		/// <returns>
		/// 生成したオブジェクト。
		/// </returns>
		public override object CreateObject(string _filename) {
			return RipSyncImage.CreateObject(_filename);
		}
	}
}
