/*
 * A combo box that lists serial port names and can draw a status icon beside each. Depending on
 * VisibleUsablePort, Initialize fills the list either with 256 numbered names (1 to 256) built
 * from a resource format, or only with the names SerialPort.GetPortNames reports. Changing
 * VisibleUsablePort refills the list at once. When VisibleIcon is on at fill time the box is
 * owner-drawn, and each row checks again whether its port is currently present to choose the
 * usable or unusable icon. The control disposes both icons when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

namespace NorroRio.ProjectARC.Controls.SerialPortComboBox
{
    public class SerialPortComboBox : ComboBox
    {
        #region デザイナープロパティ

        /// <summary>
        /// Icon drawn beside ports that GetPortNames currently reports; it is not serialized by the
        /// designer, so it must be set in code or passed to a constructor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("表示")]
        public Icon UsableIcon { get; set; }

        /// <summary>
        /// When off, the usable icon is not drawn but its space is still left before the name; the
        /// constructor turns it on.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("表示")]
        [DefaultValue(true)]
        public bool VisibleUsableIcon { get; set; }

        /// <summary>
        /// Icon for ports not currently present; it is drawn only when VisibleUnUsableIcon is on,
        /// which the constructor turns off.
        /// </summary>
        [Category("表示")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Icon UnUsableIcon { get; set; }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("表示")]
        public bool VisibleUnUsableIcon { get; set; }

        /// <summary>
        /// Backing field for VisibleUsablePort: true lists only present ports, false lists all 256
        /// numbered names.
        /// </summary>
        private bool _bVisibleUsablePort;
        [Category("表示")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool VisibleUsablePort
        {
            get { return _bVisibleUsablePort; }
            set
            {
                // Refills only on a real change; a refill clears the list and so drops the current
                // selection.
                if (_bVisibleUsablePort != value)
                {
                    _bVisibleUsablePort = value;
                    Initialize();
                }
            }
        }

        /// <summary>
        /// Read by Initialize to switch owner drawing on and by DrawContents to choose between the
        /// icon layout and plain text; changing it does not refill the list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("表示")]
        [DefaultValue(true)]
        public bool VisibleIcon { get; set; }

        /// <summary>
        /// Hidden from designer serialization so the generated port list is not written into form
        /// code; Initialize rebuilds it instead.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public ObjectCollection Items
        {
            get { return base.Items; }
        }

        #endregion
        #region コンストラクタ
        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public SerialPortComboBox()
            : this(SerialPortComboBoxResource.ParallelPort, SerialPortComboBoxResource.Close, false, true)
        { }
        /// <summary>
        /// Note the inversion: visibleAllPort true means VisibleUsablePort false.
        /// </summary>
        public SerialPortComboBox(bool visibleAllPort, bool visibleIcon)
            : this(SerialPortComboBoxResource.ParallelPort, SerialPortComboBoxResource.Close, !visibleAllPort, visibleIcon)
        { }
        public SerialPortComboBox(Icon usableIcon, Icon unUsableIcon)
            : this(usableIcon, unUsableIcon, false, true)
        { }
        public SerialPortComboBox(Icon usableIcon, Icon unUsableIcon, bool visibleUsablePort)
            : this(usableIcon, unUsableIcon, visibleUsablePort, true)
        { }
        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public SerialPortComboBox(Icon usableIcon, Icon unUsableIcon, bool visibleUsablePort, bool visibleIcon)
        {
            InitializeComponent();

            this.DropDownStyle = ComboBoxStyle.DropDownList;

            this.UsableIcon = usableIcon;
            this.UnUsableIcon = unUsableIcon;
            // If this sets true, the setter fills the list once before the DrawItem handler is
            // attached; the Initialize call below fills it again either way.
            this.VisibleUsablePort = visibleUsablePort;
            this.VisibleIcon = visibleIcon;

            // With these defaults, only present ports get an icon, and absent ones get just the
            // blank icon space.
            this.VisibleUsableIcon = true;
            this.VisibleUnUsableIcon = false;

            this.DrawItem += new DrawItemEventHandler(SerialPortCombobox_DrawItem);

            Initialize();
        }
        #endregion

        public void Initialize() { this.Initialize(false); }
        /// <summary>
        /// Items are cleared first, so any previous selection is lost. With selectedUsablePort true
        /// and at least one port present, the first name from GetPortNames is selected only if it
        /// equals one of the listed entries.
        /// </summary>
        public void Initialize(bool selectedUsablePort)
        {
            this.Items.Clear();

            var list = new List<string>();
            var usablePortNames = SerialPort.GetPortNames();
            // すべてのポートを表示
            if (!this.VisibleUsablePort)
            {
                for (var i = 1; i <= 256; i++)
                {
                    list.Add(string.Format(SerialPortComboBoxResource.SerialPortComboBox_COMFormat, i));
                }
            }
            // 接続可能なポートを表示
            else
            {
                list.AddRange(usablePortNames);
            }
            // Owner drawing is only ever switched on here; if VisibleIcon is false from the start,
            // DrawMode stays Normal and DrawItem is not raised.
            if (this.VisibleIcon)
            {
                this.DrawMode = DrawMode.OwnerDrawFixed;
            }
            this.Items.AddRange(list.ToArray());
            if (0 < usablePortNames.Length)
            {
                if (selectedUsablePort)
                {
                    this.SelectedItem = usablePortNames[0];
                }
            }
        }

        private void SerialPortCombobox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index comes for the closed box with nothing selected; only the focus
            // rectangle may then be drawn.
            if (0 <= e.Index)
            {
                // 通信ポートを描画します。
                var portName = Convert.ToString(this.Items[e.Index]);

                Brush foreBrush = null;
                Brush backBrush = null;
                try
                {
                    // Selected rows are highlighted only in the open list, not in the closed box.
                    if (e.State.HasFlag(DrawItemState.Selected) &&
                        !e.State.HasFlag(DrawItemState.ComboBoxEdit))
                    {
                        foreBrush = new SolidBrush(Color.White);
                        backBrush = SystemBrushes.Highlight;
                    }
                    else
                    {
                        foreBrush = new SolidBrush(this.ForeColor);
                        backBrush = Brushes.White;
                    }
                    DrawContents(e.Graphics, e.Bounds, portName, foreBrush, backBrush);
                }
                catch (Exception ex) { throw ex; }
                finally { if (foreBrush != null) { foreBrush.Dispose(); } }
            }
            if (e.State.HasFlag(DrawItemState.Focus))
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
            }
        }

        /// <summary>
        /// Runs for every row on every repaint and queries GetPortNames each time, so a port
        /// appearing or vanishing changes its icon on the next repaint without refilling the list.
        /// </summary>
        private void DrawContents(Graphics g, Rectangle bounds, string portName, Brush foreBrush, Brush backBrush)
        {
            g.FillRectangle(backBrush, bounds);
            if (this.UsableIcon != null || this.UnUsableIcon != null)
            {
                if (this.VisibleIcon)
                {
                    var ports = new List<string>();
                    ports.AddRange(System.IO.Ports.SerialPort.GetPortNames());
                    // The icon slot is a square as tall as the row at its left edge, and the text
                    // starts after it whether or not an icon was drawn, so names stay aligned; for
                    // a 16-pixel row at (0, 0) the text begins at (16, 1).
                    var iconBounds = new Rectangle(bounds.Location, new Size(bounds.Height, bounds.Height));
                    // Exact, case-sensitive comparison of port names.
                    if (ports.Exists(r => r.Equals(portName)))
                    {
                        if (this.UsableIcon != null && this.VisibleUsableIcon)
                        {
                            g.DrawIcon(this.UsableIcon, iconBounds);
                        }
                    }
                    else
                    {
                        if (this.UnUsableIcon != null && this.VisibleUnUsableIcon)
                        {
                            g.DrawIcon(this.UnUsableIcon, iconBounds);
                        }
                    }
                    var portPoint = new PointF(iconBounds.Right, iconBounds.Top + 1);
                    g.DrawString(portName, this.Font, foreBrush, portPoint);
                    return;
                }
            }
            // Plain layout when no icon is set or VisibleIcon is off: the text is drawn at the
            // row's top-left corner.
            g.DrawString(portName, this.Font, foreBrush, bounds.Location);
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Icons are disposed whatever the value of disposing, so icons passed to a constructor
            // become owned by this control and must not be used elsewhere afterwards.
            if (this.UsableIcon != null) { this.UsableIcon.Dispose(); }
            if (this.UnUsableIcon != null) { this.UnUsableIcon.Dispose(); }
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Created by InitializeComponent and disposed only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
