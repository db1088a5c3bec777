// ホストプログラムの代役（スタブ）：プラグインが継承する基底クラス。
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace RipSync.Plugins.Bases {
	/// <summary>
	/// 描画オブジェクトの基底クラス
	/// </summary>
	public abstract class GraphicObject {
		/// <summary>
		/// 名前と説明はホストの一覧表示用で、この代役では使わない
		/// </summary>
		protected GraphicObject(string _name, string _description) {
		}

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
		/// <summary>
		/// 名前と説明はホストの一覧表示用で、この代役では使わない
		/// </summary>
		protected ExtensionMapping(string _name, string _description, string _extension) {
			Extension = _extension;
		}
		/// <summary>拡張子（ドットなし）</summary>
		public string Extension { get; private set; }

		/// <summary>
		/// ファイルからオブジェクトを生成する
		/// </summary>
		public abstract object CreateObject(string _filename);
	}
}
