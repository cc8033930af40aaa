namespace NorroRio.ProjectARC.Controls
{
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.ComponentModel;

    /// <summary>
    /// Hosts the designer ColorEditor inline by acting as its editor service, so the editor's
    /// drop-down UI lands in this panel instead of a popup.
    /// </summary>
    public class ColorEditorPanel : UserControl, IServiceProvider, IWindowsFormsEditorService
    {
        private IContainer components;

        private readonly ColorEditor _editor = new ColorEditor();

        public ColorEditorPanel()
        {
            // EditValue calls DropDownControl, which sets _colorUI; everything below depends on
            // that call having run first. _colorUI is still null here, so the value passed is
            // Color.Empty.
            _editor.EditValue(this, SelectedColor);

            if (_colorUI != null)
            {
                Type selectColorControlType = _colorUI.GetType();
                // Replaces the editor service the UI captured during EditValue with this panel, so
                // later picks reach CloseDropDown here. Mono's UI has no such field: its editor keeps
                // the service (this panel) itself.
                FieldInfo fielInfo = selectColorControlType.GetField("edSvc", BindingFlags.Instance | BindingFlags.NonPublic);
                fielInfo?.SetValue(_colorUI, this);
            }
        }

        #region UI code.
        Control _colorUI;

        /// <summary>
        /// Relies on the editor UI holding a TabControl as its first child; returns null otherwise.
        /// </summary>
        private TabControl GetTabControl()
        {
            if (_colorUI != null && _colorUI.Controls.Count > 0)
            {
                return _colorUI.Controls[0] as TabControl;
            }
            return null;
        }

        /// <summary>
        /// The first control on the first tab page is taken as the palette.
        /// </summary>
        private Control GetPalette()
        {
            TabControl tabControl = GetTabControl();
            if (tabControl != null && tabControl.TabPages.Count > 0)
            {
                TabPage tabPage = tabControl.TabPages[0];
                if (tabPage.Controls.Count > 0)
                {
                    return tabPage.Controls[0];
                }
            }
            return null;
        }

        private Color GetEditorColor()
        {
            if (_colorUI != null)
            {
                Type selectColorControlType = _colorUI.GetType();
                PropertyInfo property = selectColorControlType.GetProperty("Value");
                // Empty when no UI was hosted or the UI returns no Color. Mono's UI has no Value;
                // its editor keeps the picked colour in a field.
                Color? color = (property != null ? property.GetValue(_colorUI, null)
                    : typeof(ColorEditor).GetField("selected_color", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(_editor)) as Color?;

                return color.HasValue ? color.Value : Color.Empty;
            }
            return Color.Empty;
        }

        private void SetEditorColor(Color color)
        {
            // Does nothing when no palette is found, or under Mono, whose palette has no
            // SelectedColor, so the setter has no effect then.
            Control palette = GetPalette();
            if (palette != null)
            {
                Type type = palette.GetType();
                PropertyInfo property = type.GetProperty("SelectedColor");
                property?.SetValue(palette, color, null);
            }
        }

        public void SetCustomColors(Color[] customColors)
        {
            Control palette = GetPalette();
            if (palette != null)
            {
                Type type = palette.GetType();
                FieldInfo field = type.GetField("customColors", BindingFlags.Instance | BindingFlags.NonPublic);
                // Writes the array straight into the palette's private field; the palette reads it
                // as it is. Mono's palette has no custom colours, so nothing is written there.
                field?.SetValue(palette, customColors);
            }
        }

        public Color[] GetCustomColors()
        {
            Control palette = GetPalette();
            if (palette != null)
            {
                Type type = palette.GetType();
                FieldInfo field = type.GetField("customColors", BindingFlags.Instance | BindingFlags.NonPublic);
                // Gives an empty array when no palette or no colors exist, never null.
                return (field?.GetValue(palette) as Color[] ?? new Color[0]);
            }
            return new Color[] { };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        /// <summary>
        /// Keeps the panel at the hosted UI's size, so requested width and height are ignored once
        /// a UI is present.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            int uiWidth = _colorUI != null ? _colorUI.Width : width;
            int uiHeight = _colorUI != null ? _colorUI.Height : height;
            base.SetBoundsCore(x, y, uiWidth, uiHeight, specified);
        }

        public Color SelectedColor
        {
            get
            {
                return GetEditorColor();
            }
            set
            {
                SetEditorColor(value);
            }
        }

        #endregion

        #region Own events.

        public event EventHandler SelectedColorChanged;

        /// <summary>
        /// Raises the <see cref="SelectedColorChanged"/> event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected virtual void OnSelectedColorChanged(EventArgs e)
        {
            if (this.SelectedColorChanged != null)
            {
                this.SelectedColorChanged(this, e);
            }
        }

        #endregion

        #region Surrogate class for IServiceProvider and IWindowsFormsEditorService.

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }
            return null;
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            // The editor closes its drop-down after a pick; here that call becomes the change
            // notification.
            OnSelectedColorChanged(EventArgs.Empty);
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            _colorUI = control;
            _colorUI.Location = new Point(0, 0);
            // Sizing before adding lets SetBoundsCore fit the panel to the new UI.
            this.Size = _colorUI.Size;
            this.Controls.Add(_colorUI);
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // Only the inline drop-down mode is hosted.
            throw new NotSupportedException();
        }

        #endregion
    }
}
