using System;
using System.Collections.Generic;
using RipSync.Managers;
using RipSync.Plugins.Bases;
using RipSync.RSTimeTable;

namespace RipSync.Plugins.Extensions.RipSyncImage.Singer {
	#region 演算
	/// <summary>
	/// トリガーを集団化して、唯一の選択を許可するクラス
	/// </summary>
	internal class TriggerEach {
		private List<Trigger> triggers = new List<Trigger>();
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TriggerEach() {
		}
		
		/// <summary>
		/// トリガーを追加する。
		/// </summary>
		/// <param name='_trigger'>
		/// 追加するトリガー
		/// </param>
		/// <returns>
		/// 追加したら真。
		/// </returns>
		public bool AddTrigger(Trigger _trigger) {
			triggers.Add(_trigger);
			return true;
		}
		/// <summary>
		/// トリガーがONになったら登録したトリガーを調べて、_trigger以外のトリガーを強制的にOFFにする
		/// </summary>
		/// <param name='_trigger'>
		/// ON。
		/// </param>
		public void VerifyEach(Trigger _trigger) {
			// Triggers that are not members of this group leave the group unchanged.
			if (triggers.Contains(_trigger)) {
				foreach (Trigger trigger in triggers) {
					// Every other member is turned off, so at most one trigger in the group stays
					// on.
					if (_trigger != trigger) {
						trigger.Value = false;
					}
				}
			}
			return;
		}
	}
	#endregion
}
