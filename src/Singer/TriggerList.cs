using System.Collections.Generic;

namespace RipSync.Plugins.Extensions.RipSyncImage.Singer
{
    /// <summary>
    /// Holds triggers by unique name plus the selection groups that keep at most one of their
    /// triggers on.
    /// </summary>
    class TriggerList
    {
        Dictionary<string, Trigger> triggers = new Dictionary<string, Trigger>();   // Trigger一覧
        List<TriggerEach> triggerEaches = new List<TriggerEach>();  // 択一のトリガーグループ（Selection）を保持するリスト

        public TriggerList() { }

        /// <summary>
        /// トリガーを追加する
        /// </summary>
        /// <param name="_trigger"></param>
        /// <returns>すでに同名のトリガーが登録されている場合は false</returns>
        public bool AddTrigger(Trigger _trigger)
        {
            // Names are unique; a duplicate is rejected rather than replacing the existing
            // trigger.
            if (triggers.ContainsKey(_trigger.Name)) { return false; }
            triggers.Add(_trigger.Name, _trigger);
            return true;
        }

        /// <summary>
        /// 択一のトリガーグループをリストに追加する
        /// </summary>
        /// <param name="_each"></param>
        /// <returns>常に true</returns>
        public bool AddTriggerEach(TriggerEach _each)
        {
            this.triggerEaches.Add(_each);
            return true;
        }

        /// <summary>
        /// トリガーを取得する
        /// </summary>
        /// <param name="_name"></param>
        /// <returns>指定されたトリガーが存在しない場合は null</returns>
        public Trigger GetTrigger(string _name)
        {
            // Returns null instead of throwing for an unknown name, so callers must check the
            // result.
            if (!triggers.ContainsKey(_name)) { return null; }
            return triggers[_name];
        }

        /// <summary>
        /// トリガを取得する
        /// </summary>
        /// <returns>定義されたトリガ名列挙子</returns>
        public IList<string> GetTriggerNames()
        {
            // Returns a copy, so callers may modify it without touching the dictionary.
            return new List<string>(triggers.Keys);
        }

        /// <summary>
        /// ONになったトリガーを各グループで評価し、同じグループの他のトリガーをOFFにする
        /// </summary>
        /// <param name="_on"></param>
        public void VerifyEach(Trigger _on)
        {
            // Every group is checked in insertion order against the given trigger.
            foreach (TriggerEach ee in this.triggerEaches) { ee.VerifyEach(_on); }
        }
    }
}
