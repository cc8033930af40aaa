/*
 * Edits an EndCellObject inside a C1FlexGrid cell as a number that can also be marked invalid.
 * C1EditorInitialize takes the cell's object, keeps a reference to it, and loads either the
 * invalid flag or a value passed through the customizer. C1EditorGetValue writes the editor state
 * back into that same object and returns it. A FinishKeyDetector decides which keys end editing.
 * Its recorded key is cleared on focus and after any key that does not finish, so only a finishing
 * key stays recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using C1.Win.C1FlexGrid;

namespace NorroRio.ProjectARC.Controls
{
    public class EndCellObjectEditor : NumericAndInvalidityEditorUI, IC1EmbeddedEditor
    {
        /// <summary>
        /// ユーザー指定の終了文字を格納します。
        /// </summary>
        private FinishKeyDetector _finishKeyDetector;
        /// <summary>
        /// Maps an incoming stored value to the value the editor shows. The default keeps it within
        /// Minimum and Maximum: with a range of 0 to 100, 150 becomes 100, -5 becomes 0 and 42
        /// stays 42. The default reads the range when it is called, so a later SetRange still
        /// applies.
        /// </summary>
        private Func<EndCellObjectEditor, decimal, decimal> _customizer;
        /// <summary>
        /// 基本コンストラクターです。
        /// </summary>
        public EndCellObjectEditor()
            : base()
        {
            _customizer = (editor, value) =>
                (value.CompareTo(this.Minimum) >= 0) ?
                    (value.CompareTo(this.Maximum) <= 0) ? value : this.Maximum
                    : this.Minimum;

            _finishKeyDetector = new FinishKeyDetector();
            _finishKeyDetector.AddFinishKey(Keys.Return);
            _finishKeyDetector.AddFinishKey(Keys.Return);
            _finishKeyDetector.AddFinishKey(Keys.Tab);
            _finishKeyDetector.AddFinishKey(Keys.Up);
            _finishKeyDetector.AddFinishKey(Keys.Down);
            _finishKeyDetector.AddFinishKey(Keys.Escape, false);
        }

        /// <summary>
        /// 最大値、最小値を設定します。
        /// </summary>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        public void SetRange(decimal min, decimal max)
        {
            this.Minimum = min;
            this.Maximum = max;
        }

        public void SetDecimalPlaces(int places)
        {
            this.DecimalPlaces = places;
            // The step is one unit of the last shown digit: 2 places gives 10^-2 = 0.01, and 0
            // places gives 1.
            this.Increment = 1 * (decimal)Math.Pow(10, -1 * places);
        }

        /// <summary>
        /// 範囲外のValue代入した時の動きを指定します。
        /// </summary>
        /// <param name="customizer"></param>
        public void SetInitialValueCustomizer(Func<EndCellObjectEditor, decimal, decimal> customizer)
        {
            this._customizer = customizer;
        }

        /// <summary>
        /// フォーカスを受け取ったときの処理
        /// </summary>
        /// <param name="e">フォーカスで使用してほしい引数</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Drops any key left recorded from an earlier edit, so each new session starts with no
            // target key.
            _finishKeyDetector.ClearTargetKey();
        }

        /// <summary>
        /// 解放材
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// C1フレックスグリッドから呼ばれます。<n/>
        /// 画面に表示される文字列を生成します。
        /// </summary>
        /// <param name="value">オブジェクト</param>
        /// <param name="mask">マスク</param>
        /// <returns>表示文字列</returns>
        public string C1EditorFormat(object value, string mask)
        {
            // The mask is not used; the cell text is the value's own ToString.
            return value.ToString();
        }

        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            // None means the grid shows no drop-down or dialog button for this editor.
            return UITypeEditorEditStyle.None;
        }

        public object C1EditorGetValue()
        {
            if (this.IsInvalid)
            {
                // The invalid state is stored as EndCellObject.InvalidValue rather than as a
                // number, so the numeric Value is ignored while IsInvalid is set.
                _object.Value = EndCellObject.InvalidValue;
            }
            else
            {
                _object.Value = this.Value;
            }
            // Returns the same instance received in C1EditorInitialize, now updated, not a copy.
            return _object;
        }

        EndCellObject _object;
        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            if (value is EndCellObject)
            {
                _object = (EndCellObject)value;
            }
            else
            {
                // A value of any other type leaves _object and the editor state as they were.
                return;
            }
            
            if (_object.Value == EndCellObject.InvalidValue)
            {
                this.IsInvalid = true;
                // Invalid input bypasses the customizer; the numeric field is only reset to 0
                // behind the invalid flag.
                this.Value = 0;
            }
            else
            {
                this.IsInvalid = false;
                // Valid values go through _customizer, so a stored value outside the range is
                // adjusted before display instead of being assigned as is.
                this.Value = _customizer(this, _object.Value);
            }
            this.Select();
        }

        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            _finishKeyDetector.SetTargetKey(e.KeyData);
            // The finally block runs after the result is read. A finish key is reported true and
            // stays recorded; any other key is reported false and cleared at once.
            try
            {
                return _finishKeyDetector.IsFinishKey;
            }
            finally
            {
                if (!_finishKeyDetector.IsFinishKey) _finishKeyDetector.ClearTargetKey();
            }
        }

        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // Takes the cell's position and width but keeps the editor's own height.
            this.Bounds = new Rectangle(rc.Left, rc.Top, rc.Width, this.Height);
        }

        public bool C1EditorValueIsValid()
        {
            // No check is made here, so the grid accepts whatever C1EditorGetValue returns.
            return true;
        }
    }
}
