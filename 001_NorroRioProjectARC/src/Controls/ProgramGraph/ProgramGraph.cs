/*
 * Draws step values as a line chart against cumulative step time into a bitmap, either as a cached
 * on-screen image or as a separate image for printing. Adding or removing steps, or changing a
 * step's value, goes through OnGraphUpdate, which rebuilds the cached image and then raises
 * GraphUpdate. Each render runs three stages in a fixed order on one Graphics. DrawScale measures
 * and places the value and time labels, and returns the plot rectangle and a label for each step.
 * DrawBackGround fills that rectangle and draws grid lines, and DrawTrand uses the same labels to
 * plot dashed step lines, points and connecting segments. Nothing is drawn unless there are at
 * least two steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace NorroRio.ProjectARC.Controls.ProgramGraph
{
    /// <summary>管理番組グラフをビットマップで作成する機能を提供します。
    /// </summary>
    public class ProgramGraph : IDisposable
    {
        /// <summary>グラフの元になるビットマップを保持します。
        /// </summary>
        private Image _image;
        /// <summary>グラフのサイズを保持します。
        /// </summary>
        private Size _size;

        /// <summary>ステップ情報のコレクションを取得します。
        /// </summary>
        public StepInfoCollection Steps { get; private set; }
        
        /// <summary>グラフを取得します。
        /// </summary>
        public Image Graph { get { return _image; } }
        /// <summary>グラフの描画サイズを設定します。
        /// </summary>
        public Size GraphSize
        {
            get { return _size; }
            set
            {
                // Stores one pixel less than the requested width and height, so 300 by 200 gives a
                // 299 by 199 bitmap, then redraws at once and raises GraphUpdate.
                _size = new Size(value.Width - 1, value.Height - 1);
                this.OnGraphUpdate(new EventArgs());
            }
        }

        /// <summary>グラフに描画するフォントを設定します。
        /// </summary>
        public Font Font { get; set; }

        /// <summary>グラフの項目数を設定します。
        /// </summary>
        public int SplitCount { get; set; }

        /// <summary>グラフに描画する小数点以下の桁数を設定します。
        /// </summary>
        public int DecimalPlace { get; set; }
        
        /// <summary>グラフの更新イベントです。
        /// </summary>
        public event EventHandler GraphUpdate;
        /// <summary>グラフの更新イベントを発生させます。
        /// </summary>
        /// <param name="e">イベント引数</param>
        public void OnGraphUpdate(EventArgs e)
        {
            // Redrawing comes before the event so handlers reading Graph get the image for the
            // current steps, or null when the size or step count stops drawing.
            DrawGraph();

            if (GraphUpdate != null) GraphUpdate(this, e);
        }

        /// <summary>管理番組グラフのインスタンスを初期化します。
        /// </summary>
        public ProgramGraph()
        {
            this.Steps = new StepInfoCollection();
            // The collection's change event is hooked before any step exists, so every later add
            // or remove reattaches step handlers and redraws.
            this.Steps.CollectionChanged += new EventHandler(CollectionChanged);
            // Four divisions give five value labels and three inner grid lines.
            this.SplitCount = 4;
            this.Font = SystemFonts.DefaultFont;
        }

        /// <summary>ステップ情報の追加・削除のイベントを捕捉した時に発生します。
        /// </summary>
        /// <param name="sender">イベント発生元のインスタンス</param>
        /// <param name="e">イベント引数</param>
        private void CollectionChanged(Object sender, EventArgs e)
        {
            for (int i = 0; i < Steps.Count; i++)
            {
                StepInfo step = Steps[i];
                // Removing before adding keeps each step subscribed once, because this loop runs
                // again over every existing step on each collection change.
                step.ValueChanged -= StepValueChanged;
                step.ValueChanged += StepValueChanged;
            }

            this.OnGraphUpdate(e);
        }
        /// <summary>ステップ情報の値の変更イベントを捕捉した時に発生します。
        /// </summary>
        /// <param name="sender">イベント発生元のインスタンス</param>
        /// <param name="e">イベント引数</param>
        private void StepValueChanged(Object sender, EventArgs e)
        {
            OnGraphUpdate(e);
        }

        /// <summary>ビットマップにグラフを描画します。
        /// </summary>
        private void DrawGraph()
        {
            // The previous bitmap is released first, so if a check below fails, Graph stays null
            // rather than showing an outdated picture.
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
            if (!this._size.IsEmpty)
            {
                if (this._size.Height > 0 && this._size.Width > 0)
                {
                    // Two or more steps are required, the same threshold ExistStep reports.
                    if (this.Steps.Count > 1)
                    {
                        _image = new Bitmap(this._size.Width, this._size.Height, PixelFormat.Format32bppArgb);
                        using (Graphics g = Graphics.FromImage(this._image))
                        {
                            //背景
                            g.Clear(SystemColors.Control);

                            //目盛
                            Dictionary<StepInfo, StepInfoLabel> scaleLabels;
                            RectangleF graphRect;
                            // DrawScale reads the size of _image, so the bitmap must be assigned
                            // before this call. The plot rectangle and labels it returns feed the
                            // next two calls.
                            DrawScale(g, out graphRect, out scaleLabels);

                            DrawBackGround(g, graphRect);

                            DrawTrand(g, graphRect, scaleLabels);
                        }
                    }
                }
            }
        }

        /// <summary>このインスタンスで保持しているステップが1つ以上か判定します。
        /// </summary>
        /// <returns>判定結果</returns>
        public Boolean ExistStep()
        {
            // True only when the collection holds two or more steps.
            return this.Steps.Count > 1;
        }

        /// <summary>印字用の番組グラフを作成します。
        /// </summary>
        /// <param name="graphRectangle">グラフの印字サイズ</param>
        /// <returns>作成した番組グラフ</returns>
        public Image GetPrintGraphImage(Rectangle graphRectangle)
        {
            // The caller owns the returned bitmap, which is not stored in _image. Null comes back
            // when the rectangle is empty or not positive, or when there are fewer than two steps.
            Bitmap image = null;
            if (!graphRectangle.IsEmpty)
            {
                if (graphRectangle.Height > 0 && graphRectangle.Width > 0)
                {
                    if (this.Steps.Count > 1)
                    {
                        image = new Bitmap(graphRectangle.Width, graphRectangle.Height, PixelFormat.Format32bppArgb);
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            // Anti-aliasing and half-pixel offset are set for this print image
                            // only; the on-screen bitmap keeps the Graphics defaults.
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            g.PixelOffsetMode = PixelOffsetMode.Half;

                            //目盛
                            Dictionary<StepInfo, StepInfoLabel> scaleLabels;
                            // This overload lays out against graphRectangle's size instead of
                            // _image, so no cached image is needed.
                            RectangleF graphRect = DrawScale(g, graphRectangle.Size, out scaleLabels);

                            DrawBackGround(g, graphRect);

                            DrawTrand(g, graphRect, scaleLabels);
                        }
                    }
                }
            }
            return image;
        }

        /// <summary>番組グラフの目盛領域を作成します。
        /// </summary>
        /// <param name="g">作成先のGraphicsクラス</param>
        /// <param name="graphRect">グラフ領域</param>
        /// <param name="timeScaleLabels">時間の目盛情報</param>
        private void DrawScale(Graphics g, out RectangleF graphRect, out Dictionary<StepInfo, StepInfoLabel> timeScaleLabels)
        {
            decimal minValue = this.Steps.List.Min(r => r.Value);
            decimal maxValue = this.Steps.List.Max(r => r.Value);
            decimal diffValue = maxValue - minValue;
            // The layout spans the whole cached bitmap, so _image must already exist when this
            // runs.
            var targetRect = new Rectangle(new Point(0, 0), this._image.Size);

            // If SplitCount is zero or less, this full rectangle stays the plot area and the label
            // map stays empty, so DrawTrand plots nothing.
            graphRect = targetRect;

            g.FillRectangle(Brushes.Transparent, targetRect);

            //単位
            SizeF unitSize = g.MeasureString("SV", this.Font);
            // The unit text is drawn at both upper corners, with the right copy 2 pixels in from
            // the edge.
            float unitPos = targetRect.Width - unitSize.Width - 2.0f;

            g.DrawString("SV", this.Font, Brushes.Black, 0, 0);
            g.DrawString("SV", this.Font, Brushes.Black, unitPos, 0);


            timeScaleLabels = new Dictionary<StepInfo, StepInfoLabel>();

            if (0 < this.SplitCount)
            {
                SizeF maxSvSize = SizeF.Empty;
                // Measures every value label and keeps the widest, which sets the left margin and
                // the room for the right-hand labels.
                for (int i = 0; i <= this.SplitCount; i++)
                {
                    // Label i is the value at division SplitCount minus i. With min 10, max 20,
                    // SplitCount 4 and DecimalPlace 1, this gives 20.0, 17.5, 15.0, 12.5 and 10.0
                    // from top to bottom.
                    string str = (diffValue / this.SplitCount * (this.SplitCount - i) + minValue).ToString(string.Format("F{0}", this.DecimalPlace));
                    if (maxSvSize.Width < g.MeasureString(str, this.Font).Width)
                    {
                        maxSvSize = g.MeasureString(str, this.Font);
                    }
                }

                TimeSpan stepTime = TimeSpan.Zero;
                foreach (var step in this.Steps)
                {
                    var timeSpan = TimeSpan.FromHours((double)step.Hour);
                    timeSpan = timeSpan.Add(TimeSpan.FromMinutes(step.Minite));
                    // stepTime adds up durations in enumeration order, so it holds each step's end
                    // time.
                    stepTime = stepTime.Add(timeSpan);

                    var label = new StepInfoLabel();

                    string drawStr = string.Format("{0}:{1:D2}", (int)Math.Floor(timeSpan.TotalHours), timeSpan.Minutes);
                    // The cumulative end time follows in parentheses when earlier steps add to it.
                    // Steps of 1:00 then 1:30 give 1:00 and 1:30(2:30), and a zero-length step
                    // after them gives 0:00(2:30).
                    if (timeSpan < stepTime)
                    {
                        drawStr += string.Format("({0}:{1:D2})"
                        , (int)Math.Floor(stepTime.TotalHours)
                        , stepTime.Minutes);
                    }

                    label.Size = g.MeasureString(drawStr, this.Font);
                    label.DrawString = drawStr;

                    timeScaleLabels.Add(step, label);
                }

                //グラフ部分の左右を算出
                float scaleStartPosX = maxSvSize.Width + 3;
                float maxTimeScaleWidth = timeScaleLabels.Max(r => r.Value.Size.Width);
                // The right margin is the wider of the value label width and half the widest time
                // label. Each time label is centered on its step line, and the last line falls on
                // the plot's right edge, so half of that label extends past it. Three more pixels
                // pad each side.
                float scaleEndPosX = (targetRect.Right - (maxSvSize.Width < maxTimeScaleWidth / 2 ? maxTimeScaleWidth / 2 : maxSvSize.Width)) - 3;
                float scaleWidth = scaleEndPosX - scaleStartPosX;

                // The total minutes of all steps set the horizontal spacing.
                int totalStepMinites = this.Steps.List.Sum(r => r.Hour * 60 + r.Minite);
                float startPos = scaleStartPosX;
                foreach (var timeSpanScale in timeScaleLabels)
                {
                    StepInfo step = timeSpanScale.Key;
                    StepInfoLabel timeScaleLabel = timeSpanScale.Value;

                    TimeSpan timeSpan = new TimeSpan(step.Hour, step.Minite, 0);
                    if (!timeScaleLabel.Size.IsEmpty
                        && !string.IsNullOrEmpty(timeScaleLabel.DrawString))
                    {
                        if (0 < timeSpan.TotalMinutes)
                        {
                            // Each step moves x right by its share of the total minutes, so it
                            // sits at its end time. With steps of 60, 30 and 30 minutes and a
                            // scale width of 240, the lines fall 120, 180 and 240 pixels from the
                            // scale start. A zero-length step does not move and shares the
                            // previous x. If every step is zero length, no division runs and all
                            // lines sit at the left edge.
                            startPos += scaleWidth / (totalStepMinites / (float)timeSpan.TotalMinutes);
                        }

                        // Position is the text's left edge, which centers the label on the step
                        // line stored in xPos.
                        float xPos = startPos - (timeScaleLabel.Size.Width / 2);

                        timeScaleLabel.Position = new PointF(xPos, 0);
                        timeScaleLabel.xPos = startPos;
                    }
                }

                //ラベルの高さを調節
                float prevPos = float.NaN;
                // A label that overlaps an earlier label's box is pushed down by its own height,
                // at most once per earlier step, until it no longer collides. The earlier labels
                // are the first stepIndex entries of the map's enumeration. A label whose xPos
                // equals the previous label's is not moved, because DrawTrand does not draw its
                // text.
                foreach (var item in timeScaleLabels)
                {
                    var step = item.Key;
                    var stepIndex = this.Steps.IndexOf(step);
                    var label = item.Value;
                    var count = 0;
                    var prevLabel = timeScaleLabels.Take(stepIndex);
                    while (++count <= stepIndex)
                    {
                        if (!prevLabel.Any())break;
                        if (prevLabel.Any(r=>label.xPos != prevPos && !object.ReferenceEquals(step,r.Key) && label.Rectangle.IntersectsWith(new Rectangle((int)r.Value.Position.X, (int)r.Value.Position.Y, (int)r.Value.Size.Width, (int)r.Value.Size.Height))))
                        {
                            // Both the current Y and the height are truncated to whole pixels
                            // before adding.
                            label.Position = new PointF(label.Position.X, (int)label.Position.Y + (int)label.Size.Height);
                        }
                        else
                        {
                            break;
                        }
                    }
                    prevPos = label.xPos;
                }

                //目盛時間の高さを調節
                float timeScaleMaxTop = timeScaleLabels.Max(r => r.Value.Position.Y) + 20;

                //グラフ部分の上下を算出
                float graphAreaTop = unitSize.Height + (maxSvSize.Height / 2) + 3;
                // The bottom keeps room for the lowest pushed label offset plus 20 pixels and half
                // a value-label height. DrawTrand draws time text 16 pixels below the plot plus
                // that offset.
                float graphAreaBottom = (targetRect.Bottom - (maxSvSize.Height / 2)) - timeScaleMaxTop;

                //描画するのは目盛部分の内部のみ
                graphRect = RectangleF.FromLTRB(scaleStartPosX, graphAreaTop, scaleEndPosX, graphAreaBottom);

                // Value labels are centered vertically on the grid lines, so the first starts half
                // a text height above the plot top and the last half a height above the bottom.
                // With SplitCount 4, the interval is a quarter of that span.
                float svMaxPos = graphAreaTop - (maxSvSize.Height / 2);
                float svMinPos = graphAreaBottom - (maxSvSize.Height / 2);
                float interval = (svMinPos - svMaxPos) / this.SplitCount;
                for (int i = 0; i <= this.SplitCount; i++)
                {
                    //値を算出
                    decimal value = (diffValue / this.SplitCount * (this.SplitCount - i) + minValue);
                    string valueLabel = value.ToString(string.Format("F{0}", this.DecimalPlace));
                    SizeF labelSize = g.MeasureString(valueLabel, this.Font);

                    //文字を一両端に描く
                    g.DrawString(valueLabel, this.Font
                        , Brushes.Black
                        , maxSvSize.Width - labelSize.Width
                        , svMaxPos + interval * i);
                    // The right-hand copy is left-aligned at maxSvSize.Width from the image edge,
                    // while the left copy is right-aligned against the same width.
                    g.DrawString(valueLabel, this.Font
                        , Brushes.Black
                        , targetRect.Width - maxSvSize.Width
                        , svMaxPos + interval * i);
                }
            }
        }

        /// <summary>番組グラフの目盛領域を作成します。
        /// </summary>
        /// <param name="g">作成先のGraphicsクラス</param>
        /// <param name="graphSize">グラフのサイズ</param>
        /// <param name="timeScaleLabels">時間の目盛情報</param>
        private RectangleF DrawScale(Graphics g, Size graphSize, out Dictionary<StepInfo, StepInfoLabel> timeScaleLabels)
        {
            // Repeats the layout of the overload above, measured against graphSize and returning
            // the plot rectangle. Screen and print output match only while both overloads compute
            // the same way.
            decimal minValue = this.Steps.List.Min(r => r.Value);
            decimal maxValue = this.Steps.List.Max(r => r.Value);
            decimal diffValue = maxValue - minValue;
            var targetRect = new RectangleF(0, 0, (float)graphSize.Width, (float)graphSize.Height);

            RectangleF graphRect = targetRect;

            g.FillRectangle(Brushes.Transparent, targetRect);

            //単位
            SizeF unitSize = g.MeasureString("SV", this.Font);
            float unitPos = targetRect.Width - unitSize.Width - 2.0f;

            g.DrawString("SV", this.Font, Brushes.Black, 0, 0);
            g.DrawString("SV", this.Font, Brushes.Black, unitPos, 0);


            timeScaleLabels = new Dictionary<StepInfo, StepInfoLabel>();

            if (0 < this.SplitCount)
            {
                SizeF maxSvSize = SizeF.Empty;
                for (int i = 0; i <= this.SplitCount; i++)
                {
                    string str = (diffValue / this.SplitCount * (this.SplitCount - i) + minValue).ToString(string.Format("F{0}", this.DecimalPlace));
                    if (maxSvSize.Width < g.MeasureString(str, this.Font).Width)
                    {
                        maxSvSize = g.MeasureString(str, this.Font);
                    }
                }

                TimeSpan stepTime = TimeSpan.Zero;
                foreach (var step in this.Steps)
                {
                    var timeSpan = TimeSpan.FromHours((double)step.Hour);
                    timeSpan = timeSpan.Add(TimeSpan.FromMinutes(step.Minite));
                    stepTime = stepTime.Add(timeSpan);

                    var label = new StepInfoLabel();

                    string drawStr = string.Format("{0}:{1:D2}", (int)Math.Floor(timeSpan.TotalHours), timeSpan.Minutes);
                    if (timeSpan < stepTime)
                    {
                        drawStr += string.Format("({0}:{1:D2})"
                        , (int)Math.Floor(stepTime.TotalHours)
                        , stepTime.Minutes);
                    }

                    label.Size = g.MeasureString(drawStr, this.Font);
                    label.DrawString = drawStr;

                    timeScaleLabels.Add(step, label);
                }

                //グラフ部分の左右を算出
                float scaleStartPosX = maxSvSize.Width + 3;
                float maxTimeScaleWidth = timeScaleLabels.Max(r => r.Value.Size.Width);
                float scaleEndPosX = (targetRect.Right - (maxSvSize.Width < maxTimeScaleWidth / 2 ? maxTimeScaleWidth / 2 : maxSvSize.Width)) - 3;
                float scaleWidth = scaleEndPosX - scaleStartPosX;

                int totalStepMinites = this.Steps.List.Sum(r => r.Hour * 60 + r.Minite);
                float startPos = scaleStartPosX;
                foreach (var timeSpanScale in timeScaleLabels)
                {
                    StepInfo step = timeSpanScale.Key;
                    StepInfoLabel timeScaleLabel = timeSpanScale.Value;

                    TimeSpan timeSpan = new TimeSpan(step.Hour, step.Minite, 0);
                    if (!timeScaleLabel.Size.IsEmpty
                        && !string.IsNullOrEmpty(timeScaleLabel.DrawString))
                    {
                        if (0 < timeSpan.TotalMinutes)
                        {
                            startPos += scaleWidth / (totalStepMinites / (float)timeSpan.TotalMinutes);
                        }

                        float xPos = startPos - (timeScaleLabel.Size.Width / 2);

                        timeScaleLabel.Position = new PointF(xPos, 0);
                        timeScaleLabel.xPos = startPos;
                    }
                }

                //ラベルの高さを調節
                float prevPos = float.NaN;
                foreach (var item in timeScaleLabels)
                {
                    var step = item.Key;
                    var stepIndex = this.Steps.IndexOf(step);
                    var label = item.Value;
                    var count = 0;
                    var prevLabel = timeScaleLabels.Take(stepIndex);
                    while (++count <= stepIndex)
                    {
                        if (!prevLabel.Any()) break;
                        if (prevLabel.Any(r => label.xPos != prevPos && !object.ReferenceEquals(step, r.Key) && label.Rectangle.IntersectsWith(new Rectangle((int)r.Value.Position.X, (int)r.Value.Position.Y, (int)r.Value.Size.Width, (int)r.Value.Size.Height))))
                        {
                            label.Position = new PointF(label.Position.X, (int)label.Position.Y + (int)label.Size.Height);
                        }
                        else
                        {
                            break;
                        }
                    }
                    prevPos = label.xPos;
                }

                //目盛時間の高さを調節
                float timeScaleMaxTop = timeScaleLabels.Max(r => r.Value.Position.Y) + 20;

                //グラフ部分の上下を算出
                float graphAreaTop = unitSize.Height + (maxSvSize.Height / 2) + 3;
                float graphAreaBottom = (targetRect.Bottom - (maxSvSize.Height / 2)) - timeScaleMaxTop;

                //描画するのは目盛部分の内部のみ
                graphRect = RectangleF.FromLTRB(scaleStartPosX, graphAreaTop, scaleEndPosX, graphAreaBottom);

                float svMaxPos = graphAreaTop - (maxSvSize.Height / 2);
                float svMinPos = graphAreaBottom - (maxSvSize.Height / 2);
                float interval = (svMinPos - svMaxPos) / this.SplitCount;
                for (int i = 0; i <= this.SplitCount; i++)
                {
                    //値を算出
                    decimal value = (diffValue / this.SplitCount * (this.SplitCount - i) + minValue);
                    string valueLabel = value.ToString(string.Format("F{0}", this.DecimalPlace));
                    SizeF labelSize = g.MeasureString(valueLabel, this.Font);

                    //文字を一両端に描く
                    g.DrawString(valueLabel, this.Font
                        , Brushes.Black
                        , maxSvSize.Width - labelSize.Width
                        , svMaxPos + interval * i);
                    g.DrawString(valueLabel, this.Font
                        , Brushes.Black
                        , targetRect.Width - maxSvSize.Width
                        , svMaxPos + interval * i);
                }
            }

            // With no divisions this is still the full target rectangle.
            return graphRect;
        }

        /// <summary>番組グラフの背景領域を作成します。
        /// </summary>
        /// <param name="g">Graphicsクラス</param>
        /// <param name="area">グラフの領域</param>
        private void DrawBackGround(Graphics g, RectangleF area)
        {
            // The plot area is filled white over the background and framed in black.
            g.FillRectangle(Brushes.White, area);

            g.DrawRectangle(Pens.Black, area.Left, area.Top, area.Width, area.Height);

            if (0 < this.SplitCount)
            {
                // Only inner lines are drawn, because the frame covers the top and bottom.
                // SplitCount 4 puts lines at three quarters, half and a quarter of the height
                // below the top.
                for (int i = 1; i < this.SplitCount; i++)
                {
                    float interval = area.Height / this.SplitCount * (this.SplitCount - i);
                    g.DrawLine(Pens.DarkGray, area.Left, interval + area.Top, area.Right, interval + area.Top);
                }
            }
        }

        /// <summary>番組グラフのグラフ領域を作成します。
        /// </summary>
        /// <param name="g">Graphicsクラス</param>
        /// <param name="area">グラフの領域</param>
        /// <param name="timeScaleLabels">時間の目盛情報</param>
        private void DrawTrand(Graphics g, RectangleF area, Dictionary<StepInfo, StepInfoLabel> timeScaleLabels)
        {
            //項目点線
            using (var pen = new Pen(Brushes.Black))
            {
                pen.DashStyle = DashStyle.Dash;

                int totalStepMinites = this.Steps.List.Sum(r => r.Hour * 60 + r.Minite);
                // The same minimum and maximum as DrawScale keep points on the value labels'
                // scale.
                decimal minValue = this.Steps.List.Min(r => r.Value);
                decimal maxValue = this.Steps.List.Max(r => r.Value);
                decimal diffValue = maxValue - minValue;

                PointF prevPos = PointF.Empty;
                float prevTimeStampXpos = float.NaN;
                foreach (var item in timeScaleLabels)
                {
                    var step = item.Key;
                    var label = item.Value;
                    // Labels whose xPos is NaN are skipped.
                    if (!float.IsNaN(label.xPos))
                    {

                        // A step at the same x as the one before, such as a zero-length step, gets
                        // no second dashed line or time label, but its point is still plotted.
                        if (prevTimeStampXpos != label.xPos)
                        {
                            g.DrawLine(pen, label.xPos, area.Top, label.xPos, area.Bottom);

                            // Time labels go 16 pixels below the plot bottom plus any downward
                            // shift from DrawScale.
                            var drawPos = new PointF(label.Position.X, label.Position.Y + area.Bottom + 16);
                            g.DrawString(label.DrawString, this.Font
                            , Brushes.Black
                            , drawPos);
                        }
                        prevTimeStampXpos = label.xPos;

                        decimal yPos = (decimal)area.Bottom;
                        // A value equal to the minimum sits on the bottom edge. When all values
                        // are equal, every step takes this path, so a zero spread is never divided
                        // by.
                        if (step.Value - minValue != 0)
                        {
                            // Equals Bottom minus Height times (value minus min) over the spread.
                            // With min 10, max 20, value 15, height 200 and bottom 300, yPos is
                            // 300 minus 200 / 2, which is 200.
                            yPos = (decimal)area.Bottom - ((decimal)area.Height / (diffValue / (step.Value - minValue)));
                        }

                        // The first point has no segment leading into it.
                        if (!prevPos.IsEmpty)
                        {
                            g.DrawLine(Pens.Blue, prevPos, new PointF(label.xPos, (float)yPos));
                        }
                        prevPos = new PointF(label.xPos, (float)yPos);
                        // A 6-pixel dot is centered on the point, and the value is written 5
                        // pixels below it.
                        g.FillEllipse(Brushes.HotPink, label.xPos - 3, (float)yPos - 3, 6, 6);
                        g.DrawString(step.Value.ToString(), this.Font, Brushes.Black, label.xPos, (float)yPos + 5);

                    }
                }
            }
        }

        /// <summary>保持するビットマップを開放します。
        /// </summary>
        public void Dispose()
        {
            if (_image != null) _image.Dispose();
        }
    }
}
