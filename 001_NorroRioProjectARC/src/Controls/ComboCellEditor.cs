/*
 * A drop-down-list combo box that a C1FlexGrid hosts as a cell editor through IC1EmbeddedEditor.
 * The grid first calls C1EditorInitialize with the cell value, which selects the matching item. It
 * then reads the selected value back through C1EditorGetValue and the shown text through
 * C1EditorFormat. CreateDataMap turns a tuple data source into a key-to-text dictionary.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls
{
    [DesignTimeVisible(false)]
    public class ComboCellEditor : ComboBox, IC1EmbeddedEditor
    {
        public ComboCellEditor()
        {
            this.Visible = false;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Returns null unless DataSource is a sequence of Tuple&lt;T, string&gt;. For example, (1,
        /// "A") and (2, "B") give {1: "A", 2: "B"}, and a repeated Item1 makes ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public IDictionary CreateDataMap<T>()
        {
            var ds = this.DataSource as IEnumerable<Tuple<T, string>>;

            if (ds == null)
            {
                return null;
            }

            return ds.ToDictionary(item => item.Item1, item => item.Item2);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            if (this.Parent != null)
            {
                this.Parent.Focus();
            }
        }

        #region IC1EmbeddedEditor Members

        public string C1EditorFormat(object value, string mask)
        {
            return this.Text;
        }

        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public object C1EditorGetValue()
        {
            return this.SelectedValue;
        }

        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            this.Font = (Font)editorAttributes["Font"];

            this.SuspendLayout();
            this.Show();
            this.Hide();
            this.ResumeLayout();

            // A null value leaves nothing selected, with index -1.
            if (value == null)
            {
                this.SelectedItem = null;
                this.SelectedIndex = -1;
            }
            else
            {
                this.SelectedValue = value;
            }
        }

        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            // Only plain Enter or Tab ends editing. A modifier such as Shift+Tab changes KeyData,
            // so that key does not match.
            var keys = new[]
            {
      			Keys.Return, Keys.Return, Keys.Tab
      		};
            return keys.Contains(e.KeyData);
        }


        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // The editor sits one pixel higher and one pixel shorter than the cell. A cell at (10,
            // 20, 100, 22) gives bounds (10, 19, 100, 21).
            this.Bounds = new Rectangle(rc.Left, rc.Top - 1, rc.Width, rc.Height - 1);
        }

        /// <summary>
        /// Every value is accepted.
        /// </summary>
        public bool C1EditorValueIsValid()
        {
            return true;
        }

        #endregion
    }
}
