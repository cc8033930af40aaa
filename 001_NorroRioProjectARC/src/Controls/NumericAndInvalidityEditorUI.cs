/*
 * Bundles a numeric input box and an "invalid" checkbox into one bordered control and exposes
 * their settings as its own properties. Maximum, Minimum, Increment, DecimalPlaces and Value pass
 * straight through to the numeric box; IsInvalid and InvalidCheckText pass through to the
 * checkbox. The designer file creates both children and wires the handlers below. Ticking the
 * checkbox locks the number, and certain key presses are forwarded so a host can listen on this
 * control's own KeyDown.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls
{
    public partial class NumericAndInvalidityEditorUI : UserControl
    {
        #region Constructor

        /// <summary>
        /// <see cref="NumericAndInvalidityEditorUI"/> クラスのインスタンスを生成する。
        /// </summary>
        public NumericAndInvalidityEditorUI() {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The numeric box is enabled exactly when the checkbox is unticked. While it is disabled,
        /// Value still returns and accepts the last number, so callers must check IsInvalid first.
        /// </summary>
        private void chkInvalid_CheckedChanged(object sender, EventArgs e) {
            this.nudNumeric.Enabled = !(sender as CheckBox).Checked;
        }

        private void nudNumeric_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key pressed in the numeric box is re-raised as this control's own KeyDown
            // event.
            base.OnKeyDown(e);
        }

        private void chkInvalid_KeyDown(object sender, KeyEventArgs e)
        {
            // From the checkbox, only Return and Escape are forwarded, so other keys such as Space
            // stay local and toggle it as usual. KeyData includes modifiers, so Shift+Return does
            // not match.
            if (e.KeyData == Keys.Return || e.KeyData == Keys.Escape)
            {
                base.OnKeyDown(e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// 取得/設定。入力可能な上限を設定する。
        /// </summary>
        public decimal Maximum {
            get {
                return this.nudNumeric.Maximum;
            }
            set {
                this.nudNumeric.Maximum = value;
            }
        }

        /// <summary>
        /// 取得/設定。入力可能な下限を設定する。
        /// </summary>
        public decimal Minimum {
            get {
                return this.nudNumeric.Minimum;
            }
            set {
                this.nudNumeric.Minimum = value;
            }
        }

        /// <summary>
        /// 取得/設定。↑↓ ボタンを押下したときに加算する値を設定する。
        /// </summary>
        public decimal Increment {
            get {
                return this.nudNumeric.Increment;
            }
            set {
                this.nudNumeric.Increment = value;
            }
        }

        /// <summary>
        /// 取得/設定。小数点以下の桁数を設定する。
        /// </summary>
        public int DecimalPlaces {
            get {
                return this.nudNumeric.DecimalPlaces;
            }
            set {
                this.nudNumeric.DecimalPlaces = value;
            }
        }

        /// <summary>
        /// 取得/設定。設定された値を取得する。
        /// </summary>
        public decimal Value {
            get {
                return this.nudNumeric.Value;
            }
            set {
                this.nudNumeric.Value = value;
            }
        }

        /// <summary>
        /// 取得/設定。無効のチェック状態を取得する。
        /// </summary>
        public bool IsInvalid {
            get {
                return this.chkInvalid.Checked;
            }
            set {
                this.chkInvalid.Checked = value;
            }
        }

        /// <summary>
        /// 取得/設定。無効チェックボタンの表示文字列を設定する。
        /// </summary>
        public string InvalidCheckText {
            get {
                return this.chkInvalid.Text;
            }
            set {
                this.chkInvalid.Text = value;
            }
        }

        #endregion
    }
}
