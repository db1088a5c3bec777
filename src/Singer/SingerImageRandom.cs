/*
 * Shows one of a fixed number of child image sources, picked at random and held for at least
 * Interval seconds. Each SetParameter call first passes the time and unit on to every child that
 * is filled in. It then may roll a new index. OnGetImage asks the child at that index for its
 * image, or the nearest filled child below it.
 */
using System;
using System.Drawing;

using RipSync.Managers;
using RipSync.Extensions;


namespace RipSync.Plugins.Extensions.RipSyncImage.Singer
{
    class SingerImageRandom : SingerImageBase
    {
        int count;  // 保持する画像の数
        int index;  // いま表示している画像のインデックス値

        Point[] offsets;
        SingerImageBase[] images;

        string dir = "";  // このクラスの用途的に、固定であると考えて問題なし
        double interval; // 指定秒以上経たないと表示位置は切り替わらない
        /// <summary>
        /// Starting at -10 lets the first call roll at once. For example, time 0 with Interval 0.5
        /// gives a gap of 10, which is more than 0.5.
        /// </summary>
        double lastTime = -10.0;    // 最後に表示した時間

        public SingerImageRandom(SingerConfig _config, int _count, string _dir) : base(_config) {
            this.count = _count;
            this.dir = _dir;

            this.offsets = new Point[_count];
            this.images = new SingerImageBase[_count];
            for (int i = 0; i < _count; i++) {
                this.offsets[i] = new Point(0, 0);
                this.images[i] = null;
            }
        }

        /// <summary>
        /// Children get the time even when they are not shown, so each stays current for when it is
        /// picked.
        /// </summary>
        protected override void OnSetParameter(double _time, RipSync.RSTimeTable.Unit _unit) {
            // 内包している、すべての表示部分に対し、解析を終わらせておく
            foreach (SingerImageBase ii in this.images) {
                if (ii == null) { continue; }
                ii.SetParameter(_time, _unit);
            }

            // interval = 0.0 であるのなら、その時点でランダム性が終わっているので、以降固定とする
            if (interval == 0.0) { index = 0; return; }

            // Abs means a jump back in time also rolls again. For example, lastTime 5 and Interval
            // 1 with time 3.5 gives 1.5, which is over 1. A gap of exactly Interval does not roll.
            if (System.Math.Abs(_time - lastTime) > interval) {
                // 次の値は、ランダム値を利用する
                Random r = new Random();
                index = r.Next(0, count); // 0 以上 count 未満
                lastTime = _time;
            }
        }

        protected override Image OnGetImage() {
            int pre = this.index;
            // Walks down from index past empty slots. For example, index 3 with slots 3 and 2
            // empty uses slot 1. If every lower slot is empty, it returns null and never searches
            // upward.
            for (; pre >= 0 && images[pre] == null; pre--) { }
            if (pre < 0) { return null; }   // 参照するべき画像ファイルがありません

            return images[pre].GetImage();
        }

        #region プロパティ
        /// <summary>
        /// 表示画像が切り替わるまでの最短間隔を指定する
        /// </summary>
        public double Interval { get { return this.interval; } set { this.interval = value; } }
        /// <summary>
        /// Gives the inner array itself, so callers fill the empty slots by setting its elements.
        /// </summary>
        public SingerImageBase[] Images { get { return this.images; } }
        public Point[] Offsets { get { return this.offsets; } }
        #endregion

        public override void Dispose() { }
    }
}
