/*
 * Shows the completion message modally and uses two WinForms timers, which tick inside the modal
 * message loop, to inspect and end it. After 200 ms the first timer reads the caption, the label
 * inside the panel and whether the detail text box is read-only, then clicks the only button. The
 * second timer closes the form after 5 s, so the test ends even if that click does nothing.
 */
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class CustomCompletedMessageTests
    {
        [Fact]
        public void ShowsTheMessageAndDetailUntilOkIsPressed()
        {
            using (var message = new CustomCompletedMessage("出力が完了しました。", "C:\\out\\a.csv\r\nC:\\out\\b.csv"))
            using (var ok = new Timer { Interval = 200 })
            using (var guard = new Timer { Interval = 5000 })
            {
                string shown = null;
                ok.Tick += (s, e) =>
                {
                    ok.Stop();
                    shown = message.Text + "|" + message.Controls.OfType<Panel>().Single().Controls.OfType<Label>().Single().Text
                        + "|" + message.Controls.OfType<TextBox>().Single().ReadOnly;
                    message.Controls.OfType<Button>().Single().PerformClick();
                };
                guard.Tick += (s, e) => { guard.Stop(); message.Close(); };
                ok.Start();
                guard.Start();
                Assert.Equal(DialogResult.OK, message.ShowDialog());
                // Expected text is the caption "Tests", then the message passed to the
                // constructor, then True for the read-only detail box.
                Assert.Equal("Tests|出力が完了しました。|True", shown);
            }
        }
    }
}
