/*
 * Hosts a nullable date picker as an embedded C1FlexGrid cell editor. The grid pushes the cell's
 * font and value in through C1EditorInitialize, places the control over the cell with
 * C1EditorUpdateBounds, and reads the DateTime? back with C1EditorGetValue when editing ends.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace NorroRio.ProjectARC.Controls
{
    [DesignTimeVisible(false)]
    public class NullableDateTimePickCellEditor :
        NullableDateTimePicker, IC1EmbeddedEditor
    {
        public NullableDateTimePickCellEditor()
        {
            InitializeComponent();
        }

        #region IC1EmbeddedEditor の実装

        /// <summary>
        /// Ignores the mask and formats the given value.
        /// </summary>
        public string C1EditorFormat(object value, string mask) { return Convert.ToString(value); }

        public UITypeEditorEditStyle C1EditorGetStyle() { return UITypeEditorEditStyle.DropDown; }

        public object C1EditorGetValue() { return this.Value; }

        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            // The cast needs a Font stored under the "Font" key; any other object there throws
            // InvalidCastException.
            this.Font = (Font)editorAttributes["Font"];
            // Unboxing accepts null or a boxed DateTime; a cell value of any other type throws
            // InvalidCastException.
            this.Value = (DateTime?)value;
        }

        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            // KeyData carries modifier bits, so only a bare Return or Tab matches; Shift+Tab or
            // Ctrl+Return do not end the edit here.
            var keys = new[] { Keys.Return, Keys.Return, Keys.Tab };
            return keys.Contains(e.KeyData);
        }

        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // Moves the editor up one pixel and makes it one pixel shorter than the cell
            // rectangle.
            this.Bounds = new Rectangle(rc.Left, rc.Top - 1, rc.Width, rc.Height - 1);
        }

        /// <summary>
        /// Every value is accepted, including null.
        /// </summary>
        public bool C1EditorValueIsValid() { return true; }

        #endregion IC1EmbeddedEditor の実装

        #region コンポーネント デザイナで生成されたコード

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() { this.components = new System.ComponentModel.Container(); }

        #endregion コンポーネント デザイナで生成されたコード
    }
}
