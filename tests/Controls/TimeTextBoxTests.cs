/*
 * Checks the time box made of three NumericTextBox parts for hours, minutes and seconds, reached
 * by their order among its controls. Text is read and written as zero-padded
 * hours:minutes:seconds. The tests drive the parts with the protected key-down and validating
 * calls through reflection. They check padding, limits, hidden parts and where focus lands.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.Controls;
using NorroRio.ProjectARC.Controls;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class TimeTextBoxTests
    {
        private static NumericTextBox Part(TimeTextBox box, int index)
        {
            // Index 0 is hours, 1 minutes and 2 seconds, as the tests below use them.
            return box.Controls.OfType<NumericTextBox>().ElementAt(index);
        }

        private static void Press(Control part, Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(part, new object[] { new KeyEventArgs(keys) });
        }

        private static void Validate(Control part)
        {
            typeof(Control).GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(part, new object[] { new CancelEventArgs() });
        }

        [Fact]
        public void EditsHoursMinutesAndSecondsAsPaddedText()
        {
            using (var form = new Form())
            {
                var box = new TimeTextBox();
                form.Controls.Add(box);
                form.Show();
                var changes = 0;
                box.TextChanged += (s, e) => changes++;
                // "1:2:3" already gives 01:02:03, so setting the padded form next raises no second
                // TextChanged, and the count stays 1.
                box.Text = "1:2:3";
                box.Text = "01:02:03";
                Assert.Equal("01:02:03", box.Text);
                Assert.Equal(1, changes);

                // Up on the seconds part turns 03 into 04. Minutes typed as 75 are brought down to
                // 59 when validated.
                Press(Part(box, 2), Keys.Up);
                Part(box, 1).Text = "75";
                Validate(Part(box, 1));
                Assert.Equal("01:59:04", box.Text);
                // The parts are laid left to right without overlap and fit within the box's width.
                Assert.True(Part(box, 0).Right <= Part(box, 1).Left && Part(box, 1).Right <= Part(box, 2).Left && Part(box, 2).Right <= box.Width);
            }
        }

        [Fact]
        public void LimitsBringTheValueInsideAndStopTheArrowKeys()
        {
            using (var box = new TimeTextBox { Text = "20:30:40" })
            {
                // Lowering the maximum hour and raising the minimum second move the value inside
                // the limits: 20 becomes 10 and 40 becomes 45.
                box.MaximumHour = 10;
                box.MinimumSecond = 45;
                Assert.Equal("10:30:45", box.Text);

                // Up on hours at the maximum 10, and Down on minutes at the new minimum 30, change
                // nothing, so the text stays 10:30:45.
                Press(Part(box, 0), Keys.Up);
                box.MinimumMinite = 30;
                Press(Part(box, 1), Keys.Down);
                Assert.Equal("10:30:45", box.Text);
            }
        }

        [Fact]
        public void MissingPiecesAreZeroHiddenPartsAreLeftOutAndEmptyPartsPadded()
        {
            using (var box = new TimeTextBox { Text = "12" })
            {
                // A lone "12" fills the hours, and the missing minutes and seconds become 00.
                Assert.Equal("12:00:00", box.Text);
                box.IsShowSecond = false;
                // GetPaddingZeroIP leaves hidden parts out, so with seconds hidden only hours and
                // minutes remain.
                Assert.Equal("12:00", box.GetPaddingZeroIP());
                box.IsShowHour = false;
                Assert.Equal("00", box.Text);

                Part(box, 1).Text = " ";
                Part(box, 2).Text = "7";
                // The parts are read directly: hours keep 12, the blank minutes become "00", and
                // the one-digit seconds stay "7".
                box.PaddingZero();
                Assert.Equal(new[] { "12", "00", "7" }, box.Controls.OfType<NumericTextBox>().Select(p => p.Text));
                // A null Text throws ArgumentNullException rather than clearing the box.
                Assert.Throws<ArgumentNullException>(() => box.Text = null);
            }
        }

        [Fact]
        public void EnteringWithTheHoursHiddenFocusesTheMinutes()
        {
            using (var form = new Form())
            {
                var box = new TimeTextBox { IsShowHour = false };
                form.Controls.Add(new TextBox());
                form.Controls.Add(box);
                form.Show();
                box.Focus();
                Application.DoEvents();

                // With hours hidden, focusing the box is expected to put focus in the minutes
                // part, the first one shown.
                Assert.True(Part(box, 1).Focused);
            }
        }
    }
}
