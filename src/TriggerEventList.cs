using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using RipSync.Plugins.Extensions.RipSyncImage.Singer;
using RipSync.RSTimeTable;

namespace RipSync.Plugins.Extensions.RipSyncImage {
	/// <summary>
	/// トリガーのイベント引数
	/// </summary>
	internal class ItemAddEventArg : EventArgs {
		private TriggerEvent tevent;
		
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name='_event'>
		/// トリガーイベント。
		/// </param>
		public ItemAddEventArg(TriggerEvent _event) {
			tevent = _event;
		}
		
		/// <summary>
		/// トリガーイベントを取得する。
		/// </summary>
		public TriggerEvent Event {
			get {
				return tevent;
			}
		}
	}
	/// <summary>
	/// トリガーアイテム追加イベントに呼ばれる関数のデリゲート。
	/// </summary>
	internal delegate void ItemAddEvent(object sender, ItemAddEventArg e);
	/// <summary>
	/// トリガーイベントのクラス。
	/// </summary>
	internal class TriggerEvent {
		private double time;
		private Trigger trigger;
		private bool status = true;
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name='_time'>
		/// イベントが開始する時刻。
		/// </param>
		/// <param name='_trigger'>
		/// 対象のトリガー。
		/// </param>
		public TriggerEvent(double _time, Trigger _trigger, bool _status) {
			time = _time;
			trigger = _trigger;
			status = _status;
		}
		/// <summary>
		/// トリガーのスイッチを入れる。
		/// </summary>
		public void Apply() {
			if (trigger == null) {
				return;
			}
			// The status is set through Value, so turning a trigger on switches off the rest of
			// its group.
			trigger.Value = status;
		}
		/// <summary>
		/// 時間を取得する。
		/// </summary>
		public double Time {
			get {
				return time;
			}
		}
		/// <summary>
		/// トリガを取得する。
		/// </summary>
		public Trigger Trigger {
			get {
				return trigger;
			}
		}
		/// <summary>
		/// 状態を取得または設定する。
		/// </summary>
		public bool Status {
			get {
				return status;
			}
			set {
				status = value;
			}
		}
	}
	/// <summary>
	/// トリガーイベントのリストクラス
	/// </summary>
	internal class TriggerEventList {
		#region メンバ 
		private List<TriggerEvent> triggers = new List<TriggerEvent>();
		private TriggerList striggers;
		/// <summary>
		/// lasti is the next event to fire and lastTime the time of the last fired one, so playing
		/// forward only runs new events.
		/// </summary>
		private int lasti = 0;
		private double lastTime = -1;
		#endregion
		#region ローカルクラス
		/// <summary>
		/// イベントリストをソートするためのコンパレータ
		/// </summary>
		private class TriggerComparer : IComparer<TriggerEvent> {
			/// <summary>
			/// 比較関数。
			/// </summary>
			/// <param name='x'>
			/// トリガーイベントの変数1
			/// </param>
			/// <param name='y'>
			/// トリガーイベントの変数2
			/// </param>
			public int Compare(TriggerEvent x, TriggerEvent y) {
				// The time difference is scaled to milliseconds and truncated, so events less than
				// 1 ms apart compare equal. For example, 1.0004 - 1.0 gives 0.4, which becomes 0.
				return (int)((x.Time - y.Time)*1000);
			}
		}
		#endregion
		#region メソッド
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TriggerEventList(){
		}
		/// <summary>
		/// トリガーリストをセットする。
		/// </summary>
		/// <param name='_striggers'>
		/// トリガーリスト。
		/// </param>
		public void SetSingerTriggers(TriggerList _striggers) {
			// Existing events refer to triggers of the old list, so they are all dropped.
			triggers.Clear();
			striggers = _striggers;
		}
		/// <summary>
		/// 指定したトリガーをリストに追加する。
		/// </summary>
		/// <param name='_trigger'>
		/// 追加するトリガー
		/// </param>
		public bool AddTrigger(TriggerEvent _trigger) {
			foreach(TriggerEvent f in triggers) {
				// An event at the exact same time for the same trigger updates its status instead
				// of adding a duplicate.
				if (f.Time == _trigger.Time && f.Trigger == _trigger.Trigger) {
					f.Status = _trigger.Status;
					return true;
				}
			}
			// イベントをリストに登録する 
			triggers.Add(_trigger);
			// The list is kept sorted by time because Apply walks it forward and stops at the
			// first later event.
			triggers.Sort(new TriggerComparer());
			return true;
		}
		/// <summary>
		/// 指定したトリガーをリストから削除する。
		/// </summary>
		/// <param name='_trigger'>
		/// 削除するトリガー。
		/// </param>
		public bool RemoveTrigger(TriggerEvent _trigger) {
			return triggers.Remove(_trigger);
		}
		/// <summary>
		/// トリガーを初期状態に戻す。
		/// </summary>
		public void SetDefault() {
			lastTime = -1;
			lasti = 0;
			if (striggers != null) {
				IList<string> strigList = striggers.GetTriggerNames();
				foreach (string trig in strigList) {
					Trigger strig = striggers.GetTrigger(trig);
					strig.SetDefault();
				}
			}
		}
		/// <summary>
		/// 登録しているトリガーイベントを発火させる。
		/// </summary>
		public void Apply(double _time) {
			if (striggers == null) {
				return;
			}
			// Seeking back resets every trigger to its default and replays events from the start.
			if (_time < lastTime) {
				SetDefault();
			}
			while (lasti < triggers.Count) {
				// Events at exactly _time fire now.
				if (triggers[lasti].Time > _time) {
					break;
				}
				triggers[lasti].Apply();
				lastTime = triggers[lasti].Time;
				lasti++;
			}
		}
		
		/// <summary>
		/// ファイルセーブ。
		/// </summary>
		/// <param name='_doc'>
		/// XmlDocument。
		/// </param>
		/// <param name='_elm'>
		/// Xmlノード。
		/// </param>
		public bool Save(XmlDocument _doc, XmlElement _elm) {
			XmlElement tmEle, subEle;
			foreach(TriggerEvent evt in this.triggers) {
				tmEle = _doc.CreateElement("TriggerEvent");
				_elm.AppendChild(tmEle);
				subEle = _doc.CreateElement("Time");
				// Uses the current culture; Load reads it back with the current culture too.
				subEle.AppendChild(_doc.CreateTextNode(evt.Time.ToString()));
				tmEle.AppendChild(subEle);
				subEle = _doc.CreateElement("TriggerName");
				subEle.AppendChild(_doc.CreateTextNode(evt.Trigger.Name));
				tmEle.AppendChild(subEle);
				subEle = _doc.CreateElement("Status");
				subEle.AppendChild(_doc.CreateTextNode((evt.Status?"ON":"OFF")));
				tmEle.AppendChild(subEle);
			}
			return true;
		}
		/// <summary>
		/// Xmlからのロード。
		/// </summary>
		/// <param name='_doc'>
		/// XmlDocument。
		/// </param>
		/// <param name='_elm'>
		/// Xmlノード。
		/// </param>
		public bool Load(XmlDocument _doc, XmlElement _elm) {
			triggers.Clear();
			SetDefault();
			foreach(XmlNode elm in _elm.ChildNodes) {
				if (elm is XmlComment) {
					continue;
				}
				if (elm.Name != "TriggerEvent") {
					continue;
				}
				// TriggerEventエレメント
				double time = -1;
				Trigger trigger = null;
				bool val = false;
				foreach(XmlNode evt in elm.ChildNodes) {
					// Every child element must have text; an empty one throws here.
					string value = evt.ChildNodes[0].Value;
					switch (evt.Name) {
					case "Time":
						time = Convert.ToDouble(value);
						break;
					case "TriggerName":
						// Requires the trigger list to be set first; names that are not found drop
						// the event.
						trigger = striggers.GetTrigger(value);
						break;
					case "Status":
						val = (value == "ON");
						break;
					}
				}
				// Events are added without sorting, so they stay in file order; Save writes them
				// in list order.
				if (time >= 0 && trigger != null) {
					triggers.Add(new TriggerEvent(time, trigger, val));
				}
			}
			return true;
		}
		#endregion
		/// <summary>
		/// トリガーイベントを取得する。
		/// </summary>
		public IList<TriggerEvent> Triggers {
			get {
				return triggers;
			}
		}
	}
}
