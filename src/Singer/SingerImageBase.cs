/*
 * Holds an image source's animation time and unit, and can gate its image behind an optional
 * trigger. SetParameter stores the time and unit, then passes them on to the subclass through
 * OnSetParameter. GetImage judges the trigger at that stored time and only then asks the subclass
 * for its image through OnGetImage. SetParameter should run before GetImage, or the trigger is
 * judged at the default time of 0. Not flips the trigger's result.
 */
using System;
using System.Drawing;

namespace RipSync.Plugins.Extensions.RipSyncImage.Singer
{
    abstract class SingerImageBase : IDisposable
    {
        string name = "";
        protected SingerConfig config;
        Point center;
        Size size;
        /// <summary>
        /// With no trigger set, GetImage skips the check and always calls OnGetImage.
        /// </summary>
        Trigger trigger = null;
        bool not = false;

        // 外部からパラメータを受け取る場合
        protected double time;
        protected RipSync.RSTimeTable.Unit unit;

        public SingerImageBase(SingerConfig _config)
        {
            this.config = _config;
        }

        /// <summary>
        /// アニメーション用のパラメータを設定する
        /// </summary>
        /// <param name="_time"></param>
        /// <param name="_unit"></param>
        public void SetParameter(double _time, RipSync.RSTimeTable.Unit _unit) { this.time = _time; this.unit = _unit; this.OnSetParameter(_time, _unit); }
        /// <summary>
        /// The fields are set before this hook runs, so a subclass can read time and unit inside
        /// it.
        /// </summary>
        protected abstract void OnSetParameter(double _time, RipSync.RSTimeTable.Unit _unit);   // パラメータが設定されたときに発生するイベント

        /// <summary>
        /// 現在の状態に適するイメージを取得する
        /// </summary>
        /// <returns></returns>
        public Image GetImage()
        {
            // トリガー
            if (trigger != null)
            {
                bool isTriggered = trigger.Judge(time);
                // Gives an image only when the trigger's result differs from Not. For example, Not
                // true with Judge false gives an image, while Not true with Judge true gives null.
                if (not && !isTriggered)
                {
                    // NOT が指定されており、トリガーが発火していない場合は、発火扱いとする
                }
                else if (!not && isTriggered)
                {
                    // NOT が指定されておらず、トリガーが発火している場合も、発火扱いとする
                }
                else
                {
                    // それ以外は、未発火の扱いとする
                    return null;
                }
            }

            // 発火として、イメージを取得する
            return OnGetImage();
        }
        /// <summary>
        /// 画像が要求された際に発生するイベント
        /// </summary>
        /// <returns></returns>
        protected abstract Image OnGetImage();

        #region デストラクタ
        public abstract void Dispose();
        #endregion

        public string Name { get { return name; } set { name = value; } }
        public Point Center { get { return center; } set { center = value; } }
        public Size ImageSize { get { return size; } set { size = value; } }
        public Trigger Trigger { get { return trigger; } set { trigger = value; } }
        public bool Not { get { return not; } set { not = value; } }
    }
}
