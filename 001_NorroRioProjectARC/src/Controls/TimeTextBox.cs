/*
 * Builds a WinForms time entry control from three NumericTextBox parts for hour, minute and
 * second, split by two colon labels, plus a designer that gives new instances a zero time. Text
 * carries whole-time values: setting it splits the string on colons into the three boxes by
 * position, and reading it formats the boxes' integer values as two-digit fields joined by colons,
 * leaving out hidden parts. Each part's bounds are kept both in private fields and in its box's
 * Minimum and Maximum, and each bound setter first brings the box's current value inside the new
 * range. SetBoundsCore fixes the height, enforces a minimum width and calls LayoutMembers, which
 * places the visible boxes and colons left to right. Background and label colors follow ReadOnly
 * and Enabled through DisplayBackColor, and arrow keys in any box step its value or move focus to
 * a neighboring box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

using NorroRio.Extensions;
using NorroRio.Controls;

namespace NorroRio.ProjectARC.Controls
{
    /// <summary>
    /// 時刻専用テキストボックスのデザイナクラスです。
    /// </summary>
    public class TimeTextBoxDesigner : ControlDesigner
    {
        /// <summary>
        /// デザイン中に <see cref="TimeTextBox"/> をデザインサーフェイスにドラッグアンドドロップされた後、
        /// 既定値を初期化します。
        /// </summary>
        /// <param name="defaultValues">含まれている既定値。</param>
        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            // The base call runs first, so the text set below is not replaced by the base
            // initialization.
            base.InitializeNewComponent(defaultValues);

            // Goes through TimeTextBox.Text, so SetTime splits this into "0", "0" and "0" and puts
            // one part in each of the three boxes; the getter then reads the value back as
            // "00:00:00".
            Control.Text = "0:0:0";
        }
    }

    /// <summary>
    /// 時刻専用テキストボックスを提供します。
    /// </summary>
    [Designer(typeof(TimeTextBoxDesigner))]
    public class TimeTextBox : Control
    {
        /// <summary>
        /// Lower limit on the control's width, applied in SetBoundsCore together with the combined
        /// width of the colon labels.
        /// </summary>
        private const int MinWidth = 100;

        /// <summary>
        /// Starting values for the part bounds and visibility flags; the constructor copies only
        /// the maximums and flags, because the minimum fields already start at the int default of
        /// zero.
        /// </summary>
        private const int DefaultMaxHour = 23;
        private const int DefaultMinHour = 0;
        private const int DefaultMaxMinite = 59;
        private const int DefaultMinMinite = 0;
        private const int DefaultMaxSecond = 59;
        private const int DefaultMinSecond = 0;
        private const bool DefaultShowHour = true;
        private const bool DefaultShowSecond = true;

        private const bool DefaultReadOnly = false;

        private const Border3DStyle DefaultBorderStyle = Border3DStyle.Flat;

        /// <summary>
        /// Parsed into a Color by DefaultBackColor each time it is read, and also used as the
        /// designer default for BackColor.
        /// </summary>
        private const string DefaultBackColorString = "Window";

        /// <summary>
        /// Only checked and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Colon labels placed between the parts by LayoutMembers; the first is shown only with the
        /// hour and the second only with the second.
        /// </summary>
        private Label delimiter1Label;
        private Label delimiter2Label;
        private NumericTextBox time1TextBox;
        private NumericTextBox time2TextBox;
        private NumericTextBox time3TextBox;

        /// <summary>
        /// The order is significant: SetTime takes part 0, 1 and 2 of the split string by position,
        /// so index 0 must stay the hour box, 1 the minute box and 2 the second box.
        /// </summary>
        private IEnumerable<NumericTextBox> TextBoxes
        {
            get
            {
                // Each enumeration restarts this iterator, so callers that use Count and ElementAt
                // walk it again on every call.
                yield return time1TextBox;
                yield return time2TextBox;
                yield return time3TextBox;
            }
        }

        private IEnumerable<Label> Labels
        {
            get
            {
                yield return delimiter1Label;
                yield return delimiter2Label;
            }
        }

        /// <summary>
        /// Backing fields for the bounds and visibility flags; the bounds are mirrored into each
        /// box's Minimum and Maximum by the property setters and the constructor.
        /// </summary>
        private int _maxHour;
        private int _minHour;
        private int _maxMinite;
        private int _minMinite;
        private int _maxSecond;
        private int _minSecond;
        private bool _bShowHour;
        private bool _bShowSecond;

        private Color DisplayBackColor
        {
            get
            {
                // BackColor is used while the control can be edited, or whenever it has been
                // changed from the default Window color; otherwise the system Control color is
                // used. For example, ReadOnly with BackColor Window paints Control, while ReadOnly
                // with BackColor Yellow still paints Yellow.
                return (ReadOnly == false && Enabled == true)
                    || BackColor != DefaultBackColor
                    ? BackColor : SystemColors.Control;
            }
        }

        /// <summary>
        /// [最大時]を取得または設定を行います。
        /// </summary>
        [DefaultValue(DefaultMaxHour)]
        [Category("動作")]
        [Description("[最大時]を指定します。")]
        public int MaximumHour
        {
            get { return _maxHour; }
            set
            {
                // The field is stored before the check because IsRanged reads both _minHour and
                // _maxHour. For example, with a 0 minimum, setting 12 while the box holds 18 fails
                // the check, so 18 goes through RoundingRange(0, 12) and is written back before
                // the box's own Maximum becomes 12.
                _maxHour = value;

                int nHourValue = time1TextBox.GetInt32Value();
                // A stored value outside the new bounds is brought to the nearest bound. After that,
                // the text box's own limit is updated.
                if (!nHourValue.IsRanged(_minHour, _maxHour))
                {
                    nHourValue = nHourValue.RoundingRange(_minHour, _maxHour);
                    time1TextBox.SetValue(nHourValue);
                }

                time1TextBox.Maximum = _maxHour;
            }
        }

        /// <summary>
        /// [最小時]を取得または設定を行います。
        /// </summary>
        [DefaultValue(DefaultMinHour)]
        [Category("動作")]
        [Description("[最小時]を指定します。")]
        public int MinimumHour
        {
            get { return _minHour; }
            set
            {
                // Same order as MaximumHour: store the field, adjust the current hour against both
                // fields, then move the box's Minimum.
                _minHour = value;

                int nHourValue = time1TextBox.GetInt32Value();
                if (!nHourValue.IsRanged(_minHour, _maxHour))
                {
                    nHourValue = nHourValue.RoundingRange(_minHour, _maxHour);
                    time1TextBox.SetValue(nHourValue);
                }

                time1TextBox.Minimum = _minHour;
            }
        }

        /// <summary>
        /// [最大分]を取得または設定を行います。
        /// </summary>
        [DefaultValue(DefaultMaxMinite)]
        [Category("動作")]
        [Description("[最大分]を指定します。")]
        public int MaximumMinite
        {
            get { return _maxMinite; }
            set
            {
                // The field is updated first because the range check reads _minMinite and
                // _maxMinite together; the minute box's Maximum is changed only after any
                // out-of-range value has been written back.
                _maxMinite = value;

                int nMiniteValue = time2TextBox.GetInt32Value();
                if (!nMiniteValue.IsRanged(_minMinite, _maxMinite))
                {
                    nMiniteValue = nMiniteValue.RoundingRange(_minMinite, _maxMinite);
                    time2TextBox.SetValue(nMiniteValue);
                }

                time2TextBox.Maximum = _maxMinite;
            }
        }

        /// <summary>
        /// [最小分]を取得または設定を行います。
        /// </summary>
        [DefaultValue(DefaultMaxMinite)]
        [Category("動作")]
        [Description("[最小分]を指定します。")]
        public int MinimumMinite
        {
            get { return _minMinite; }
            set
            {
                // Same sequence as MaximumMinite, ending with the minute box's Minimum.
                _minMinite = value;

                int nMiniteValue = time2TextBox.GetInt32Value();
                if (!nMiniteValue.IsRanged(_minMinite, _maxMinite))
                {
                    nMiniteValue = nMiniteValue.RoundingRange(_minMinite, _maxMinite);
                    time2TextBox.SetValue(nMiniteValue);
                }

                time2TextBox.Minimum = _minMinite;
            }
        }

        /// <summary>
        /// [最大秒]を取得または設定を行います。
        /// </summary>
        [DefaultValue(DefaultMaxSecond)]
        [Category("動作")]
        [Description("[最大秒]を指定します。")]
        public int MaximumSecond
        {
            get { return _maxSecond; }
            set
            {
                // Store, check the current second against both fields, adjust it if needed, then
                // update the second box's Maximum.
                _maxSecond = value;

                int nSecondValue = time3TextBox.GetInt32Value();
                if (!nSecondValue.IsRanged(_minSecond, _maxSecond))
                {
                    nSecondValue = nSecondValue.RoundingRange(_minSecond, _maxSecond);
                    time3TextBox.SetValue(nSecondValue);
                }

                time3TextBox.Maximum = _maxSecond;
            }
        }

        /// <summary>
        /// [最小秒]を取得または設定を行います。
        /// </summary>
        [DefaultValue(DefaultMinSecond)]
        [Category("動作")]
        [Description("[最小秒]を指定します。")]
        public int MinimumSecond
        {
            get { return _minSecond; }
            set
            {
                // Same sequence as MaximumSecond, ending with the second box's Minimum.
                _minSecond = value;

                int nSecondValue = time3TextBox.GetInt32Value();
                if (!nSecondValue.IsRanged(_minSecond, _maxSecond))
                {
                    nSecondValue = nSecondValue.RoundingRange(_minSecond, _maxSecond);
                    time3TextBox.SetValue(nSecondValue);
                }

                time3TextBox.Minimum = _minSecond;
            }
        }

        /// <summary>
        /// [時]の表示をおこなうかどうかを判断します。
        /// </summary>
        [DefaultValue(DefaultShowHour)]
        [Category("動作")]
        [Description("[時]を表示するかどうかを示します。")]
        public bool IsShowHour
        {
            get { return _bShowHour; }
            set
            {
                // Hides or shows the hour box and the first colon together; GetTextBoxWidth and
                // LayoutMembers read this flag, so sizes and positions reflect it the next time
                // bounds or font change.
                _bShowHour = value;

                time1TextBox.Visible = _bShowHour;
                delimiter1Label.Visible = _bShowHour;
            }
        }

        /// <summary>
        /// [秒]の表示をおこなうかどうかを判断します。
        /// </summary>
        [DefaultValue(DefaultShowHour)]
        [Category("動作")]
        [Description("[秒]を表示するかどうかを示します。")]
        public bool IsShowSecond
        {
            get { return _bShowSecond; }
            set
            {
                // Hides or shows the second colon and the second box together; CreateTime leaves
                // out the ":ss" part while this is false.
                _bShowSecond = value;

                delimiter2Label.Visible = _bShowSecond;
                time3TextBox.Visible = _bShowSecond;
            }
        }

        /// <summary>
        /// 時間を表すテキストを指定します。入力・出力形式は hh:mm:ss のみで、それ以外は例外を通知します。
        /// </summary>
        [Description("時間を表すテキストです。")]
        public override string Text
        {
            // Built from the boxes' integer values each time it is read, so the result is always
            // zero-padded, such as "07:05:09", whatever the boxes show.
            get { return CreateTime(); }
            set
            {
                // The comparison is against the formatted text, so "0:0:0" differs from "00:00:00"
                // and is still written to the boxes.
                if (Text == value)
                {
                    return;
                }

                SetTime(value);

                // Raised only when the text differs from the formatted current value and SetTime
                // has returned without throwing.
                OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// テキストプロパティをシリアル化する必要があるかどうかを判断します。
        /// </summary>
        /// <returns>シリアル化する必要がある場合は true。それ以外は false。</returns>
        protected virtual bool ShouldSerializeTimeText()
        {
            // True unless all three boxes are empty; a box holding "00" counts as content.
            return !(String.IsNullOrEmpty(time1TextBox.Text)
                && String.IsNullOrEmpty(time2TextBox.Text)
                && String.IsNullOrEmpty(time3TextBox.Text));
        }

        /// <summary>
        /// テキストプロパティを既定値に戻します。
        /// </summary>
        protected virtual void ResetTimeText()
        {
            // Writes the boxes directly without going through Text, so this control's TextChanged
            // is not raised.
            time1TextBox.Text = "00";
            time2TextBox.Text = "00";
            time3TextBox.Text = "00";
        }

        /// <summary>
        /// 入力フィールドの編集が読み取り専用かどうか指定します。trueを指定すると読み取り専用になります。
        /// </summary>
        [DefaultValue(DefaultReadOnly)]
        [Category("動作")]
        [Description("IP アドレスの編集が読み取り専用かどうかを示します。")]
        public bool ReadOnly
        {
            get
            {
                // True only when all three boxes are read-only; a mix of states reads as false.
                return TextBoxes.All(textBox => textBox.ReadOnly);
            }
            set
            {
                // Compares with the combined getter, so a mixed state is still set on every box
                // when false is assigned.
                if (ReadOnly == value)
                {
                    return;
                }

                foreach (NumericTextBox textBox in TextBoxes)
                {
                    textBox.ReadOnly = value;
                }

                // ReadOnly プロパティの変更を通知
                OnReadOnlyChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// <see cref="ReadOnly"/> プロパティが変更された時発生します。
        /// </summary>
        public event EventHandler ReadOnlyChanged;
        /// <summary>
        /// <see cref="ReadOnlyChanged"/> イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントをサポート</param>
        protected virtual void OnReadOnlyChanged(EventArgs e)
        {
            // Handlers run before the label colors and repaint are updated.
            if (ReadOnlyChanged != null)
            {
                ReadOnlyChanged(this, e);
            }

            // The labels take the background they need for the new ReadOnly state, and Invalidate
            // repaints the control with DisplayBackColor.
            SetLabelBackColor();

            Invalidate();
        }

        /// <summary>
        /// Read by OnPaintBackground to draw the 3D border.
        /// </summary>
        private Border3DStyle _borderStyle;
        /// <summary>
        /// 境界線の種類を指定します。
        /// </summary>
        [Category("表示")]
        [DefaultValue(Border3DStyle.Flat)]
        [Description("境界線の種類を示します。")]
        public Border3DStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                // Values that are not defined members of Border3DStyle are rejected before the
                // equality check, so an invalid value throws even when it equals the current
                // field.
                if (!Enum.IsDefined(value.GetType(), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                }

                if (_borderStyle == value)
                {
                    return;
                }

                _borderStyle = value;

                // Raised only for a real change; OnBorderStyleChanged also invalidates so the new
                // border is drawn.
                OnBorderStyleChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// <see cref="BorderStyle"/> プロパティが変更された時発生します。
        /// </summary>
        public event EventHandler BorderStyleChanged;
        /// <summary>
        /// <see cref="BorderStyleChanged"/> イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントをサポート</param>
        protected virtual void OnBorderStyleChanged(EventArgs e)
        {
            if (BorderStyleChanged != null)
            {
                BorderStyleChanged(this, e);
            }

            Invalidate();
        }

        /// <summary>
        /// 既定の背景色を取得します。
        /// </summary>
        protected Color DefaultBackColor
        {
            get
            {
                // The color converter turns the "Window" name into a Color on every read;
                // DisplayBackColor compares BackColor with this value.
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultBackColorString);
            }
        }

        /// <summary>
        /// 背景色を取得または設定します。
        /// </summary>
        [Category("表示")]
        [DefaultValue(DefaultBackColorString)]
        public override Color BackColor
        {
            // Both accessors pass straight to the base; the override only carries the DefaultValue
            // and Category attributes.
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// 背景イメージを取得します。背景イメージはサポートしないため、デザイナには表示しません。
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
        }

        /// <summary>
        /// 背景レイアウトを取得します。背景レイアウトはサポートしないため、デザイナには表示しません。
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
        }

        /// <summary>
        /// コントロールのインスタンスを初期化します。
        /// </summary>
        public TimeTextBox()
        {
            // The minimum fields are not set here; they keep their zero default, which matches the
            // DefaultMin constants.
            _maxHour = DefaultMaxHour;
            _maxMinite = DefaultMaxMinite;
            _maxSecond = DefaultMaxSecond;
            _bShowHour = DefaultShowHour;
            _bShowSecond = DefaultShowSecond;

            // The text boxes and labels must exist before the property setters and bound copies
            // below touch them.
            InitializeComponent();

            // 初期化処理
            BackColor = DefaultBackColor;
            // Passes through the BorderStyle setter, so the value is checked and
            // BorderStyleChanged is raised if the field differs.
            BorderStyle = DefaultBorderStyle;

            // Replaces the 255 and 0 limits given in InitializeComponent with the current part
            // bounds.
            time1TextBox.Maximum = this.MaximumHour;
            time1TextBox.Minimum = this.MinimumHour;
            time2TextBox.Maximum = this.MaximumMinite;
            time2TextBox.Minimum = this.MinimumMinite;
            time3TextBox.Maximum = this.MaximumSecond;
            time3TextBox.Minimum = this.MinimumSecond;

            // The boxes and labels become children only here, after their settings are complete;
            // LayoutMembers positions them later.
            this.Controls.AddRange(this.TextBoxes.ToArray());
            this.Controls.AddRange(this.Labels.ToArray());

            // コントロールの背景色変更がテキストボックスに伝播するようにイベントハンドラを追加
            this.BackColorChanged += (sender, e) => { SetTextBoxBackColor(); };
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container when one exists; the base call then handles the
            // control and its children.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 構成部品を初期化します。
        /// </summary>
        private void InitializeComponent()
        {
            this.delimiter1Label = new System.Windows.Forms.Label();
            this.delimiter2Label = new System.Windows.Forms.Label();
            this.time1TextBox = new NorroRio.Controls.NumericTextBox();
            this.time2TextBox = new NorroRio.Controls.NumericTextBox();
            this.time3TextBox = new NorroRio.Controls.NumericTextBox();
            this.SuspendLayout();
            // 
            // delimiter1Label
            // 
            this.delimiter1Label.AutoSize = true;
            this.delimiter1Label.Location = new System.Drawing.Point(0, 0);
            this.delimiter1Label.Name = "delimiter1Label";
            this.delimiter1Label.Size = new System.Drawing.Size(100, 23);
            this.delimiter1Label.TabIndex = 0;
            this.delimiter1Label.Text = ":";
            // 
            // delimiter2Label
            // 
            this.delimiter2Label.AutoSize = true;
            this.delimiter2Label.Location = new System.Drawing.Point(0, 0);
            this.delimiter2Label.Name = "delimiter2Label";
            this.delimiter2Label.Size = new System.Drawing.Size(100, 23);
            this.delimiter2Label.TabIndex = 0;
            this.delimiter2Label.Text = ":";
            // 
            // time1TextBox
            // 
            this.time1TextBox.AllowMinus = true;
            this.time1TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.time1TextBox.Location = new System.Drawing.Point(0, 0);
            this.time1TextBox.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.time1TextBox.MaxLength = 2;
            this.time1TextBox.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.time1TextBox.Name = "time1TextBox";
            this.time1TextBox.Size = new System.Drawing.Size(100, 12);
            this.time1TextBox.TabIndex = 0;
            this.time1TextBox.TabStop = false;
            this.time1TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.time1TextBox.ValidateAction = NorroRio.Controls.ValidateRangeAction.Rounding;
            this.time1TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeTextBox_KeyDown);
            // 
            // time2TextBox
            // 
            this.time2TextBox.AllowMinus = true;
            this.time2TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.time2TextBox.Location = new System.Drawing.Point(0, 0);
            this.time2TextBox.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.time2TextBox.MaxLength = 2;
            this.time2TextBox.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.time2TextBox.Name = "time2TextBox";
            this.time2TextBox.Size = new System.Drawing.Size(100, 12);
            this.time2TextBox.TabIndex = 0;
            this.time2TextBox.TabStop = false;
            this.time2TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.time2TextBox.ValidateAction = NorroRio.Controls.ValidateRangeAction.Rounding;
            this.time2TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeTextBox_KeyDown);
            // 
            // time3TextBox
            // 
            this.time3TextBox.AllowMinus = true;
            this.time3TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.time3TextBox.Location = new System.Drawing.Point(0, 0);
            this.time3TextBox.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.time3TextBox.MaxLength = 2;
            this.time3TextBox.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.time3TextBox.Name = "time3TextBox";
            this.time3TextBox.Size = new System.Drawing.Size(100, 12);
            this.time3TextBox.TabIndex = 0;
            this.time3TextBox.TabStop = false;
            this.time3TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.time3TextBox.ValidateAction = NorroRio.Controls.ValidateRangeAction.Rounding;
            this.time3TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeTextBox_KeyDown);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Copies the control's Enabled state to each of the three boxes; the labels are left as
        /// they are.
        /// </summary>
        private void SetTextBoxEnabled()
        {
            foreach (NumericTextBox textBox in this.TextBoxes)
            {
                textBox.Enabled = this.Enabled;
            }
        }

        /// <summary>
        /// Called from the BackColorChanged handler added in the constructor so the boxes share the
        /// control's background.
        /// </summary>
        private void SetTextBoxBackColor()
        {
            foreach (NumericTextBox textBox in this.TextBoxes)
            {
                textBox.BackColor = this.BackColor;
            }
        }

        /// <summary>
        /// While editable and enabled the labels stay transparent; when read-only or disabled they
        /// take DisplayBackColor so they match the background painted in OnPaintBackground.
        /// </summary>
        private void SetLabelBackColor()
        {
            foreach (Label label in this.Labels)
            {
                label.BackColor = ReadOnly || !Enabled
                    ? this.DisplayBackColor : Color.Transparent;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            // Fills the whole client area with DisplayBackColor, so the read-only and disabled
            // color replaces the base background.
            pevent.Graphics.Clear(this.DisplayBackColor);

            // Drawn after the fill so the border sits on top; the border style comes from the
            // BorderStyle property.
            ControlPaint.DrawBorder3D(pevent.Graphics, this.ClientRectangle, _borderStyle);
        }

        /// <summary>
        /// <see cref="Control.ForeColor"/> プロパティが変更された時発生します。
        /// </summary>
        /// <param name="e">イベントをサポート</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            foreach (NumericTextBox textBox in this.TextBoxes)
            {
                // Copies the new fore color to every box so all three parts show in the same
                // color.
                textBox.ForeColor = this.ForeColor;
            }
        }

        /// <summary>
        /// <see cref="Control.Font"/> プロパティが変更されたときに発生します。
        /// </summary>
        /// <param name="e">イベントをサポート</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // Height を変更して AutoSize で Height が最適化されメンバ位置が崩れることを防ぐ
            this.Height = 0;
            // Setting Height goes through SetBoundsCore, which recomputes the height from the hour
            // box; LayoutMembers then places the members again at the new size.
            this.LayoutMembers();

            Invalidate();
        }

        /// <summary>
        /// <see cref="Control.EnabledChanged"/> イベントを発生させます。
        /// </summary>
        /// <param name="e">
        /// イベント データを格納している <see cref="EventArgs"/>。
        /// </param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // The boxes are enabled or disabled first, so SetLabelBackColor then reads the updated
            // Enabled state.
            this.SetTextBoxEnabled();

            this.SetLabelBackColor();
        }

        /// <summary>
        /// <see cref="Control.Enter"/> イベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="EventArgs"/> 。</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Entering the control puts focus on the first shown part.
            (IsShowHour ? time1TextBox : time2TextBox).Focus();
        }

        /// <summary>
        /// コントロールの境界を変更します。
        /// </summary>
        /// <param name="x">
        /// コントロールの新しい左端座標。
        /// </param>
        /// <param name="y">
        /// コントロールの新しい上端座標。
        /// </param>
        /// <param name="width">
        /// コントロールの新しい幅。
        /// </param>
        /// <param name="height">
        /// コントロールの新しい高さ。
        /// </param>
        /// <param name="specified">
        /// 以下の <see cref="BoundsSpecified"/> 値の 1 つ以上パラメータの含まれる値は: X、Y、Width、Height、None、
        /// または All。
        /// </param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The extra 10 pixels are added to the two colon widths to give this lower limit;
            // SetBoundsCore then uses the larger of it and MinWidth.
            int delimitersWidth = delimiter1Label.Width + delimiter2Label.Width + 10;

            // The requested height is ignored and replaced by the hour box's height plus 7; the
            // width is at least 100. For example, with colons 8 pixels wide the limit is max(100,
            // 26) = 100, so a request for 80 becomes 100.
            base.SetBoundsCore(x, y, Math.Max(width, Math.Max(MinWidth, delimitersWidth)), time1TextBox.Height + 7, specified);

            // Runs on each bounds change so the boxes keep their split of the current width.
            this.LayoutMembers();
        }

        /// <summary>
        /// 時間テキストを設定します。
        /// </summary>
        /// <param name="time">時間テキスト。</param>
        private void SetTime(string time)
        {
            // A null value throws before any box is changed; an empty string splits into one empty
            // part, which sets every box to zero.
            if (time == null)
            {
                throw new ArgumentNullException("time");
            }

            // Parts map by position to hour, minute and second whatever IsShowHour says; parts
            // beyond the third are ignored. For example, "12:30" puts 12 in the hour box, 30 in
            // the minute box and 0 in the second box.
            string[] times = time.Split(':');

            for (int count = 0; count < this.TextBoxes.Count(); count++)
            {
                var textBox = this.TextBoxes.ElementAt(count);
                textBox.Text = count < times.Length ? times[count] : String.Empty;
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    // Missing or empty parts are stored as a zero value instead of being left
                    // blank.
                    textBox.SetValue((byte)0);
                }
            }
        }

        /// <summary>
        /// 時間テキストを生成します。
        /// </summary>
        /// <returns>時間テキスト。</returns>
        private string CreateTime()
        {
            return CreateTime(time1TextBox.GetInt32Value(), time2TextBox.GetInt32Value(), time3TextBox.GetInt32Value());
        }

        /// <summary>
        /// 時間テキストを生成します。
        /// </summary>
        /// <param name="hour">設定する時（0 ～ 23）。</param>
        /// <param name="min">設定する分（0 ～ 59）。</param>
        /// <param name="sec">設定する秒（0 ～ 59）。</param>
        /// <returns>時間テキスト。</returns>
        private string CreateTime(int hour, int min, int sec)
        {
            // The minute is always included; the hour and second are added only when shown. For
            // example, 7, 5 and 9 give "07:05:09", "05:09" without the hour, and "07:05" without
            // the second.
            string time = string.Empty;

            if (IsShowHour)
            {
                time += hour.ToString("D2") + ":";
            }

            time += min.ToString("D2");

            if (IsShowSecond)
            {
                time += ":" + sec.ToString("D2");
            }

            return time;
        }

        /// <summary>
        /// ゼロパディングが挿入された時間テキストを取得します。
        /// </summary>
        /// <returns>ゼロパディングが挿入された時間テキスト。</returns>
        public string GetPaddingZeroIP()
        {
            // Gives the same result as reading Text, since both call this overload with the three
            // boxes' values.
            return CreateTime(time1TextBox.GetInt32Value(), time2TextBox.GetInt32Value(), time3TextBox.GetInt32Value());
        }

        /// <summary>
        /// ゼロパディングを入れます。
        /// </summary>
        public void PaddingZero()
        {
            // Only empty or whitespace boxes get "00", and this includes hidden boxes; boxes that
            // hold text keep it.
            if (string.IsNullOrWhiteSpace(time1TextBox.Text))
            {
                time1TextBox.Text = "00";
            }

            if (string.IsNullOrWhiteSpace(time2TextBox.Text))
            {
                time2TextBox.Text = "00";
            }

            if (string.IsNullOrWhiteSpace(time3TextBox.Text))
            {
                time3TextBox.Text = "00";
            }
        }

        /// <summary>
        /// テキストボックスの幅を取得します。
        /// </summary>
        /// <returns>テキストボックスの幅。</returns>
        private int GetTextBoxWidth()
        {
            // Six pixels are kept for the border and margins, then the width of each visible colon
            // is taken off, and what is left is divided among the visible boxes by integer
            // division. For example, width 100 with both colons 8 wide gives (100 - 6 - 16) / 3 =
            // 26.
            int width = this.Width - 6;

            // Starts at one because the minute box is always shown.
            int count = 1;

            if (IsShowHour)
            {
                count++;
                width -= this.delimiter1Label.Width;
            }

            if (IsShowSecond)
            {
                count++;
                width -= this.delimiter2Label.Width;
            }

            return width / count;
        }

        /// <summary>
        /// メンバの配置を調整します。
        /// </summary>
        private void LayoutMembers()
        {
            var width = this.GetTextBoxWidth();

            // Boxes start 4 pixels in from the left and 3 down; each colon begins at the right
            // edge of the box before it, and its bottom is aligned with that box's bottom.
            var x = 4;

            if (IsShowHour)
            {
                time1TextBox.Width = width;
                time1TextBox.Location = new Point(x, 3);

                this.delimiter1Label.Location = new Point(time1TextBox.Right, time1TextBox.Bottom - this.delimiter1Label.Height);
                x = this.delimiter1Label.Right;
            }

            // The minute box is always placed, at x = 4 when the hour is hidden or right after the
            // first colon when it is shown.
            time2TextBox.Width = width;
            time2TextBox.Location = new Point(x, 3);

            // Hidden boxes and colons keep their old positions; only visible ones are moved.
            if (IsShowSecond)
            {
                this.delimiter2Label.Location = new Point(time2TextBox.Right, time2TextBox.Bottom - this.delimiter1Label.Height);
                x = this.delimiter2Label.Right;

                time3TextBox.Width = width;
                time3TextBox.Location = new Point(x, 3);
            }
        }

        /// <summary>
        /// 次のコントロールを有効化します。
        /// </summary>
        /// <param name="currentControl">現在のコントロール。</param>
        /// <param name="allSelect">選択を行うかどうか。</param>
        private void SelectNextControl(TextBox currentControl, bool allSelect)
        {
            TextBox nextControl = null;

            // Hour always moves on to minute, minute moves on to second only when the second is
            // shown, and the second box has no next box, so nothing happens there.
            if (object.ReferenceEquals(currentControl, time1TextBox))
            {
                nextControl = time2TextBox;
            }
            else if (object.ReferenceEquals(currentControl, time2TextBox) && IsShowSecond)
            {
                nextControl = time3TextBox;
            }
            if (nextControl != null)
            {
                nextControl.Focus();
                // With allSelect false, as in the only shown callers, the caret is placed at the
                // start of the next box with nothing selected.
                nextControl.SelectionStart = 0;
                nextControl.SelectionLength = allSelect ? nextControl.Text.Length : 0;
            }
        }

        /// <summary>
        /// 前のコントロールを有効化します。
        /// </summary>
        /// <param name="currentControl">現在のコントロール。</param>
        /// <param name="allSelect">選択を行うかどうか。</param>
        private void SelectPrevControl(TextBox currentControl, bool allSelect)
        {
            TextBox prevControl = null;

            // Second always moves back to minute, minute moves back to hour only when the hour is
            // shown, and the hour box has no previous box.
            if (object.ReferenceEquals(currentControl, time3TextBox))
            {
                prevControl = time2TextBox;
            }
            else if (object.ReferenceEquals(currentControl, time2TextBox) && IsShowHour)
            {
                prevControl = time1TextBox;
            }
            if (prevControl != null)
            {
                prevControl.Focus();
                // With allSelect false the caret goes to the end of the previous box, so continued
                // Left presses move through its text.
                prevControl.SelectionStart = allSelect ? 0 : prevControl.Text.Length;
                prevControl.SelectionLength = allSelect ? prevControl.Text.Length : 0;
            }
        }

        /// <summary>
        /// TimeTextBox のキー押下処理を行います。
        /// </summary>
        /// <param name="sender">イベント元。</param>
        /// <param name="e">イベントデータ。</param>
        private void timeTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the three time boxes are wired to this handler, so the sender is always one of
            // them.
            NumericTextBox textBox = sender as NumericTextBox;

            // Up Key
            if (e.KeyData == Keys.Up)
            {
                int selectionStart = textBox.SelectionStart;
                
                // The value is stepped by one and passed through RoundingRange with the box's own
                // decimal Minimum and Maximum cast to int, so the step respects the bounds set
                // through this control's properties.
                int value = textBox.GetInt32Value();
                value += 1;
                value = value.RoundingRange((int)textBox.Minimum, (int)textBox.Maximum);

                textBox.SetValue(value);
                // The caret position saved before SetValue is restored, so stepping does not move
                // the caret.
                textBox.SelectionStart = selectionStart;

                // Marks the arrow key as handled so the box does not act on it further.
                e.Handled = true;
            }
            // Down Key
            else if (e.KeyData == Keys.Down)
            {
                int selectionStart = textBox.SelectionStart;

                int value = textBox.GetInt32Value();
                value -= 1;
                value = value.RoundingRange((int)textBox.Minimum, (int)textBox.Maximum);

                textBox.SetValue(value);

                textBox.SelectionStart = textBox.Text.Length;
                // The caret ends at the position saved before the change.
                textBox.SelectionStart = selectionStart;

                e.Handled = true;
            }

            // 選択状態切り替え
            if (e.KeyData == Keys.Right && textBox.SelectionStart == textBox.Text.Length)
            {
                SelectNextControl(textBox, false);
            }
            else if (e.KeyData == Keys.Left && textBox.SelectionStart == 0)
            {
                SelectPrevControl(textBox, false);
            }

            // 以下、既定のとおりキーは処理をパスさせる
            base.OnKeyDown(e);
        }
    }
}
