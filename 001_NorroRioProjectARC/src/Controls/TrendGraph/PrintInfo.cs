/*
 * Holds the print settings for a trend graph and turns them into the time range to print.
 * GetStartTime and GetEndTime choose that range by Span: the whole axis, the two cursors, the
 * visible part of the axis, or the StartTime and EndTime set here. Backup copies the graph's axis
 * type, start and end times, display span, major interval and scroll position into a private
 * Parameter snapshot. Resume writes them back, so axis changes made between the two calls are
 * undone, but it does nothing until Backup has run.
 */
using System;
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 印刷に必要な情報を保持するクラスです.
    /// </summary>
    public class PrintInfo
    {
        #region プロパティ

        /// <summary>
        /// 印刷に付記するタイトルを取得または設定します.
        /// 既定値は <see cref="String.Empty"/> です.
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// 印刷に付記するタイトルのフォントを取得または設定します.
        /// 既定値は <see cref="SystemFonts.DefaultFont"/> です.
        /// </summary>
        public Font Font
        {
            get;
            set;
        }
        
        /// <summary>
        /// 印刷する範囲を取得または設定します.
        /// 既定値は <see cref="PrintSpan.All"/> です.
        /// </summary>
        public PrintSpan Span
        {
            get;
            set;
        }

        /// <summary>
        /// 印刷する範囲の先頭の時刻を取得または設定します.
        /// 既定値は <see cref="DateTime.MinValue"/> です.
        /// </summary>
        public DateTime StartTime
        {
            get;
            set;
        }

        /// <summary>
        /// 印刷する範囲の末尾の時刻を取得または設定します.
        /// 既定値は <see cref="DateTime.MaxValue"/> です.
        /// </summary>
        public DateTime EndTime
        {
            get;
            set;
        }

        /// <summary>
        /// 1ページに表示する時間間隔を取得または設定します.
        /// 既定値は 10 時間です.
        /// </summary>
        public TimeSpan SpanOfPage
        {
            get;
            set;
        }

        /// <summary>
        /// 時間軸の主目盛の間隔を取得または設定します.
        /// 既定値は 1 時間です.
        /// </summary>
        public TimeSpan MajorInterval
        {
            get;
            set;
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// PrintInfo クラスのインスタンスを初期化します.
        /// </summary>
        public PrintInfo()
        {
            // Span is All by default, so StartTime and EndTime are read only when Span is Custom
            // or a value the switch does not list.
            this.Title = string.Empty;
            this.Font = SystemFonts.DefaultFont;
            this.Span = PrintSpan.All;
            this.StartTime = DateTime.MinValue;
            this.EndTime = DateTime.MaxValue;
            this.SpanOfPage = TimeSpan.FromMinutes(600); // 10 hour.
            this.MajorInterval = TimeSpan.FromMinutes(60); // 1 hour.
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// TrendGraphの状態から印刷する範囲の先頭の時刻を取得します.
        /// </summary>
        /// <param name="trendGraph">TrendGraphのインスタンス</param>
        /// <returns>印刷する範囲の先頭の時刻</returns>
        internal DateTime GetStartTime(TrendGraph trendGraph)
        {
            switch (this.Span)
            {
                case PrintSpan.All:
                    return trendGraph.AxisTime.StartTime;

                case PrintSpan.Cursors:
                    // A missing start cursor, or one whose Time is null, falls back to the axis
                    // start.
                    Cursor begCursor = trendGraph.Cursors.GetStartCursor();
                    if (begCursor != null)
                        return begCursor.Time ?? trendGraph.AxisTime.StartTime;
                    else
                        return trendGraph.AxisTime.StartTime;

                case PrintSpan.Display:
                    // On a DataCount axis the visible part begins at the axis start plus
                    // GetOffsetTime; other axis types use the axis start itself.
                    if (trendGraph.AxisTime.AxisType == AxisTimeType.DataCount)
                        return trendGraph.AxisTime.StartTime + trendGraph.AxisTime.GetOffsetTime();
                    else
                        return trendGraph.AxisTime.StartTime;

                case PrintSpan.Custom:
                default:
                    return this.StartTime;
            }
        }

        /// <summary>
        /// TrendGraphの状態から印刷する範囲の末尾の時刻を取得します.
        /// </summary>
        /// <param name="trendGraph">TrendGraphのインスタンス</param>
        /// <returns>印刷する範囲の末尾の時刻</returns>
        internal DateTime GetEndTime(TrendGraph trendGraph)
        {
            switch (this.Span)
            {
                case PrintSpan.All:
                    // A DataCount axis ends at the start plus DataInterval times DataCount.
                    // Example: start 10:00, a 30-second interval and 240 points give 10:00 plus
                    // 7200 seconds, which is 12:00.
                    if (trendGraph.AxisTime.AxisType == AxisTimeType.DataCount)
                        return trendGraph.AxisTime.StartTime + TimeSpan.FromSeconds(trendGraph.AxisTime.DataInterval.TotalSeconds * trendGraph.AxisTime.DataCount);
                    else
                        return trendGraph.AxisTime.EndTime;

                case PrintSpan.Cursors:
                    Cursor endCursor = trendGraph.Cursors.GetEndCursor();
                    // A cursor with a null Time falls back to AxisTime.EndTime whatever the axis
                    // type, while a missing cursor uses the same end as All.
                    if (endCursor != null)
                        return endCursor.Time ?? trendGraph.AxisTime.EndTime;
                    else if (trendGraph.AxisTime.AxisType == AxisTimeType.DataCount)
                        return trendGraph.AxisTime.StartTime + TimeSpan.FromSeconds(trendGraph.AxisTime.DataInterval.TotalSeconds * trendGraph.AxisTime.DataCount);
                    else
                        return trendGraph.AxisTime.EndTime;

                case PrintSpan.Display:
                    // Measured from GetStartTime, so the DataCount offset is included. The length
                    // is DataInterval times GetAxisLength on a DataCount axis, and the Display
                    // span otherwise.
                    if (trendGraph.AxisTime.AxisType == AxisTimeType.DataCount)
                        return this.GetStartTime(trendGraph) + TimeSpan.FromSeconds(trendGraph.AxisTime.DataInterval.TotalSeconds * trendGraph.AxisTime.GetAxisLength());
                    else
                        return this.GetStartTime(trendGraph) + trendGraph.AxisTime.Display;

                case PrintSpan.Custom:
                default:
                    return this.EndTime;
            }
        }

        /// <summary>
        /// Stays null until Backup runs; each Backup replaces the earlier snapshot.
        /// </summary>
        private PrintInfo.Parameter _backup;
        /// <summary>
        /// 現在のパラメータを退避します.
        /// </summary>
        /// <param name="trendGraph">TrendGraphのインスタンス</param>
        public void Backup(TrendGraph trendGraph)
        {
            _backup = new Parameter(trendGraph);
        }

        /// <summary>
        /// 退避したパラメータを復帰します.
        /// </summary>
        /// <param name="trendGraph">TrendGraphのインスタンス</param>
        public void Resume(TrendGraph trendGraph)
        {
            // Without a prior Backup there is nothing to restore, and the graph is left as it is.
            if (_backup == null)
                return;

            // Only the six captured graph values are written back; Span, Title and the other
            // PrintInfo settings are not part of the snapshot.
            trendGraph.AxisTime.AxisType     = _backup.AxisType;
            trendGraph.AxisTime.StartTime    = _backup.StartTime;
            trendGraph.AxisTime.EndTime      = _backup.EndTime;
            trendGraph.AxisTime.Display      = _backup.Display;
            trendGraph.AxisTime.MajorInterval = _backup.MajorInterval;
            trendGraph.ScrollPosition        = _backup.ScrollPosition;
        }

        #endregion

        /// <summary>
        /// 印刷情報の状態を退避しておくためのクラス
        /// </summary>
        private class Parameter
        {
            #region プロパティ

            public AxisTimeType AxisType
            {
                get;
                private set;
            }

            public DateTime StartTime
            {
                get;
                private set;
            }

            public DateTime EndTime
            {
                get;
                private set;
            }

            public TimeSpan Display
            {
                get;
                private set;
            }

            public TimeSpan MajorInterval
            {
                get;
                private set;
            }

            public int ScrollPosition
            {
                get;
                private set;
            }
             
            #endregion

            #region コンストラクタ

            /// <summary>
            /// Reads the six values from the graph once; the private setters keep the snapshot
            /// fixed afterwards.
            /// </summary>
            internal Parameter(TrendGraph trendGraph)
                :this(trendGraph.AxisTime.AxisType, trendGraph.AxisTime.StartTime, trendGraph.AxisTime.EndTime, trendGraph.AxisTime.Display, trendGraph.AxisTime.MajorInterval, trendGraph.ScrollPosition)
            {
            }

            internal Parameter(AxisTimeType axisType, DateTime startTime, DateTime endTime, TimeSpan display, TimeSpan majorInterval, int scrollPosition)
            {
                this.AxisType = axisType;
                this.StartTime = startTime;
                this.EndTime = endTime;
                this.Display = display;
                this.MajorInterval = majorInterval;
                this.ScrollPosition = scrollPosition;
            }

            #endregion
        }
    }
}
