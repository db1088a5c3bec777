// ホストプログラムの代役（スタブ）：プラグインが使うマネージャ群。
using System;
using System.Collections.Generic;
using System.IO;
using RipSync.RSTimeTable;

namespace RipSync.Managers {
	/// <summary>
	/// アプリケーション全体を管理するクラス
	/// </summary>
	public class ApplicationManager {
		private static ApplicationManager instance;
		private TimeTableManager timeTableManager = new TimeTableManager();
		private PreviewManager previewManager = new PreviewManager();

		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		public static ApplicationManager GetInstance() {
			if (instance == null) {
				instance = new ApplicationManager();
			}
			return instance;
		}

		public TimeTableManager TimeTableManager {
			get { return timeTableManager; }
		}
		public PreviewManager PreviewManager {
			get { return previewManager; }
		}
		/// <summary>プロジェクトが変更されたか</summary>
		public bool IsChanged { get; set; }

		/// <summary>
		/// アプリケーションのフォルダからの相対パスにする
		/// </summary>
		public string ToRelativePath(string _path) {
			// フォルダとして扱うため末尾に区切り文字を付ける
			Uri baseUri = new Uri(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
			Uri relative = baseUri.MakeRelativeUri(new Uri(Path.GetFullPath(_path)));
			return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// アプリケーションのフォルダからの相対パスを絶対パスにする
		/// </summary>
		public string ToFullPath(string _path) {
			return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _path));
		}
	}

	/// <summary>
	/// タイムテーブルを保持するクラス
	/// </summary>
	public class TimeTableManager {
		private List<Table> tables = new List<Table>();

		/// <summary>タイムテーブルの一覧</summary>
		public List<Table> Tables {
			get { return tables; }
		}

		/// <summary>
		/// 名前からタイムテーブルを取得する
		/// </summary>
		/// <returns>見つからなければnull</returns>
		public Table GetTable(string _name) {
			return tables.Find(t => t.Name == _name);
		}
	}

	/// <summary>
	/// プレビューの時刻と再描画を管理するクラス
	/// </summary>
	public class PreviewManager {
		private double now;

		/// <summary>再描画が必要になったときに発生する</summary>
		public event EventHandler DrawRequested;

		/// <summary>プレビュー時刻（秒）。変更すると再描画する</summary>
		public double Now {
			get { return now; }
			set {
				now = value;
				RefreshDraw();
			}
		}

		/// <summary>
		/// プレビューを再描画する
		/// </summary>
		public void RefreshDraw() {
			if (DrawRequested != null) {
				DrawRequested(this, EventArgs.Empty);
			}
		}
	}
}
