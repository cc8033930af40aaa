/*
 * A Windows Forms dialog that edits one trend-graph message: its type, font, back and fore colors,
 * and a placement that depends on the type. The constructor builds the controls, fills the type,
 * series and scale lists from the message and its Parent, then loads the message's values into
 * them. Picking a type shows only the group box for that type. CreateMessage builds a new message
 * from the current control values, keeping the original's Time and Text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NorroRio.ProjectARC.Extentions;
using NorroRio.ProjectARC.Properties;

using System.Drawing;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class MessageEditorDialog : Form
    {
        /// <summary>
        /// The message being edited. Its Parent supplies the series and scale lists, and its Time
        /// and Text are carried into each message CreateMessage builds.
        /// </summary>
        private readonly MessageInfo _message;

        private IContainer components;
        private Label typeCaptionLabel;
        private ComboBox typeComboBox;
        private Label fontCaptionLabel;
        private TextBox fontTextBox;
        private Button fontButton;
        private Label backColorCaptionLabel;
        private Label foreColorCaptionLabel;
        private Button okButton;
        private Button cancelButton;
        private ColorEditorDropDown backColorDropDown;
        private ColorEditorDropDown foreColorDropDown;
        private GroupBox seriesEditGroupBox;
        private GroupBox scaleEditGroupBox;
        private GroupBox pointEditGroupBox;
        private GroupBox percentEditGroupBox;
        private ComboBox seriesComboBox;
        private Label seriesCaptionLabel;
        private Label axisScaleCaptionLabel;
        private ComboBox axisScaleComboBox;
        private NorroRio.Controls.NumericTextBox scaleValueTextBox;
        private Label scaleValueCaptionLabel;
        private NorroRio.Controls.NumericTextBox locationTextBox;
        private Label locationCaptionLabel;
        private NorroRio.Controls.NumericTextBox positionTextBox;
        private Label positionCaptionLabel;
        private ToolTip fontToolTip;

        #region Properties

        /// <summary>
        /// Works only after InitializeDialog binds typeComboBox, whose Value member holds the
        /// MessageType itself.
        /// </summary>
        public MessageType SelectedType
        {
            get { return (MessageType)typeComboBox.SelectedValue; }
            set { typeComboBox.SelectedValue = value; }
        }

        /// <summary>
        /// The font is kept as its Font TypeConverter string in the read-only text box, so the
        /// getter parses that text again on every read.
        /// </summary>
        public Font SelectedFont
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Font));
                return converter.ConvertFromString(fontTextBox.Text) as Font;
            }
            set
            {
                var converter = TypeDescriptor.GetConverter(typeof(Font));
                fontTextBox.Text = converter.ConvertToString(value);
                fontToolTip.SetToolTip(fontTextBox, fontTextBox.Text);
            }
        }

        /// <summary>
        /// Null means no explicit color. CreateMessage then resets the color instead of assigning
        /// one.
        /// </summary>
        public Color? SelectedBackColor
        {
            get { return backColorDropDown.SelectedColor; }
            set { backColorDropDown.SelectedColor = value; }
        }

        public Color? SelectedForeColor
        {
            get { return foreColorDropDown.SelectedColor; }
            set { foreColorDropDown.SelectedColor = value; }
        }

        #endregion // Properties

        #region Constructors

        public MessageEditorDialog(MessageInfo message)
        {
            // The order matters. Controls must exist first, _message must be set before
            // InitializeDialog reads its Parent, and the Selected setters need the combo data
            // sources bound.
            InitializeComponent();

            _message = message;

            InitializeDialog();

            SelectedType = _message.Type;
            SelectedFont = _message.Font;
            SelectedBackColor = _message.BackColor;
            SelectedForeColor = _message.ForeColor;

            // Only the fields for the message's own type are loaded; the other group boxes keep
            // their designer defaults. Each cast assumes Type matches the concrete subclass.
            switch (_message.Type)
            {
                    case MessageType.Series:
                        var sm = (SeriesMessageInfo)message;
                        seriesComboBox.SelectedValue = sm.SeriesName;
                        break;

                    case MessageType.Scale:
                        var asm = (ScaleMessageInfo)message;
                        axisScaleComboBox.SelectedValue = asm.ScaleName;
                        // Midpoints round away from zero rather than to even.
                        scaleValueTextBox.SetValueRounded(asm.Value, MidpointRounding.AwayFromZero);
                        break;

                    case MessageType.Point:
                        var pm = (PointMessageInfo)message;
                        locationTextBox.SetValue(pm.Point);
                        break;

                    case MessageType.Percent:
                        var rm = (PercentMessageInfo)message;
                        positionTextBox.SetValueRounded(rm.Value, MidpointRounding.AwayFromZero);
                        break;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// The four placement group boxes are stacked on the series box's location so they share
        /// one slot; ShowLocationEditor then shows just one of them.
        /// </summary>
        private void InitializeDialog()
        {
            // ダイアログサイズ調整
            Width = 265;
            scaleEditGroupBox.Location = seriesEditGroupBox.Location;
            pointEditGroupBox.Location = seriesEditGroupBox.Location;
            percentEditGroupBox.Location = seriesEditGroupBox.Location;

            // コンボボックス初期化
            typeComboBox.ValueMember = "Value";
            typeComboBox.DisplayMember = "Display";
            // One entry per MessageType value, shown through ToDisplay.
            typeComboBox.DataSource = Enum.GetValues(typeof(MessageType))
                .Cast<MessageType>()
                .Select(r => new
                {
                    Value = r,
                    Display = r.ToDisplay()
                })
                .ToArray();

            seriesComboBox.ValueMember = "Name";
            seriesComboBox.DisplayMember = "Text";
            // The value is the series Name, which CreateMessage stores as SeriesName; the visible
            // text is the series legend text.
            seriesComboBox.DataSource = _message.Parent.Series
                .Select(r => new
                {
                    Name = r.Name,
                    Text = r.Legend.Text
                })
                .ToArray();

            // Item1 holds the scale name that the constructor and CreateMessage use as the combo's
            // value; n numbers the scales from 1.
            var scales = new List<Tuple<string, string>>();
            var n = 1;
            foreach (var scale in _message.Parent.AxisScales)
            {
                // Scales are listed by 1-based order and name, e.g. [1、T] for the first scale.
                scales.Add(Tuple.Create(scale.Name, string.Format(Resources.MessageEditorDialog_ScaleFormat, n, scale.Name)));
                n++;
            }
            axisScaleComboBox.SetDataSource(scales);
        }

        #endregion

        #region メッセージ作成
        /// <summary>
        /// Returns a fresh message of the selected type and leaves _message untouched. Only Time
        /// and Text come from the original; everything else is read from the controls.
        /// </summary>
        public MessageInfo CreateMessage()
        {
            var result = SelectedType.Create();

            result.Time = _message.Time;
            result.Text = _message.Text;
            result.Font = SelectedFont;

            // A null selection resets the color rather than assigning one, so the new message
            // keeps no explicit back color.
            if (SelectedBackColor.HasValue)
            {
                result.BackColor = SelectedBackColor.Value;
            }
            else
            {
                result.ResetBackColor();
            }

            if (SelectedForeColor.HasValue)
            {
                result.ForeColor = SelectedForeColor.Value;
            }
            else
            {
                result.ResetForeColor();
            }

            // Each case casts to the subclass created by SelectedType.Create and fills in only
            // that type's placement fields.
            switch (result.Type)
            {
                case MessageType.Series:
                    {
                        var r = (SeriesMessageInfo)result;
                        r.SeriesName = (string)seriesComboBox.SelectedValue;
                        // A series message always gets top-center layout with a -20 scale offset,
                        // whatever placement the original message had.
                        r.Position.Layout = LayoutPosition.TopCenter;
                        r.Position.OffsetScale = -20f;
                        break;
                    }

                case MessageType.Scale:
                    {
                        var r = (ScaleMessageInfo)result;
                        r.ScaleName = (string)axisScaleComboBox.SelectedValue;
                        r.Value = scaleValueTextBox.GetDoubleValue();
                        break;
                    }

                case MessageType.Point:
                    {
                        var r = (PointMessageInfo)result;
                        // The designer clamps this box to 0–2000.
                        r.Point = locationTextBox.GetInt32Value();
                        break;
                    }

                case MessageType.Percent:
                    {
                        var r = (PercentMessageInfo)result;
                        // The designer clamps this box to 0–100 with one decimal place.
                        r.Value = positionTextBox.GetSingleValue();
                        break;
                    }
            }

            return result;
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// For any one MessageType value, exactly one of the four boxes ends up visible.
        /// </summary>
        private void ShowLocationEditor(MessageType type)
        {
            seriesEditGroupBox.Visible = (type == MessageType.Series);
            scaleEditGroupBox.Visible = (type == MessageType.Scale);
            pointEditGroupBox.Visible = (type == MessageType.Point);
            percentEditGroupBox.Visible = (type == MessageType.Percent);
        }


        /// <summary>
        /// Wired to typeComboBox in InitializeComponent, so the placement editor follows every type
        /// change.
        /// </summary>
        private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowLocationEditor(SelectedType);
        }

        /// <summary>
        /// The dialog opens with the current font. Cancel leaves the font unchanged, and the using
        /// block disposes the dialog.
        /// </summary>
        private void fontButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FontDialog())
            {
                dialog.Font = SelectedFont;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SelectedFont = dialog.Font;
                }
            }
        }

        /// <summary>
        /// Attached to the input controls' KeyDown, not the buttons', so Return moves focus to the
        /// next control as Tab would.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ProcessTabKey(true);
            }
        }

        #endregion // イベントハンドラ

        #region Designer

        /// <summary>
        /// components owns the font tooltip, so disposing it here releases that tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies their text and layout from resources, and wires the
        /// handlers. The OK and Cancel buttons set DialogResult, which closes the form. Both color
        /// drop-downs start at FromArgb(0, 0, 0, 0) until the constructor assigns the message's
        /// colors.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(MessageEditorDialog));
            this.typeCaptionLabel = new Label();
            this.typeComboBox = new ComboBox();
            this.fontCaptionLabel = new Label();
            this.fontTextBox = new TextBox();
            this.fontButton = new Button();
            this.backColorCaptionLabel = new Label();
            this.foreColorCaptionLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.seriesEditGroupBox = new GroupBox();
            this.seriesComboBox = new ComboBox();
            this.seriesCaptionLabel = new Label();
            this.scaleEditGroupBox = new GroupBox();
            this.scaleValueTextBox = new NorroRio.Controls.NumericTextBox();
            this.axisScaleComboBox = new ComboBox();
            this.axisScaleCaptionLabel = new Label();
            this.scaleValueCaptionLabel = new Label();
            this.pointEditGroupBox = new GroupBox();
            this.locationTextBox = new NorroRio.Controls.NumericTextBox();
            this.locationCaptionLabel = new Label();
            this.percentEditGroupBox = new GroupBox();
            this.positionTextBox = new NorroRio.Controls.NumericTextBox();
            this.positionCaptionLabel = new Label();
            this.foreColorDropDown = new ColorEditorDropDown();
            this.backColorDropDown = new ColorEditorDropDown();
            this.fontToolTip = new ToolTip(this.components);
            this.seriesEditGroupBox.SuspendLayout();
            this.scaleEditGroupBox.SuspendLayout();
            this.pointEditGroupBox.SuspendLayout();
            this.percentEditGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // typeCaptionLabel
            //
            resources.ApplyResources(this.typeCaptionLabel, "typeCaptionLabel");
            this.typeCaptionLabel.Name = "typeCaptionLabel";
            //
            // typeComboBox
            //
            this.typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.typeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.typeComboBox, "typeComboBox");
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.SelectedIndexChanged += new EventHandler(this.typeComboBox_SelectedIndexChanged);
            this.typeComboBox.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // fontCaptionLabel
            //
            resources.ApplyResources(this.fontCaptionLabel, "fontCaptionLabel");
            this.fontCaptionLabel.Name = "fontCaptionLabel";
            //
            // fontTextBox
            //
            this.fontTextBox.BackColor = SystemColors.Window;
            resources.ApplyResources(this.fontTextBox, "fontTextBox");
            this.fontTextBox.Name = "fontTextBox";
            this.fontTextBox.ReadOnly = true;
            this.fontTextBox.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // fontButton
            //
            resources.ApplyResources(this.fontButton, "fontButton");
            this.fontButton.Name = "fontButton";
            this.fontButton.UseVisualStyleBackColor = true;
            this.fontButton.Click += new EventHandler(this.fontButton_Click);
            //
            // backColorCaptionLabel
            //
            resources.ApplyResources(this.backColorCaptionLabel, "backColorCaptionLabel");
            this.backColorCaptionLabel.Name = "backColorCaptionLabel";
            //
            // foreColorCaptionLabel
            //
            resources.ApplyResources(this.foreColorCaptionLabel, "foreColorCaptionLabel");
            this.foreColorCaptionLabel.Name = "foreColorCaptionLabel";
            //
            // okButton
            //
            this.okButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            //
            // cancelButton
            //
            this.cancelButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            //
            // seriesEditGroupBox
            //
            this.seriesEditGroupBox.Controls.Add(this.seriesComboBox);
            this.seriesEditGroupBox.Controls.Add(this.seriesCaptionLabel);
            resources.ApplyResources(this.seriesEditGroupBox, "seriesEditGroupBox");
            this.seriesEditGroupBox.Name = "seriesEditGroupBox";
            this.seriesEditGroupBox.TabStop = false;
            //
            // seriesComboBox
            //
            this.seriesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.seriesComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.seriesComboBox, "seriesComboBox");
            this.seriesComboBox.Name = "seriesComboBox";
            this.seriesComboBox.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // seriesCaptionLabel
            //
            resources.ApplyResources(this.seriesCaptionLabel, "seriesCaptionLabel");
            this.seriesCaptionLabel.Name = "seriesCaptionLabel";
            //
            // scaleEditGroupBox
            //
            this.scaleEditGroupBox.Controls.Add(this.scaleValueTextBox);
            this.scaleEditGroupBox.Controls.Add(this.axisScaleComboBox);
            this.scaleEditGroupBox.Controls.Add(this.axisScaleCaptionLabel);
            this.scaleEditGroupBox.Controls.Add(this.scaleValueCaptionLabel);
            resources.ApplyResources(this.scaleEditGroupBox, "scaleEditGroupBox");
            this.scaleEditGroupBox.Name = "scaleEditGroupBox";
            this.scaleEditGroupBox.TabStop = false;
            //
            // scaleValueTextBox
            //
            this.scaleValueTextBox.DecimalDigits = 5;
            this.scaleValueTextBox.DecimalPlace = 3;
            resources.ApplyResources(this.scaleValueTextBox, "scaleValueTextBox");
            this.scaleValueTextBox.Name = "scaleValueTextBox";
            this.scaleValueTextBox.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // axisScaleComboBox
            //
            this.axisScaleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.axisScaleComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.axisScaleComboBox, "axisScaleComboBox");
            this.axisScaleComboBox.Name = "axisScaleComboBox";
            this.axisScaleComboBox.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // axisScaleCaptionLabel
            //
            resources.ApplyResources(this.axisScaleCaptionLabel, "axisScaleCaptionLabel");
            this.axisScaleCaptionLabel.Name = "axisScaleCaptionLabel";
            //
            // scaleValueCaptionLabel
            //
            resources.ApplyResources(this.scaleValueCaptionLabel, "scaleValueCaptionLabel");
            this.scaleValueCaptionLabel.Name = "scaleValueCaptionLabel";
            //
            // pointEditGroupBox
            //
            this.pointEditGroupBox.Controls.Add(this.locationTextBox);
            this.pointEditGroupBox.Controls.Add(this.locationCaptionLabel);
            resources.ApplyResources(this.pointEditGroupBox, "pointEditGroupBox");
            this.pointEditGroupBox.Name = "pointEditGroupBox";
            this.pointEditGroupBox.TabStop = false;
            //
            // locationTextBox
            //
            this.locationTextBox.DecimalDigits = 4;
            resources.ApplyResources(this.locationTextBox, "locationTextBox");
            this.locationTextBox.Maximum = 2000m;
            this.locationTextBox.Minimum = 0m;
            this.locationTextBox.Name = "locationTextBox";
            this.locationTextBox.ValidateAction = NorroRio.Controls.ValidateRangeAction.Clamp;
            this.locationTextBox.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // locationCaptionLabel
            //
            resources.ApplyResources(this.locationCaptionLabel, "locationCaptionLabel");
            this.locationCaptionLabel.Name = "locationCaptionLabel";
            //
            // percentEditGroupBox
            //
            this.percentEditGroupBox.Controls.Add(this.positionTextBox);
            this.percentEditGroupBox.Controls.Add(this.positionCaptionLabel);
            resources.ApplyResources(this.percentEditGroupBox, "percentEditGroupBox");
            this.percentEditGroupBox.Name = "percentEditGroupBox";
            this.percentEditGroupBox.TabStop = false;
            //
            // positionTextBox
            //
            this.positionTextBox.DecimalPlace = 1;
            resources.ApplyResources(this.positionTextBox, "positionTextBox");
            this.positionTextBox.Maximum = 100m;
            this.positionTextBox.Minimum = 0m;
            this.positionTextBox.Name = "positionTextBox";
            this.positionTextBox.ValidateAction = NorroRio.Controls.ValidateRangeAction.Clamp;
            this.positionTextBox.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // positionCaptionLabel
            //
            resources.ApplyResources(this.positionCaptionLabel, "positionCaptionLabel");
            this.positionCaptionLabel.Name = "positionCaptionLabel";
            //
            // foreColorDropDown
            //
            this.foreColorDropDown.DrawMode = DrawMode.OwnerDrawFixed;
            this.foreColorDropDown.DropDownHeight = 1;
            this.foreColorDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
            this.foreColorDropDown.FormattingEnabled = true;
            resources.ApplyResources(this.foreColorDropDown, "foreColorDropDown");
            this.foreColorDropDown.Name = "foreColorDropDown";
            this.foreColorDropDown.SelectedColor = Color.FromArgb(0, 0, 0, 0);
            this.foreColorDropDown.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // backColorDropDown
            //
            this.backColorDropDown.DrawMode = DrawMode.OwnerDrawFixed;
            this.backColorDropDown.DropDownHeight = 1;
            this.backColorDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
            this.backColorDropDown.FormattingEnabled = true;
            resources.ApplyResources(this.backColorDropDown, "backColorDropDown");
            this.backColorDropDown.Name = "backColorDropDown";
            this.backColorDropDown.SelectedColor = Color.FromArgb(0, 0, 0, 0);
            this.backColorDropDown.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            //
            // MessageEditorDialog
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.percentEditGroupBox);
            this.Controls.Add(this.pointEditGroupBox);
            this.Controls.Add(this.scaleEditGroupBox);
            this.Controls.Add(this.seriesEditGroupBox);
            this.Controls.Add(this.foreColorDropDown);
            this.Controls.Add(this.backColorDropDown);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.foreColorCaptionLabel);
            this.Controls.Add(this.backColorCaptionLabel);
            this.Controls.Add(this.fontButton);
            this.Controls.Add(this.fontTextBox);
            this.Controls.Add(this.fontCaptionLabel);
            this.Controls.Add(this.typeComboBox);
            this.Controls.Add(this.typeCaptionLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageEditorDialog";
            this.seriesEditGroupBox.ResumeLayout(false);
            this.seriesEditGroupBox.PerformLayout();
            this.scaleEditGroupBox.ResumeLayout(false);
            this.scaleEditGroupBox.PerformLayout();
            this.pointEditGroupBox.ResumeLayout(false);
            this.pointEditGroupBox.PerformLayout();
            this.percentEditGroupBox.ResumeLayout(false);
            this.percentEditGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Designer
    }
}
