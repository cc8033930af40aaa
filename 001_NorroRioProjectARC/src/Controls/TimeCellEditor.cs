/*
 * Lets a C1FlexGrid cell holding an elapsed time be edited as text in a TimeTextBox. The cell
 * value enters as its string form, and the edited Text goes back to the grid unchanged. The key
 * rule for ending an edit and the bounds adjustment match the date editor.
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
	/// <summary>経過時間用テキストエディタ</summary>
	[DesignTimeVisible(false)]     // (Combo|DateTime)Editorはユーザが使用できない
	public class TimeCellEditor : TimeTextBox, IC1EmbeddedEditor
	{
		#region .cctor
		public TimeCellEditor()
		{

		}
		#endregion
		#region Methods

		public string C1EditorFormat(object value, string mask) { return Convert.ToString(value); }
		public UITypeEditorEditStyle C1EditorGetStyle() { return UITypeEditorEditStyle.None; }
		/// <summary>
		/// Returns the raw Text string, not a parsed time, so the cell receives whatever text the
		/// box holds.
		/// </summary>
		public object C1EditorGetValue() { return this.Text; }
		public void C1EditorInitialize(object value, IDictionary editorAttributes)
		{
			this.Font = (Font)editorAttributes["Font"];		// font used by the grid
			// An empty cell starts from the text "0:0:0".
			this.Text = (value != null) ? value.ToString() : "0:0:0";
		}
		public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
		{
			// Only an unmodified Return or Tab ends editing, because KeyData includes modifier
			// keys.
			Keys[] keys = new[] { Keys.Return, Keys.Return, Keys.Tab };
			return keys.Contains(e.KeyData);		// RETURNかTABが押されたら編集終了
		}
		public void C1EditorUpdateBounds(Rectangle rc) { this.Bounds = new Rectangle(rc.Left, rc.Top - 1, rc.Width, rc.Height - 1); }

		public bool C1EditorValueIsValid() { return true; }

		#endregion
	}
}
