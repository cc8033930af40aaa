/*
 * Turns a ComboBox into a color picker whose drop-down is a separate borderless ColorEditDialog
 * form shown below the box. Opening the list positions and shows the dialog. The dialog's
 * SelectedColorChanged copies its color into SelectedColor and hides the dialog, while Deactivate
 * and Escape hide it without changing anything. The box itself paints only a swatch and the
 * color's converter text. Mouse hover, move and leave close the native one-pixel list so that it
 * never stays open. Setting SelectedColor raises SelectedColorChanged and repaints the box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls {
    public class ColorEditorDropDown : ComboBox {
        private IContainer components = null;

        /// <summary>
        /// Null means no color is chosen. The setter fires SelectedColorChanged only when the value
        /// differs, so assigning the same color twice raises a single event.
        /// </summary>
        public Color? SelectedColor {
            get {
                return this._selectedColor;
            }
            set {
                if (this._selectedColor != value) {
                    this._selectedColor = value;
                    this.OnSelectedColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Designer serialization hook: the property is written only while a color is set, and
        /// ResetSelectedColor restores null.
        /// </summary>
        protected internal virtual bool ShouldSerializeSelectedColor() {
            return this.SelectedColor != null;
        }

        protected internal virtual void ResetSelectedColor() {
            this.SelectedColor = null;
        }

        public event EventHandler SelectedColorChanged;

        /// <summary>
        /// Invalidate runs after the handlers so that OnDrawItem repaints the swatch with the new
        /// color.
        /// </summary>
        protected virtual void OnSelectedColorChanged(EventArgs e) {
            if (this.SelectedColorChanged != null) {
                this.SelectedColorChanged(this, e);
            }
            this.Invalidate();
        }

        ColorEditDialog _dialog = new ColorEditDialog();
        Color? _selectedColor = null;

        public ColorEditorDropDown() {
            this.InitializeComponent();
            // Adding the dialog to components ties its lifetime to this control, because
            // Dispose(bool) disposes the container.
            this.components.Add(this._dialog);

            // The one-pixel drop-down height keeps the native list practically invisible.
            // DropDownList together with OwnerDrawFixed lets OnDrawItem paint the color instead of
            // item text.
            this.DropDownHeight = 1;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;

            // KeyPreview lets the dialog's KeyDown see Escape before its child controls do. The
            // Manual start position makes the dialog honor the Top and Left values set in
            // OnDropDown.
            this._dialog.KeyPreview = true;
            this._dialog.FormBorderStyle = FormBorderStyle.None;
            this._dialog.StartPosition = FormStartPosition.Manual;
            this._dialog.Deactivate += new EventHandler(ColorEditDialog_Deactivate);
            this._dialog.SelectedColorChanged += new EventHandler(ColorEditDialog_SelectedColorChanged);
            this._dialog.KeyDown += new KeyEventHandler(ColorEditDialog_KeyDown);
        }

        protected override void OnDropDown(EventArgs e) {
            base.OnDropDown(e);

            // Location is relative to Parent, so it is converted to screen coordinates through the
            // parent.
            var dialogLocation = this.Parent.PointToScreen(this.Location);

            this._dialog.Top = dialogLocation.Y + this.Height;
            // Right-aligns the dialog with the box. For example, a box at screen X 100 with width
            // 150 and a dialog of width 200 gives Left = 100 + 150 - 200 = 50.
            this._dialog.Left = dialogLocation.X + this.Width - this._dialog.Width;

            // Shown modeless with this control as owner, so Deactivate fires once focus leaves the
            // dialog.
            this._dialog.Show(this);
        }

        protected override void OnDrawItem(DrawItemEventArgs e) {
            base.OnDrawItem(e);

            // Only the base drawing happens when no color is set. Otherwise a 25-pixel-wide swatch
            // with a black border is inset 2 pixels left and 1 pixel top, and the Color
            // converter's string follows 5 pixels to its right.
            if (this.SelectedColor != null) {
                var rectangle = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 1,
                    25, e.Bounds.Height - 3);
                using (var brush = new SolidBrush(this.SelectedColor.Value)) {
                    e.Graphics.FillRectangle(brush, rectangle);
                }
                e.Graphics.DrawRectangle(Pens.Black, rectangle);

                var converter = TypeDescriptor.GetConverter(typeof(Color));
                var colorString = converter.ConvertToString(this.SelectedColor.Value);
                var textPoint = new Point(rectangle.Right + 5, rectangle.Top);
                TextRenderer.DrawText(e.Graphics, colorString, this.Font,
                    textPoint, Color.Black);
            }
        }

        /// <summary>
        /// This handler and the two below close the native list, which is one pixel tall and only
        /// serves to trigger OnDropDown.
        /// </summary>
        protected override void OnMouseHover(EventArgs e) {
            base.OnMouseHover(e);
            this.DroppedDown = false;
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            this.DroppedDown = false;
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            this.DroppedDown = false;
        }


        /// <summary>
        /// Clicking away from the dialog hides it and returns focus to the box, leaving
        /// SelectedColor unchanged.
        /// </summary>
        private void ColorEditDialog_Deactivate(object sender, EventArgs e) {
            var dialog = (ColorEditDialog)sender;

            dialog.Hide();
            this.Focus();
        }

        /// <summary>
        /// Commits the dialog's pick. Because of the setter's change check, picking the current
        /// color again raises no event.
        /// </summary>
        private void ColorEditDialog_SelectedColorChanged(object sender, EventArgs e) {
            var dialog = (ColorEditDialog)sender;

            this.SelectedColor = dialog.SelectedColor;
            dialog.Hide();
        }

        private void ColorEditDialog_KeyDown(object sender, KeyEventArgs e) {
            var dialog = (ColorEditDialog)sender;

            // Only a bare Escape matches, since KeyData includes modifiers; Shift+Escape, for
            // example, is ignored.
            if (e.KeyData == Keys.Escape) {
                dialog.Hide();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
        }
    }
}
