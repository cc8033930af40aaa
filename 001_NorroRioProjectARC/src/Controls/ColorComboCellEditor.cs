/*
 * A drop-down cell editor for a C1FlexGrid column whose values are the members of the enum type T.
 * At construction, each member that passes the filter is paired with its display name and handed
 * to SetDataSource. The owner-drawn list then paints each entry as a colour swatch followed by
 * that name. The grid drives the editor through the IC1EmbeddedEditor methods: C1EditorInitialize
 * loads the cell value into the selection, C1EditorUpdateBounds places the control over the cell,
 * and C1EditorGetValue and C1EditorFormat read the choice back. Both converters are kept for the
 * editor's lifetime because drawing calls them again for every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NorroRio.ProjectARC.Extentions;

namespace NorroRio.ProjectARC.Controls
{
    /// <summary>
    /// グリッド色 表示用コンボボックスのブラシコンテナを表します。
    /// </summary>
    [DesignTimeVisible(false)]
    public class ColorComboCellEditor<T> : ComboBox, IC1EmbeddedEditor
    {
        /// <summary>
        /// Designer container; Dispose releases it only when it is non-null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Maps an enum member to the text shown both in the list and in the closed box; it is
        /// called once per member when items are built and again each time an item is drawn.
        /// </summary>
        private Func<T, string> _nameConverter;
        /// <summary>
        /// Maps an enum member to its swatch colour; it is read only while drawing, so a change in
        /// what it returns shows on the next repaint.
        /// </summary>
        private Func<T, Color> _colorConverter;

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合は true を指定し、破棄されない場合は
        /// false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // グリッド色ブラシコンテナ
            // 
            this.DrawItem += new DrawItemEventHandler(this.ColorComboCellEditor_DrawItem);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public ColorComboCellEditor(Func<T, string> nameConverter, Func<T, Color> colorConverter)
            : this(nameConverter, colorConverter, r => true) { }

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public ColorComboCellEditor(Func<T, string> nameConverter, Func<T, Color> colorConverter, Func<T, bool> where)
        {
            this._nameConverter = nameConverter;
            this._colorConverter = colorConverter;

            // Fixed-height owner drawing makes DrawItem fire for every row, including the closed
            // box, and DropDownList blocks free text so the selection is always one of the built
            // items.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(this.ColorComboCellEditor_DrawItem);
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Visible = false;

            this.SetColorItems(where);
        }

        /// <summary>
        /// T must be an enum type, otherwise Enum.GetValues throws ArgumentException. Members come
        /// in the order Enum.GetValues returns them, and each becomes a Tuple&lt;T, string&gt; that
        /// DrawItem casts back. A filter that rejects every member leaves an empty list.
        /// </summary>
        private void SetColorItems(Func<T, bool> where)
        {
            var list = new List<Tuple<T, string>>();
            foreach (var value in Enum.GetValues(typeof(T)))
            {
                if (where((T)value))
                {
                    list.Add(Tuple.Create((T)value, _nameConverter((T)value)));
                }
            }
            this.SetDataSource(list);
        }

        private void ColorComboCellEditor_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index comes for the closed box with nothing selected; then only the focus
            // rectangle below may be drawn.
            if (0 <= e.Index)
            {
                var value = ((Tuple<T, string>)this.Items[e.Index]).Item1;

                Brush foreBrush = null;
                Brush backBrush = null;
                // Created before the try so that finally always disposes it.
                Brush colorBrush = new SolidBrush(_colorConverter(value));
                try 
                {
                    // Only rows in the open list are highlighted; the closed box (ComboBoxEdit)
                    // keeps the white look even when its item is selected.
                    if (e.State.HasFlag(DrawItemState.Selected) &&
                        !e.State.HasFlag(DrawItemState.ComboBoxEdit))
                    {
                        foreBrush = new SolidBrush(Color.White);
                        // SystemBrushes and Brushes hand out shared brushes, so only foreBrush and
                        // colorBrush are disposed in finally.
                        backBrush = SystemBrushes.Highlight;
                    }
                    else
                    {
                        foreBrush = new SolidBrush(this.ForeColor);
                        backBrush = Brushes.White;
                    }

                    e.Graphics.FillRectangle(backBrush, e.Bounds);
                    // The swatch is a fixed 50 pixels wide, inset 1 pixel from the row edges, and
                    // the name starts 1 pixel to its right; for bounds (0, 0, 200, 16) the swatch
                    // fills (1, 1, 50, 14) and the text is drawn from (52, 2).
                    var rectangle = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, 50, e.Bounds.Height - 2);
                    e.Graphics.FillRectangle(colorBrush, rectangle);
                    var bounds = new PointF(rectangle.Right + 1, rectangle.Top + 1);
                    e.Graphics.DrawString(_nameConverter(value), Font, foreBrush, bounds);
                }
                catch (Exception) { }
                finally
                {
                    if (foreBrush != null) { foreBrush.Dispose(); }
                    if (colorBrush != null) { colorBrush.Dispose(); }
                }
            }
            // Drawn outside the index check so a focused closed box with no item still shows the
            // focus cue.
            if (e.State.HasFlag(DrawItemState.Focus))
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
            }
        }

        #region IC1EmbeddedEditor メンバ

        /// <summary>
        /// クエリの表示テキストを返します。
        /// </summary>
        /// <param name="value">文字列に変換する値です。</param>
        /// <param name="mask">クエリの書式マスクです。</param>
        /// <returns>選択された項目の表示文字です。</returns>
        public string C1EditorFormat(object value, string mask)
        {
            // Ignores value and mask and reports the text of the current selection, so the cell
            // shows the name from the name converter.
            return this.Text;
        }

        /// <summary>
        /// エディタのスタイルを返します。
        /// </summary>
        /// <returns>ドロップダウンを返します。</returns>
        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// クエリの現在値です。
        /// </summary>
        /// <returns>選択された値です。</returns>
        public object C1EditorGetValue()
        {
            // The grid stores this result in the cell and later passes it back to
            // C1EditorInitialize, so the selection only round-trips if SelectedValue matches what
            // that method assigns.
            return this.SelectedValue;
        }

        /// <summary>
        /// クエリを初期化します。
        /// </summary>
        /// <param name="value">クエリの値です。</param>
        /// <param name="editorAttributes">エディタ属性ディクショナリです。このクエリは次のエディタ属性をサポートしています。 
        /// "Font" - フォント、 "ForeColor" - 前景色、 "BackColor" - 背景色。</param>
        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            // The "Font" entry is cast directly, so a value of another type throws
            // InvalidCastException.
            this.Font = (Font)editorAttributes["Font"];

            this.SuspendLayout();
            this.Show();
            this.Hide();
            this.ResumeLayout();

            // A null cell value clears the selection by both item and index; any other value is
            // matched through SelectedValue, so it must equal the value of one of the bound items.
            if (object.ReferenceEquals(value, null))
            {
                this.SelectedItem = null;
                this.SelectedIndex = -1;
            }
            else
            {
                this.SelectedValue = value;
            }
        }

        /// <summary>
        /// クエリがクエリを閉じる OnKeyDown メソッドが処理した KeyEvent に応答するかどうかを示す値を返します。
        /// </summary>
        /// <param name="e">KeyEvent。</param>
        /// <returns>
        /// クエリが、処理した KeyEvent に応答する場合は True、それ以外の場合は False。
        /// </returns>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            // Return と Tab 、そのほか値を セルに反映させてフォーカスを移動させたいキーを指定します。
            Keys[] keys = { Keys.Return, Keys.Return, Keys.Tab };
            // KeyData includes modifier keys, so only the bare keys match: Shift+Tab or
            // Ctrl+Return do not finish the edit.
            return keys.Contains(e.KeyData);
        }

        /// <summary>
        /// クエリの境界を調整します。
        /// </summary>
        /// <param name="rc">セルの境界座標です。</param>
        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // Moves the editor up 1 pixel and shortens it by 1; a cell at (10, 20, 80, 22) gives
            // bounds (10, 19, 80, 21).
            this.Bounds = new Rectangle(rc.Left, rc.Top - 1, rc.Width, rc.Height - 1);
        }

        /// <summary>
        /// クエリの現在値が有効かどうかを返します。
        /// </summary>
        /// <returns>クエリの状態が有効な値であれば True。それ以外は False。</returns>
        public bool C1EditorValueIsValid()
        {
            // No check is made: every selection, including none, is accepted.
            return true;
        }

        #endregion
    }
}
