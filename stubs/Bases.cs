// ホストプログラムの代役（スタブ）：プラグインが継承する基底クラス。
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace RipSync.Plugins.Bases {
	/// <summary>
	/// 描画オブジェクトの基底クラス
	/// </summary>
	public abstract class GraphicObject {
		protected GraphicObject(string _name, string _description) {
			Name = _name;
			Description = _description;
		}
		public string Name { get; private set; }
		public string Description { get; private set; }

		public abstract bool ShowSettingDialog();
		public abstract Size GetImageSize();
		public abstract Image GetImage(double _time);
		public abstract string GetFavoriteName();
		public abstract bool Save(XmlDocument _doc, XmlElement _elm);
		public abstract bool Load(XmlDocument _doc, XmlElement _elm);
		public abstract Control GetPropertyControl();
		public abstract bool HasPluginConfig();
		public abstract bool SavePluginConfig(string _filename);
		public abstract bool LoadPluginConfig(string _filename);
	}

	/// <summary>
	/// 拡張子とオブジェクト生成の対応付け
	/// </summary>
	public abstract class ExtensionMapping {
		protected ExtensionMapping(string _name, string _description, string _extension) {
			Name = _name;
			Description = _description;
			Extension = _extension;
		}
		public string Name { get; private set; }
		public string Description { get; private set; }
		/// <summary>拡張子（ドットなし）</summary>
		public string Extension { get; private set; }

		/// <summary>
		/// ファイルからオブジェクトを生成する
		/// </summary>
		public abstract object CreateObject(string _filename);
	}
}
