/*
 * A small fixed dialog with portrait and landscape radio buttons and Print and Cancel buttons. The
 * caller sets Document and can optionally set the starting orientation and whether it may be
 * changed. Clicking Print copies the chosen orientation into the document's default page settings
 * and prints the document.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace NorroRio.Controls
{
    /// <summary>
    /// 用紙の向きを選んでドキュメントを印刷するダイアログ
    /// </summary>
    public class PrintOperationDialog : Form
    {
        readonly RadioButton portraitRadioButton = new RadioButton { Text = "縦", Location = new Point(12, 12), AutoSize = true };
        readonly RadioButton landscapeRadioButton = new RadioButton { Text = "横", Location = new Point(90, 12), AutoSize = true };
        /// <summary>
        /// The OK and Cancel results let ShowDialog report which button closed the dialog.
        /// </summary>
        readonly Button printButton = new Button { Text = "印刷", Location = new Point(12, 44), DialogResult = DialogResult.OK };
        readonly Button cancelButton = new Button { Text = "キャンセル", Location = new Point(96, 44), DialogResult = DialogResult.Cancel };

        public PrintOperationDialog()
        {
            Text = "印刷";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // The chained assignment turns off all three flags.
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(184, 80);
            Controls.AddRange(new Control[] { portraitRadioButton, landscapeRadioButton, printButton, cancelButton });
            // With Print as the AcceptButton, pressing Enter also prints.
            AcceptButton = printButton;
            CancelButton = cancelButton;
            // Portrait is the default until SetLandscape is called.
            portraitRadioButton.Checked = true;
            printButton.Click += PrintButton_Click;
        }

        /// <summary>
        /// 印刷するドキュメント
        /// </summary>
        public PrintDocument Document { get; set; }

        /// <summary>
        /// 用紙の向きを選べるか
        /// </summary>
        public bool AllowOrientation
        {
            // Both radio buttons are always enabled or disabled together, so the portrait button's
            // state stands for both.
            get { return portraitRadioButton.Enabled; }
            set { portraitRadioButton.Enabled = landscapeRadioButton.Enabled = value; }
        }

        /// <summary>
        /// 用紙の向きの初期値を設定する。
        /// </summary>
        public void SetLandscape(bool landscape)
        {
            landscapeRadioButton.Checked = landscape;
            portraitRadioButton.Checked = !landscape;
        }

        void PrintButton_Click(object sender, EventArgs e)
        {
            // Document must be set before Print is clicked. The orientation is read here, at click
            // time, so SetLandscape only sets the initial choice.
            Document.DefaultPageSettings.Landscape = landscapeRadioButton.Checked;
            Document.Print();
        }
    }
}
