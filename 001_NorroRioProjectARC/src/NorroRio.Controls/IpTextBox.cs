/*
 * A text box for IP addresses that caps input at 15 characters and discards typed characters other
 * than digits, periods and control keys.
 */
using System.Windows.Forms;

namespace NorroRio.Controls
{
    /// <summary>
    /// IP アドレスを入力するテキストボックス（数字とピリオドだけを受け付ける）
    /// </summary>
    public class IpTextBox : TextBox
    {
        public IpTextBox()
        {
            // 15 fits the longest dotted form, 255.255.255.255.
            MaxLength = 15;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar == '.');
        }
    }
}
