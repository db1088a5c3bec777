// ホストプログラムの代役（スタブ）：音素記号のタイムテーブル。
using System.Collections.Generic;

namespace RipSync.RSTimeTable {
	/// <summary>
	/// タイムテーブル上の単位（開始から終了までの音素記号）
	/// </summary>
	public class Unit {
		public Unit(double _start, double _end, string _symbol) {
			Start = _start;
			End = _end;
			Symbol = _symbol;
		}
		/// <summary>開始時刻（秒）</summary>
		public double Start { get; private set; }
		/// <summary>終了時刻（秒）</summary>
		public double End { get; private set; }
		/// <summary>音素記号</summary>
		public string Symbol { get; private set; }
	}

	/// <summary>
	/// タイムテーブル
	/// </summary>
	public class Table {
		private List<Unit> units = new List<Unit>();

		public Table(string _name) {
			Name = _name;
		}
		/// <summary>名前</summary>
		public string Name { get; private set; }
		/// <summary>単位の一覧</summary>
		public IList<Unit> Units {
			get { return units; }
		}

		/// <summary>
		/// 指定した時刻を含む単位を取得する
		/// </summary>
		/// <returns>見つからなければnull</returns>
		public Unit GetUnit(double _time) {
			foreach (Unit unit in units) {
				if (unit.Start <= _time && _time < unit.End) {
					return unit;
				}
			}
			return null;
		}

		public override string ToString() {
			return Name;
		}
	}
}
