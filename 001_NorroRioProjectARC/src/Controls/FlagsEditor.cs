/*
 * Acts as a drop-down check list that the grid embeds as a cell editor for a flags value of type
 * T, with one check box per nonzero member. C1EditorInitialize keeps the cell value as a starting
 * value and as a working value, then fills the list through Initialize. Each later check or
 * uncheck sets or clears that item's bits in the working value through FlagsEditor_ItemCheck, and
 * C1EditorGetValue returns the result as T. Escape puts the starting value back, while Enter and
 * Tab keep the edit.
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
    [DesignTimeVisible(false)]
    public class FlagsEditor<T> : CheckedListBox, IC1EmbeddedEditor
        where T : IConvertible, IComparable, IFormattable
    {
        #region Constructors

        /// <summary>T の型を文字列へ変換する処理</summary>
        private Func<T, string> _converter;
        /// <summary>編集開始時の値を保持します</summary>
        private object _initialized;
        /// <summary>値を保持する共有変数. 値判定のため.</summary>
        private object _value;
        /// <summary>初期化中か</summary>
        private bool _isInitialize;
        /// <summary>対象を保持する共有変数</summary>
        private IEnumerable<T> _targets;

        /// <summary>
        /// 表示最大高さを取得または設定変更します
        /// </summary>
        public int MaxHeight { get; set; }

        /// <summary>
        /// T の型を文字列へ変換する処理を指定して, FlagsEditor のインスタンスを生成します
        /// </summary>
        /// <param name="converter">T の型を文字列へ変換する処理を指定して, FlagsEditor のインスタンス</param>
        public FlagsEditor(Func<T, string> converter)
            : this(300, 0, converter)
        {
        }

        /// <summary>
        /// 対象と変換処理を指定して, FlagsEditor のインスタンスを生成します
        /// </summary>
        /// <param name="targets">対象のコレクション</param>
        /// <param name="converter">T の型を文字列へ変換する処理</param>
        public FlagsEditor(IEnumerable<T> targets, Func<T, string> converter)
            : this(targets, 300, 0, converter)
        {
        }

        /// <summary>
        /// 幅, 最大高さ, 変換処理を指定して, FlagsEditor のインスタンスを生成します
        /// </summary>
        /// <param name="width">表示幅</param>
        /// <param name="maxHeight">最大表示高さ</param>
        /// <param name="converter">T の型を文字列へ変換する処理 指定して, FlagsEditor のインスタンス</param>
        public FlagsEditor(int width, int maxHeight, Func<T, string> converter)
            : this(targets: null, width: width, maxHeight: maxHeight, converter: converter)
        {
        }

        /// <summary>
        /// 対象, 幅, 最大高さ, 変換処理を指定して, FlagsEditor のインスタンスを生成します
        /// </summary>
        /// <param name="targets">対象のコレクション</param>
        /// <param name="width">表示幅</param>
        /// <param name="maxHeight">最大表示高さ</param>
        /// <param name="converter">T の型を文字列へ変換する処理</param>
        public FlagsEditor(IEnumerable<T> targets, int width, int maxHeight, Func<T, string> converter)
        {
            this._converter = converter;
            // Without a targets list every declared value of T is offered, which needs T to be an
            // enum, as Enum.GetValues throws for any other type.
            if (targets == null)
            {
                var list = new List<T>();
                foreach (T item in Enum.GetValues(typeof(T)))
                    list.Add(item);
                this._targets = list;
            }
            else
            {
                this._targets = targets;
            }
            Visible = false;
            this.CheckOnClick = true;
            // A MaxHeight of 0 turns off the height cap in C1EditorUpdateBounds; the constructors
            // that take no height pass 0.
            this.MaxHeight = maxHeight;			
            this.ThreeDCheckBoxes = false;
            this.ItemCheck += new ItemCheckEventHandler(FlagsEditor_ItemCheck);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// While _isInitialize is set, the first event that changes a state is forced to the state
        /// the stored value gives, so building the list cannot edit the value. After that, each
        /// change ORs the item's bits into _value or masks them out. Example: _value 0b0101 and
        /// checking an item with key 0b0010 gives 0b0111.
        /// </summary>
        private void FlagsEditor_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string target = Convert.ToString(this.Items[e.Index]);                  // 選択された項目の表示文字列を保持
            // The clicked item's text and the converter go to GetEnumItem to get its key. The int
            // casts below unbox _value and targetKey, which succeeds only for a boxed int or an
            // enum whose underlying type is int; anything else throws InvalidCastException.
            object targetKey = target.GetEnumItem<T, string>(this._converter);     // targetKey を生成し保持
            // 初期化中の場合
            if (this._isInitialize && e.NewValue != e.CurrentValue)
            {
                // An item is checked only when all of its key bits are set. Example: value 0b0110
                // and key 0b0011 give 0b0010, which differs from the key, so the box is unchecked.
                e.NewValue = ((int)this._value & (int)targetKey) == (int)targetKey ? CheckState.Checked : CheckState.Unchecked;
                this._isInitialize = false; // 初期化完了
            }
            else
            {
                this._isInitialize = false; // 初期化完了
                if (e.NewValue != e.CurrentValue)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        this._value = (int)this._value | (int)targetKey;
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        // Clears every bit of the key, also those another item has cleared already.
                        // Example: mask 0b0110, key 0b0011 gives 0b0100.
                        this._value = (int)this._value & ~(int)targetKey;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from _targets in their order, checking each box whose bits are all set
        /// in value. Zero members are skipped because value &amp; 0 always equals 0 and would show
        /// them as checked.
        /// </summary>
        private void Initialize(object value)
        {
            this.Items.Clear();

            this._isInitialize = true;  // 初期化中

            // 列挙型の要素を表示する.
            foreach (T item in this._targets)
            {
                object target = item;               // 選択された項目の Key を保持
                if ((int)target == 0)               // NonExistent (0 の場合は除外）
                    continue;
                System.Windows.Forms.CheckState result = ((int)value & (int)target) == (int)target ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
                this.Items.Add(this._converter.Invoke(item), result);   // リストへ追加
            }
            this._isInitialize = false;             // 初期化完了
        }
        #endregion

        #region IC1EmbeddedEditor メンバ
        /// <summary>
        /// Builds the cell text by joining, with ", ", the converter text of every nonzero member
        /// whose bits are all set in value, in _targets order. Example: value 0b0101 with members
        /// 0b0001 shown as A and 0b0100 shown as C gives "A, C". When no member matches, the result
        /// is "Non".
        /// </summary>
        public string C1EditorFormat(object value, string mask)
        {
            // "Exec, FEC" のように区切って表示する
            string result = string.Empty;
            foreach (T item in this._targets)
            {
                object target = item;                   // 選択された項目の Key を保持
                if ((int)target == 0)                   // NonExistent (0 の場合は除外）
                    continue;
                if (((int)value & (int)target) == (int)target)
                {
                    if (string.IsNullOrEmpty(result) == false)  // 区切り判定
                        result += ", ";
                    result += this._converter.Invoke(item);
                }
            }
            return string.IsNullOrEmpty(result) ? "Non" : result;
        }

        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public object C1EditorGetValue()
        {
            return (T)this._value;
        }

        /// <summary>
        /// Takes the font from the "Font" entry of editorAttributes, then stores value twice:
        /// _initialized for Escape and _value as the copy that ItemCheck edits.
        /// </summary>
        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            this.Font = (Font)editorAttributes["Font"];
            this._initialized = value;
            this._value = value;
            this._isInitialize = true;                  // 初期化中
            Initialize(value);
        }

        /// <summary>
        /// KeyData includes modifier keys, so only a plain Enter or Tab ends editing with the edit
        /// kept, and Shift+Tab or Ctrl+Enter return false. A plain Escape ends editing after
        /// restoring the starting value.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            // C1Editor の完了
            List<System.Windows.Forms.Keys> keyEnterFinishes = new System.Collections.Generic.List<System.Windows.Forms.Keys>() { System.Windows.Forms.Keys.Enter, System.Windows.Forms.Keys.Enter, System.Windows.Forms.Keys.Tab };
            if (keyEnterFinishes.Contains(e.KeyData))   // 完了キー
                return true;
            if (e.KeyData == Keys.Escape)               // C1Editor のキャンセル
            {
                this._value = this._initialized;
                return true;
            }
            return false;                               // C1Editor はまだ続く
        }

        /// <summary>
        /// リストを表示する際の位置を調整する
        /// </summary>
        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // 幅はセルに合わせる. 高さは要素数によって可変.
            Rectangle newRect = new Rectangle(rc.Left - 1, rc.Top, rc.Width + 3, rc.Height);
            // 下のダイアログサイズを合わせる.
            newRect.Height = this.Items.Count * (rc.Height - this.Margin.Top);        // 要素の合計の高さ
            // 高さが最大の高さよりも大きいときは調整する.
            if (MaxHeight != 0 && MaxHeight < newRect.Height)                         // 最大の高さ
            {
                // The height is the item count times the cell height less the top margin. Example:
                // 20 items, rc.Height 20 and Margin.Top 3 give 20 * 17 = 340, which a MaxHeight of
                // 300 cuts to 300.
                newRect.Height = this.MaxHeight;
            }
            // 自身のコントロールが親 rect に含まれていなければ上部に位置をずらす.
            if (!Parent.ClientRectangle.Contains(newRect))
            {
                // When the list would not fit in the parent's client area it opens above the cell,
                // with its bottom edge 4 pixels below the cell's bottom. Example: rc.Top 400,
                // rc.Height 20 and height 300 give a top of 400 - 300 + 20 + 4 = 124.
                newRect = new Rectangle(newRect.Left, newRect.Top - newRect.Height + rc.Height + 4, newRect.Width, newRect.Height);
            }
            this.Bounds = newRect;
        }

        /// <summary>
        /// 値は常に有効として True を返す.
        /// </summary>
        /// <returns>常に true</returns>
        public bool C1EditorValueIsValid()
        {
            return true;
        }
        #endregion
    }
}
