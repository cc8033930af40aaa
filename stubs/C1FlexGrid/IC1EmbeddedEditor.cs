// Stand-in for the ComponentOne C1FlexGrid grid control, which is not to be had:
// the contract of a control that edits a grid cell.
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public interface IC1EmbeddedEditor
    {
        // editorAttributes holds the cell's "Font".
        void C1EditorInitialize(object value, IDictionary editorAttributes);
        object C1EditorGetValue();
        bool C1EditorValueIsValid();
        void C1EditorUpdateBounds(Rectangle rc);
        bool C1EditorKeyDownFinishEdit(KeyEventArgs e);
        string C1EditorFormat(object value, string mask);
        UITypeEditorEditStyle C1EditorGetStyle();
    }
}
