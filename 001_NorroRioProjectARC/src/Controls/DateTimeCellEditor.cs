/*
 * Lets a C1FlexGrid cell be edited with a date picker. The grid loads the cell value and grid font
 * through C1EditorInitialize and sizes the control through C1EditorUpdateBounds. It reads the
 * picked DateTime back from C1EditorGetValue and shows stored values as short dates through
 * C1EditorFormat.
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
	/// <summary>日時エディタ</summary>
	[DesignTimeVisible(false)]     // (Combo|DateTime)Editorはユーザが使用できない
	public class DateTimeCellEditor : DateTimePicker, IC1EmbeddedEditor
	{
		#region .cctor
		public DateTimeCellEditor()
			: base()
		{
		}
		#endregion
		#region Methods

		public string C1EditorFormat(object value, string mask) { return (value != null) ? ((DateTime)value).ToShortDateString() : string.Empty; }
		public UITypeEditorEditStyle C1EditorGetStyle() { return UITypeEditorEditStyle.DropDown; }
		public object C1EditorGetValue() { return this.Value; }
		/// <summary>
		/// A null cell value opens the picker on today's date. Any other value must be a DateTime,
		/// or the cast throws.
		/// </summary>
		public void C1EditorInitialize(object value, IDictionary editorAttributes)
		{
			this.Font = (Font)editorAttributes["Font"];		//グリッドのフォント
			if (value == null)
				this.Value = DateTime.Today;
			else
				this.Value = (DateTime)value;
		}
		public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
		{
			// KeyData carries modifier keys, so only an unmodified Return or Tab ends editing;
			// Shift+Tab, for example, does not match.
			Keys[] keys = new[] { Keys.Return, Keys.Return, Keys.Tab };
			return keys.Contains(e.KeyData);		// RETURNかTABが押されたら編集終了
		}
		/// <summary>
		/// For a cell rectangle of (10, 20, 100, 18), the editor gets (10, 19, 100, 17): it is
		/// raised one pixel and made one pixel shorter.
		/// </summary>
		public void C1EditorUpdateBounds(Rectangle rc) { this.Bounds = new Rectangle(rc.Left, rc.Top - 1, rc.Width, rc.Height - 1); }

		public bool C1EditorValueIsValid() { return true; }

		#endregion
	}
}
