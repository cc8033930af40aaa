/*
 * Draws one series' entry in a trend graph legend: a filled background, up to three text rows
 * clipped to the entry's bounds, and a sunken 3D border. Displayed data is read on demand at each
 * access. The series' LegendInfo (Series.Legend) supplies the legend texts and formats, and the
 * series itself supplies its color, width, style, markers and latest plot point. Show flags,
 * captions, colors and font come from the parent TrendLegends. Draw sets up the background, clip
 * and border and calls DrawContents. DrawContents picks the rows to show and hands each to
 * DrawHeader, DrawDataName or DrawAlarmStatue, which lay out their columns left to right by
 * measuring strings with the same Graphics.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// データレジェンドに表示する情報について定義します。
    /// </summary>
    public class LegendPanel
    {
        /// <summary>
        /// <see cref="LegendPanel"/> オブジェクトの親となる <see cref="TrendLegends"/> オブジェクトへの参照を取得します。
        /// </summary>
        protected internal readonly TrendLegends Parent;

        /// <summary>
        /// <see cref="LegendPanel"/> オブジェクトに対応づけられる <see cref="Series"/> オブジェクトへの参照を取得します。
        /// </summary>
        protected internal readonly Series Series;

        /// <summary>
        /// Internal, so panels can only be created from within this assembly. Both references are
        /// kept for the panel's lifetime and read on every property access.
        /// </summary>
        internal LegendPanel(TrendLegends parent, Series series)
        {
            Parent = parent;
            Series = series;
        }
        
        #region 表示データ

        /// <summary>
        /// 表示するデータ番号を取得します。
        /// </summary>
        public int Number
        {
            get
            {
                // Comes from LegendInfo.Number, which falls back to the series index when no
                // number is set.
                return Series.Legend.Number;
            }
        }

        /// <summary>
        /// データの線の色を取得します。
        /// </summary>
        public Color Color
        {
            get
            {
                return Series.Color;
            }
        }

        /// <summary>
        /// データ名を取得します。
        /// </summary>
        public string Name
        {
            get
            {
                return Series.Legend.Text;
            }
        }

        /// <summary>
        /// データ値の文字列表現に使用する書式を取得します。
        /// </summary>
        public DataFormat Format
        {
            get
            {
                return Series.Legend.Format;
            }
        }

        /// <summary>
        /// 時刻値の文字列表現に使用する書式を取得します。
        /// </summary>
        public string TimeFormat
        {
            get
            {
                return Series.Legend.TimeFormat;
            }
        }

        /// <summary>
        /// データ値の単位を取得します。
        /// </summary>
        public string Unit
        {
            get
            {
                return Series.Legend.Unit;
            }
        }

        /// <summary>
        /// データ値の表示に使用する最大値および最小値を保持する <see cref="AxisScale"/> オブジェクトを取得します。
        /// </summary>
        public AxisScale Axis
        {
            get
            {
                // Each access calls Series.GetAxisScale() again; DrawHeader reads Axis four times
                // per paint when the scale column is shown.
                return Series.GetAxisScale();
            }
        }

        /// <summary>
        /// 名称欄に表示する項目名を取得します。
        /// </summary>

        public string NameCaption
        {

            get
            {
                return Parent.NameCaption;
            }
        }

        /// <summary>
        /// 警報欄に表示する項目名を取得します。
        /// </summary>
        public string AlarmCaption
        {

            get
            {
                return Parent.AlarmCaption;
            }
        }

        /// <summary>
        /// 警報1の文字列を取得します。
        /// </summary>
        public string Alarm1Text
        {
            get
            {
                return Series.Legend.Alarm1;
            }
        }

        /// <summary>
        /// 警報2の文字列を取得します。
        /// </summary>
        public string Alarm2Text
        {
            get
            {
                return Series.Legend.Alarm2;
            }
        }

        /// <summary>
        /// 警報3の文字列を取得します。
        /// </summary>
        public string Alarm3Text
        {
            get
            {
                return Series.Legend.Alarm3;
            }
        }

        /// <summary>
        /// 警報4の文字列を取得します。
        /// </summary>
        public string Alarm4Text
        {
            get
            {
                return Series.Legend.Alarm4;
            }
        }
        #endregion

        #region 表示設定

        /// <summary>
        /// データ番号欄を表示するかどうかを示す値を取得します。
        /// </summary>
        public bool ShowNumber
        {
            get
            {
                return Parent.ShowNumber;
            }
        }

        /// <summary>
        /// データ種別欄を表示するかどうかを示す値を取得します。
        /// </summary>
        public bool ShowLegendLine
        {
            get
            {
                return Parent.ShowLegendLine;
            }
        }
        /// <summary>
        /// 名称欄を表示するかどうかを示す値を取得します。
        /// </summary>
        public bool ShowName
        {
            get
            {
                return Parent.ShowName;
            }
        }

        /// <summary>
        /// データ欄を表示するかどうかを示す値を取得します。
        /// </summary>
        public bool ShowData
        {
            get
            {
                return Parent.ShowData;
            }
        }

        /// <summary>
        /// 単位欄を表示するかどうかを示す値を取得します。
        /// </summary>
        public bool ShowUnit
        {
            get
            {
                return Parent.ShowUnit;
            }
        }

        /// <summary>
        /// 目盛欄を表示するかどうかを示す値を取得します。
        /// </summary>
        public bool ShowScale
        {
            get
            {
                return Parent.ShowScale;
            }
        }

        /// <summary>
        /// 警報欄を表示するかどうかを示す値を取得します。
        /// </summary>
        public bool ShowAlarm
        {
            get
            {
                return Parent.ShowAlarm;
            }
        }

        /// <summary>
        /// テキストの色を取得します。
        /// </summary>
        protected virtual Color ForeColor
        {
            get
            {
                return Parent.ForeColor;
            }
        }

        /// <summary>
        /// 背景の色を取得します。
        /// </summary>
        protected virtual Color BackColor
        {
            get
            {
                return Parent.LegendBackColor;
            }
        }

        /// <summary>
        /// レジェンドに使用するフォントを取得します。
        /// </summary>
        protected virtual Font Font
        {
            get
            {
                return Parent.Font;
            }
        }

        #endregion

        /// <summary>
        /// <see cref="LegendPanel"/> 中の最新値を取得します。
        /// </summary>
        private PlotData GetPlotData()
        {
            // Takes the last element of Series.PlotData as the latest value, or null when the
            // sequence is empty. DrawContents uses that null to skip the header and alarm rows.
            return Series.PlotData.LastOrDefault();
        }

        internal void Draw(Graphics g, RectangleF bounds, float lineHeight, float captionWidth)
        {
            // 背景
            using (SolidBrush brush = new SolidBrush(BackColor))
            {
                // The background fills the whole bounds before clipping is set up, so it is
                // painted even where no row is drawn.
                g.FillRectangle(brush, bounds);
            }

            // The container saves the current clip, so the clip set below applies only to the
            // contents and is undone before the border is drawn.
            GraphicsContainer savedState = g.BeginContainer();
            try
            {
                RectangleF clipRect = bounds;
                // Only the origin moves by one pixel while the size stays the same, so the clip is
                // the bounds shifted one pixel up and left: the left and top edges gain a pixel
                // and the right and bottom edges lose one.
                clipRect.X -= 1;
                clipRect.Y -= 1;

                g.SetClip(clipRect);

                // コンテンツ
                DrawContents(g, bounds, lineHeight, captionWidth);
            }
            finally
            {
                // Restoring in finally keeps the clip from carrying over into later drawing on the
                // same Graphics even if drawing a row throws.
                g.EndContainer(savedState);
            }


            // 枠線
            ControlPaint.DrawBorder3D(g, Rectangle.Round(bounds), Border3DStyle.Sunken);
        }

        /// <summary>
        /// このレジェンドのコンテンツを描画します。
        /// </summary>
        /// <param name="g">描画に使用する <see cref="Graphics"/> オブジェクト。</param>
        /// <param name="bounds">このレジェンドの境界。</param>
        /// <param name="lineHeight">1行の高さ。</param>
        /// <param name="captionWidth">キャプションの幅。</param>
        protected virtual void DrawContents(Graphics g, RectangleF bounds, float lineHeight, float captionWidth)
        {

            // Text starts 2 pixels below the top and 5 pixels right of the left edge; rows are
            // stacked downward from this y.
            float y = bounds.Top + 2;
            float x = bounds.Left + 5;

            using (SolidBrush text = new SolidBrush(ForeColor))
            using (StringFormat baseFormat = new StringFormat())
            {
                // 文字の位置基点
                baseFormat.Alignment = StringAlignment.Near;
                // Far line alignment puts each string at the bottom of its row rectangle, and
                // NoWrap keeps a long string on one line instead of wrapping it into the next row.
                baseFormat.LineAlignment = StringAlignment.Far;
                baseFormat.FormatFlags = StringFormatFlags.NoWrap;

                float lineY = y;
                PlotData plotData = GetPlotData();

                // 1行目
                if (plotData != null)
                {
                    // The header row needs a data point and at least one of its five columns.
                    // ShowName is not part of the test because the name has its own row.
                    if (ShowLegendLine || ShowNumber || ShowData || ShowUnit || ShowScale)
                    {
                        // The row rectangle spans the full bounds width from bounds.Left, while x
                        // carries the 5-pixel indent separately.
                        RectangleF lineBounds = new RectangleF(bounds.Left, lineY, bounds.Width, lineHeight);
                        DrawHeader(g, lineBounds, text, baseFormat, x, lineY, plotData);
                        // lineY advances only for a row that was drawn, so hidden rows leave no
                        // gap. Example: with Top 10 and lineHeight 16 the rows sit at 12, 28 and
                        // 44; without a data point the name row moves up to 12.
                        lineY += lineHeight; //次の行へ
                    }
                }

                // 2行目
                if (ShowName)
                {
                    RectangleF lineBounds = new RectangleF(bounds.Left, lineY, bounds.Width, lineHeight);
                    DrawDataName(g, lineBounds, text, baseFormat, x, lineY, captionWidth);
                    lineY += lineHeight; //次の行へ
                }

                // 3行目
                if (plotData != null && ShowAlarm)
                {
                    // The alarm row also needs a data point, since the alarm flags it shows come
                    // from plotData.
                    RectangleF lineBounds = new RectangleF(bounds.Left, lineY, bounds.Width, lineHeight);
                    DrawAlarmStatue(g, lineBounds, text, baseFormat, x, lineY, captionWidth, plotData);
                    lineY += lineHeight; //次の行へ
                }
            }
        }

        /// <summary>
        /// このレジェンドのヘッダのコンテンツ（1行目）を描画します。
        /// </summary>
        /// <param name="g">描画に使用する <see cref="Graphics"/> オブジェクト。</param>
        /// <param name="lineBounds">این خط از لجند.</param>
        /// <param name="brush">描画に使用する <see cref="Brush"/> オブジェクト。</param>
        /// <param name="baseFormat">描画に使用する <see cref="StringFormat"/> オブジェクト。</param>
        /// <param name="baseX">描画の左端軸。</param>
        /// <param name="baseY">描画の上端軸。</param>
        /// <param name="plotData">表示するデータ。</param>
        protected virtual void DrawHeader(Graphics g, RectangleF lineBounds, Brush brush, StringFormat baseFormat, float baseX, float baseY, PlotData plotData)
        {
            // Each column below draws at x plus its own left margin and then advances x by margin
            // plus width. A hidden column therefore takes no space, and the columns after it shift
            // left.
            float x = baseX;
            float y = baseY;

            if (ShowLegendLine)
            {
                // 描画領域 (係数)
                int marginLeft = 5 * 1;
                // The sample line is a fixed 40-pixel segment after a 5-pixel margin; multiplying
                // by 1 leaves both values unchanged.
                int width = 40 * 1;
                RectangleF rect = new RectangleF(x + marginLeft, y, width, lineBounds.Height);

                // The sample line and its end markers are drawn at the vertical middle of the row,
                // whereas the text sits at the bottom.
                float lineY = rect.Top + rect.Height / 2;

                // ライン色
                GraphicsContainer savedState = g.BeginContainer();
                try
                {
                    g.SmoothingMode = Parent.TrendGraph.Series.SmoothingMode;
                    g.PixelOffsetMode = Parent.TrendGraph.Series.PixelOffsetMode;

                    // 点線
                    using (Pen seriesPen = new Pen(Color, Series.Width))
                    {
                        seriesPen.Alignment = PenAlignment.Center;
                        seriesPen.DashStyle = Series.Style.ToDashStyle();
                        // With a custom dash style no line is drawn at all, and only the two end
                        // markers appear.
                        if (seriesPen.DashStyle != DashStyle.Custom)
                        {
                            g.DrawLine(seriesPen, rect.Left, lineY, rect.Right, lineY);
                        }
                    }

                    // 両端マーク
                    MarkerInfo marker = Series.Markers.Normal;
                    // The series' normal marker is drawn at both ends of the segment, centered on
                    // the line's y.
                    marker.Draw(g, rect.Left, lineY);
                    marker.Draw(g, rect.Right, lineY);
                }
                finally
                {
                    g.EndContainer(savedState);
                }

                // 次の欄へ
                x += marginLeft + width;
            }

            // データNo.
            if (ShowNumber)
            {
                int marginLeft = 15;
                // The number text comes from a resource format string, with Number as its
                // argument.
                string text = string.Format(Properties.Resources.TrendGraph_LegendPanel_Format_DataNumber, Number);
                // Widths are measured with the same font and Graphics used for drawing, so each
                // rectangle fits its text and x advances by exactly that width. Example: starting
                // at x 105 with the legend line shown, x becomes 150, the number is drawn at 165
                // and, if it measures 30, x ends at 195.
                float width = g.MeasureString(text, Font).Width;
                RectangleF rect = new RectangleF(x + marginLeft, y, width, lineBounds.Height);

                g.DrawString(text, Font, brush, rect, baseFormat);

                // 次の欄へ
                x += marginLeft + width;
            }

            // 値
            if (ShowData)
            {
                int marginLeft = 15;
                // データ本体
                string text = plotData.ToString(Format);
                float width = g.MeasureString(text, Font).Width;
                RectangleF rect = new RectangleF(x + marginLeft, y, width, lineBounds.Height);

                // A copy of baseFormat with far horizontal alignment right-aligns the value. The
                // copy is disposed here, and baseFormat itself stays unchanged for the columns
                // that follow.
                using (var format = new StringFormat(baseFormat) { Alignment = StringAlignment.Far })
                {
                    // 値
                    g.DrawString(text, Font, brush, rect, format);
                }

                // 次の欄へ
                x += marginLeft + width;
            }

            // 単位
            if (ShowUnit)
            {
                int marginLeft = 5;
                // The unit is measured and drawn even when it is the empty default, and its
                // 5-pixel margin is still added to x.
                float width = g.MeasureString(Unit, Font).Width;
                RectangleF rect = new RectangleF(x + marginLeft, y, width, lineBounds.Height);

                g.DrawString(Unit, Font, brush, rect, baseFormat);

                // 次の欄へ
                x += marginLeft + width;
            }

            // スケール
            if (ShowScale)
            {
                int marginLeft = 20;
                // The minimum and maximum are formatted with the axis' own format and then
                // inserted into a resource format string.
                string min = Axis.Minimum.ToString(Axis.Format);
                string max = Axis.Maximum.ToString(Axis.Format);
                string text = string.Format(Properties.Resources.TrendGraph_LegendPanel_Format_Scale, min, max);
                float width = g.MeasureString(text, Font).Width;
                // As the last column, the scale does not advance x.
                RectangleF rect = new RectangleF(x + marginLeft, y, width, lineBounds.Height);

                // スケール
                g.DrawString(text, Font, brush, rect, baseFormat);
            }
        }

        /// <summary>
        /// このレジェンドの名称欄のコンテンツ（2行目）を描画します。
        /// </summary>
        /// <param name="g">描画に使用する <see cref="Graphics"/> オブジェクト。</param>
        /// <param name="lineBounds">این خط از لجند.</param>
        /// <param name="brush">描画に使用する <see cref="Brush"/> オブジェクト。</param>
        /// <param name="baseFormat">描画に使用する <see cref="StringFormat"/> オブジェクト。</param>
        /// <param name="baseX">描画の左端軸。</param>
        /// <param name="baseY">描画の上端軸。</param>
        /// <param name="captionWidth">キャプションの幅。</param>
        protected virtual void DrawDataName(Graphics g, RectangleF lineBounds, Brush brush, StringFormat baseFormat, float baseX, float baseY, float captionWidth)
        {
            float x = baseX;

            // キャプション
            RectangleF captionRect = new RectangleF(x, baseY, captionWidth, lineBounds.Height);
            // The caption occupies the captionWidth passed in by the caller, so panels drawn with
            // the same width start their name values at the same offset.
            g.DrawString(NameCaption, Font, brush, captionRect, baseFormat);
            x += captionWidth;

            // 値
            float width = lineBounds.Width - captionWidth;
            RectangleF rect = new RectangleF(x, baseY, width, lineBounds.Height);
            g.DrawString(Name, Font, brush, rect, baseFormat);
        }

        /// <summary>
        /// このレジェンドの警報欄のコンテンツ（3行目）を描画します。
        /// </summary>
        /// <param name="g">描画に使用する <see cref="Graphics"/> オブジェクト。</param>
        /// <param name="lineBounds">این خط از لجند.</param>
        /// <param name="brush">描画に使用する <see cref="Brush"/> オブジェクト。</param>
        /// <param name="baseFormat">描画に使用する <see cref="StringFormat"/> オブジェクト。</param>
        /// <param name="baseX">描画の左端軸。</param>
        /// <param name="baseY">描画の上端軸。</param>
        /// <param name="captionWidth">キャプションの幅。</param>
        /// <param name="plotData">表示する警報。</param>
        protected virtual void DrawAlarmStatue(Graphics g, RectangleF lineBounds, Brush brush, StringFormat baseFormat, float baseX, float baseY, float captionWidth, PlotData plotData)
        {
            float x = baseX;

            // キャプション
            RectangleF captionRect = new RectangleF(x, baseY, captionWidth, lineBounds.Height);
            g.DrawString(AlarmCaption, Font, brush, captionRect, baseFormat);
            x += captionWidth;

            // With a null plotData only the caption is drawn.
            if (plotData != null)
            {
                // 1つの警報のWidthはすべて等しい
                float width = 0;
                // All four texts are measured, not only the active ones, so the four slots have
                // the same width on every paint and each alarm keeps its position whether or not
                // the others are active. Example: widths 30, 42, 38 and 25 give 47 after the
                // 5-pixel gap, so the slots start at x, x+47, x+94 and x+141.
                width = Math.Max(width, g.MeasureString(Alarm1Text, Font).Width);
                width = Math.Max(width, g.MeasureString(Alarm2Text, Font).Width);
                width = Math.Max(width, g.MeasureString(Alarm3Text, Font).Width);
                width = Math.Max(width, g.MeasureString(Alarm4Text, Font).Width);
                width += 5;

                // 警報1
                if (plotData.Alarm1)
                {
                    RectangleF rect = new RectangleF(x, baseY, width, lineBounds.Height);
                    // Active alarms are drawn with the shared red system brush, which is not
                    // disposed. An inactive alarm leaves its slot empty.
                    g.DrawString(Alarm1Text, Font, Brushes.Red, rect, baseFormat);
                }

                // 警報2
                if (plotData.Alarm2)
                {
                    RectangleF rect = new RectangleF(x + width, baseY, width, lineBounds.Height);
                    g.DrawString(Alarm2Text, Font, Brushes.Red, rect, baseFormat);
                }

                // 警報3
                if (plotData.Alarm3)
                {
                    RectangleF rect = new RectangleF(x + width * 2, baseY, width, lineBounds.Height);
                    g.DrawString(Alarm3Text, Font, Brushes.Red, rect, baseFormat);
                }

                // 警報4
                if (plotData.Alarm4)
                {
                    RectangleF rect = new RectangleF(x + width * 3, baseY, width, lineBounds.Height);
                    g.DrawString(Alarm4Text, Font, Brushes.Red, rect, baseFormat);
                }
            }
        }
    }
}
