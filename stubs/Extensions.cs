// ホストプログラムの代役（スタブ）：プラグインの型を探す。
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace RipSync.Extensions {
	/// <summary>
	/// プログラムと同じフォルダにあるアセンブリからプラグインの型を探すクラス
	/// </summary>
	public static class PluginLoader {
		/// <summary>
		/// 指定した基底クラスを継承する具象クラスを集める
		/// </summary>
		public static List<Type> FindTypes(Type _base) {
			List<Type> found = new List<Type>();
			foreach (string path in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")) {
				Type[] types;
				try {
					types = Assembly.LoadFrom(path).GetTypes();
				} catch {
					// プラグインでないアセンブリは飛ばす
					continue;
				}
				foreach (Type t in types) {
					if (!t.IsAbstract && _base.IsAssignableFrom(t)) {
						found.Add(t);
					}
				}
			}
			return found;
		}
	}
}
