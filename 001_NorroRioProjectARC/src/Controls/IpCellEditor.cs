/*
 * Lets a C1FlexGrid cell be edited with an IpTextBox. The grid fills the box through
 * C1EditorInitialize, reads Text back through C1EditorGetValue and ends the edit on Enter or Tab,
 * and every value is accepted as valid.
 */
using System;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using NorroRio.Controls;
using C1.Win.C1FlexGrid;
using NorroRio.ProjectARC.License;

namespace NorroRio.ProjectARC.Controls
{
    [DesignTimeVisible(false)]
    public class IpCellEditor : IpTextBox, IC1EmbeddedEditor
    {
        public IpCellEditor() { }

        public string C1EditorFormat(object value, string mask)
        {
            // Ignores mask and shows the passed value as text. A null value becomes an empty string.
            return (value != null) ? value.ToString() : string.Empty;
        }
        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.None;
        }
        public object C1EditorGetValue()
        {
            return Text;
        }
        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            // The font is taken from the editor attribute dictionary under the key Font, so the
            // edit box uses the font the grid supplies.
            Font = (Font)editorAttributes["Font"];
            Text = (value != null) ? value.ToString() : string.Empty;
        }
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            var commitKeys = new Keys[]
            {
                Keys.Enter, Keys.Return,
                Keys.Tab
            };

            // KeyData includes modifiers, so Shift+Tab or Ctrl+Enter does not end the edit here.
            // Enter and Return are the same key value.
            return (commitKeys.Contains(e.KeyData));
        }
        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // The editor sits one pixel above the cell and is one pixel shorter than it.
            Bounds = new Rectangle(rc.Left, rc.Top -1, rc.Width, rc.Height -1);
        }
        public bool C1EditorValueIsValid()
        {
            return true;
        }
    }
}
