using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using RipSync.Managers;
using RipSync.RSTimeTable;
using RipSync.Plugins.Extensions.RipSyncImage;

namespace RipSync.Plugins.Extensions.RipSyncImage.Singer {
	#region 画像データ
	
	/// <summary>
	/// RipSyncImage用パーツ画像を保持するページクラス
	/// </summary>
	internal class SingerImageAnimation : SingerImageBase {
		// privateメンバ
		private int count;
		private int index;
		private Point[] offsets;
		private SingerImageBase[] images;
		private double interval;
		private string dir = ""; 
				
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='_config'>
		/// RipSyncImage専用コンフィグ。
		/// </param>
		/// <param name='_count'>
		/// ImagePageの枚数。
		/// </param>
		public SingerImageAnimation(SingerConfig _config, int _count, string _dir) : base(_config){
			count = _count;
			dir = _dir;
			offsets = new Point[_count];
			images = new SingerImageBase[_count];
			for (int i = 0; i < _count; i++) {
				offsets[i] = new Point(0, 0);
				images[i] = null;
			}
		}
		/// <summary>
		/// ImagePageを切り替えのためのパラメータを設定する。
		/// </summary>
		/// <param name='_time'>
		/// 時間。
		/// </param>
		/// <param name='_unit'>
		/// タイムテーブル上の単位。
		/// </param>
		protected override void OnSetParameter(double _time, Unit _unit) {
			foreach (SingerImageBase image in images) {
				if (image != null) {
					image.SetParameter(_time, _unit);
				}
			}
			// An interval of 0 keeps the animation on frame 0.
			if (interval == 0.0) {
				index = 0;
			} else {
				// Frames advance once per interval and wrap. For example, interval 0.5 and 4
				// frames at time 3.2: 3.2/0.5 = 6.4, truncated to 6, 6 % 4 = 2.
				index = ((int)(_time / interval) % count);
				// Negative times give a negative remainder; adding count brings it back into
				// 0..count-1.
				while (index < 0) {
					index += count;
				}
			}
			int i = index;
			// Walks back to the closest earlier frame that is set, so missing slots hold the
			// previous frame.
			for (; (i >= 0) && (images[i] == null); i--) {
			}
			// When no earlier frame is set, Center keeps its previous value.
			if (i >= 0) {
				Center = images[i].Center;
			}
		}
		/// <summary>
		/// 現在のImagePageを取得する。
		/// </summary>
		protected override System.Drawing.Image OnGetImage() {
			int i = index;
			for (; (i >= 0) && (images[i] == null); i--) {
			}
			if (i < 0) {
				return null;
			} else {
				return images[i].GetImage();
			}
		}
		
		/// <summary>
		/// 切り替え間隔を設定または取得する。
		/// </summary>
		public double Interval {
			get {
				return interval;
			}
			set {
				interval = value;
			}
		}
		/// <summary>
		/// Imageの配列を取得する
		/// </summary>
		public SingerImageBase[] Images {
			get {
				return images;
			}
		}
		/// <summary>
		/// オフセットの配列を取得する
		/// </summary>
		public Point[] Offsets {
			get {
				return offsets;
			}
		}
		public override void Dispose() {
		}
	}

	/// <summary>
	/// RipSyncImage用パーツ画像を保持するクラス(ファイル)
	/// </summary>
	internal class SingerImageImage : SingerImageBase {
		// privateメンバ
		private string filename;
		private System.Drawing.Image image;
		private string dir = "";
				
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='_config'>
		/// RipSyncImage専用コンフィグ。
		/// </param>
		public SingerImageImage(SingerConfig _config, string _dir) : base(_config) {
			dir = _dir;
		}
		/// <summary>
		/// パラメータの設定（何もしない）
		/// </summary>
		/// <param name='_time'>
		/// _time.
		/// </param>
		/// <param name='_unit'>
		/// _unit.
		/// </param>
		protected override void OnSetParameter(double _time, Unit _unit) {
			// 何もしない	
		}
		/// <summary>
		/// 画像を取得する
		/// </summary>
		protected override System.Drawing.Image OnGetImage() {
			// The file is loaded once and cached; a missing file returns null and is checked again
			// on the next call.
			if (image == null) {
				string fn = Path.Combine(dir, filename);
				if (!File.Exists(fn)) {
					return null;
				}
				// The file is copied into a new Bitmap and the source is disposed, so the file is
				// not kept locked.
				using (Image fm = Image.FromFile(fn)) {
					image = new Bitmap(fm);
				}
			}
			return image;
		}
		/// <summary>
		/// 画像ファイルのパスを設定または取得する
		/// </summary>
		public string Filename {
			get {
				return filename;
			}
			set {
				filename = value;
			}
		}
		public override void Dispose() {
			if (image != null) {
				image.Dispose();
			}
		}
	}

	/// <summary>
	/// RipSyncImage用パーツ画像を保持するクラス
	/// </summary>
	internal class SingerImageMouth : SingerImageBase {
		private SingerImageBase defImage;
		private Dictionary<string, SingerImageBase> symbolImages =
			new Dictionary<string, SingerImageBase>();
		
		/// <summary>
		/// 口専用のコンストラクタ。
		/// </summary>
		/// <param name='_config'>
		/// 親のコンフィグクラスへの参照
		/// </param>
		public SingerImageMouth(SingerConfig _config)
		:base(_config) {
			Name = "mouth";
		}
		/// <summary>
		///現在の口を設定する 
		/// </summary>
		/// <param name='_time'>
		/// 時間。
		/// </param>
		/// <param name='_unit'>
		/// タイムテーブル上の単位。
		/// </param>
		protected override void OnSetParameter(double _time, Unit _unit) {
			// Selects by the inherited unit value, while _unit is only forwarded to the chosen
			// shape.
			if (unit != null
			&& unit.Symbol != null
			&& symbolImages.ContainsKey(unit.Symbol)) {
				symbolImages[unit.Symbol].SetParameter(_time, _unit);
				Center = symbolImages[unit.Symbol].Center;
			} else {
				// Without a match or a default, Center keeps its previous value.
				if (defImage != null) {
					Center = defImage.Center;
				}
			}
		}
		/// <summary>
		/// 現在の口を取得する。
		/// </summary>
		protected override System.Drawing.Image OnGetImage() {
			if (unit != null
			&& unit.Symbol != null
			&& symbolImages.ContainsKey(unit.Symbol)) {
				return symbolImages[unit.Symbol].GetImage();
			} else {
				if (defImage == null) {
					return null;
				} else {
					return defImage.GetImage();
				}
			}
		}
		/// <summary>
		/// 口形状を追加する。
		/// </summary>
		/// <param name='_symbol'>
		/// 音素記号。
		/// </param>
		/// <param name='_image'>
		/// 画像オブジェクト。
		/// </param>
		/// <param name='_default'>
		/// もし音素記号が指定されていなければこれがデフォルトになる。
		/// </param>
		/// <returns>
		/// 追加したら真。
		/// </returns>
		public bool AddSymbol(string _symbol, SingerImageBase _image, bool _default) {
			bool success = false;
			// The default can be set alongside a symbol; a later Default replaces an earlier one.
			if (_default) {
				defImage = _image;
			}
			if (_symbol != null) {
				// The first image given for a symbol is kept; a repeat returns false.
				if (symbolImages.ContainsKey(_symbol)) {
					return false;
				} else {
					symbolImages.Add(_symbol, _image);
					success = true;
				}
			}
			// Returns true when the symbol was added, or when only the default was set.
			if (success) {
				return true;
			} else {
				return _default;
			}
		}
		public override void Dispose() {
		}
	}
	/// <summary>
	/// RipSyncImage用パーツ画像を保持するクラス
	/// </summary>
	internal class SingerImageEmpty:SingerImageBase {
		private static SingerImageEmpty instance = null;
		/// <summary>
		/// インスタンスを返す
		/// </summary>
		/// <returns>
		/// インスタンスへの参照オブジェクト。
		/// </returns>
		public static SingerImageEmpty GetInstance() {
			// One shared instance is created lazily and has no config.
			if (instance == null) {
				instance = new SingerImageEmpty(null);
			}
			return instance;
		}
		/// <summary>
		/// コンストラクタ(プライベート)
		/// </summary>
		/// <param name='_config'>
		/// 親のコンフィグクラスへの参照
		/// </param>
		private SingerImageEmpty(SingerConfig _config)
		:base(_config) {
			// 無し
		}
		/// <summary>
		/// パラメータを設定する
		/// </summary>
		/// <param name='_time'>
		/// 時間。
		/// </param>
		/// <param name='_unit'>
		/// タイムテーブル上の単位。
		/// </param>
		protected override void OnSetParameter(double _time, Unit _unit) {
			// 何もしない
		}
		/// <summary>
		/// 画像を取得する
		/// </summary>
		/// <returns>
		/// <c>null</c> 
		/// 常に<c>null</c>
		/// </returns>
		protected override System.Drawing.Image OnGetImage() {
			return null;
		}
		public override void Dispose() {
		}
	}
	/// <summary>
	/// RipSyncImage用パーツ画像を保持するページクラス
	/// </summary>
	internal class SingerImageSet : SingerImageBase {
		// privateメンバ
		private int count;
		private Point[] offsets;
		private SingerImageBase[] images;
		private Image buffer;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='_config'>
		/// RipSyncImage専用コンフィグ。
		/// </param>
		/// <param name='_count'>
		/// ImagePageの枚数。
		/// </param>
		public SingerImageSet(SingerConfig _config, int _count) : base(_config){
			count = _count;
			offsets = new Point[_count];
			images = new SingerImageBase[_count];
		}
		/// <summary>
		/// ページごとのパラメータを設定する。
		/// </summary>
		/// <param name='_time'>
		/// 時間。
		/// </param>
		/// <param name='_unit'>
		/// タイムテーブル上の単位。
		/// </param>
		protected override void OnSetParameter(double _time, Unit _unit) {
			foreach (SingerImageBase image in images) {
				// Every slot is assumed to be non-null.
				image.SetParameter(_time, _unit);
			}
		}
		/// <summary>
		/// 画像を取得する
		/// </summary>
		protected override System.Drawing.Image OnGetImage() {
			if (buffer == null) {
				// The buffer is made once at the current size and reused on every call, so the
				// caller gets the same Bitmap each time.
				buffer = new Bitmap(ImageSize.Width, ImageSize.Height);
			}
			using (Graphics gBuf = Graphics.FromImage(buffer)) {
				gBuf.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
				// Clear to transparent so the previous frame does not show through parts that
				// return null.
				gBuf.Clear(Color.Transparent);
				for (int i = 0; i < images.Length; i++) {
					Image image = images[i].GetImage();
					Point center = images[i].Center;
					if (image != null) {
						// Each part is drawn so its own Center lands at this set's Center plus its
						// offset; later children are drawn on top.
						gBuf.DrawImage(
							image,
							Center.X + offsets[i].X - center.X,
							Center.Y + offsets[i].Y - center.Y
						);
					}
				}
			}
			return buffer;
		}
		/// <summary>
		/// オフセットの配列を取得する。
		/// </summary>
		public Point[] Offsets {
			get {
				return offsets;
			}
		}
		/// <summary>
		/// Imageの配列を取得する。
		/// </summary>
		public SingerImageBase[] Images {
			get {
				return images;
			}
		}
		public override void Dispose() {
			if (buffer != null) {
				buffer.Dispose();
			}
		}
	}

	#endregion
	
	#region トリガ
	/// <summary>
	/// トリガクラス
	/// </summary>
	internal class Trigger {
		private TriggerList triggerList;
		private string name;
		private string group;
		private string preview;
		private bool defaultValue;
		private bool switchValue;
		
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name='_name'>
		/// トリガー名。
		/// </param>
		/// <param name='_group'>
		/// トリガーグループ。
		/// </param>
		/// <param name='_preview'>
		/// プレビュー文章。
		/// </param>
		/// <param name='_triggerList'>
		/// トリガー管理オブジェクトへの参照。
		/// </param>
		/// <param name='_default'>
		/// デフォルト値。
		/// </param>
		public Trigger(string _name, string _group, string _preview, TriggerList _triggerList, bool _default) {
			name = _name;
			preview = _preview;
			group = _group;
			triggerList = _triggerList;
			switchValue = _default;
			defaultValue = _default;
		}
		/// <summary>
		/// トリガースイッチをデフォルト値に戻す。
		/// </summary>
		public void SetDefault() {
			switchValue = defaultValue;
		}
		/// <summary>
		/// トリガのスイッチ状態を判定する。
		/// </summary>
		/// <param name='_tm'>
		/// 時間
		/// </param>
		/// <returns>
		/// スイッチの状態。
		/// </returns>
		public bool Judge(double _tm) {
			return switchValue;
		}
		/// <summary>
		/// 名前を取得
		/// </summary>
		public string Name {
			get {
				return name;
			}
		}
		/// <summary>
		/// グループを取得
		/// </summary>
		public string Group {
			get {
				return group;
			}
		}
		/// <summary>
		/// プレビュー文章を取得
		/// </summary>
		public string Preview {
			get {
				return preview;
			}
		}
		/// <summary>
		/// 状態を設定または取得(互換用)。
		/// </summary>
		public bool Value {
			get {
				return switchValue;
			}
			set {
				switchValue = value;
				if (value) {
					// Only turning on affects the group; turning off leaves the others unchanged.
					triggerList.VerifyEach(this);
				}
			}
		}
	}
	#endregion
}
