// ホストプログラムの代役（スタブ）：プラグインが呼ぶログ出力だけを持つ。
using System;

namespace RipSync {
	/// <summary>
	/// ログの重要度
	/// </summary>
	public enum LogLevel {
		WARN
	}

	/// <summary>
	/// ログを標準エラー出力へ書き出すクラス
	/// </summary>
	public class Logger {
		private static Logger instance;

		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		public static Logger GetInstance() {
			if (instance == null) {
				instance = new Logger();
			}
			return instance;
		}

		/// <summary>
		/// メッセージを書き出す
		/// </summary>
		public void Write(LogLevel _level, string _source, string _message) {
			Console.Error.WriteLine("[{0}] {1}: {2}", _level, _source, _message);
		}

		/// <summary>
		/// 例外を書き出す
		/// </summary>
		public void ErrorWrite(string _source, Exception _e) {
			Console.Error.WriteLine("[ERROR] {0}: {1}", _source, _e);
		}
	}
}
