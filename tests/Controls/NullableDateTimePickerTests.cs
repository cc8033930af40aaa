/*
 * Tests NullableDateTimePicker by calling its protected key and close-up handlers through
 * reflection. Each test compares the format the base control draws with against the picker's
 * state: a blank or null-text format while empty, and the chosen date format once a value is set.
 * The tests also cover which keys act in which state and how many change events each step raises.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class NullableDateTimePickerTests
    {
        /// <summary>
        /// The OnKeyDown lookup is made on NullableDateTimePicker, so the control passed must be
        /// one; the picker reacts as if the key were typed, with no focus or message loop needed.
        /// </summary>
        private static void Press(Control control, Keys keys)
        {
            typeof(NullableDateTimePicker).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyEventArgs(keys) });
        }

        /// <summary>
        /// Reading CustomFormat through a DateTimePicker reference gives the format the base
        /// control actually draws with. The null-text test shows this can differ from what was
        /// assigned to the picker's own CustomFormat.
        /// </summary>
        private static string BaseFormat(DateTimePicker picker)
        {
            return picker.CustomFormat;
        }

        [Fact]
        public void StartsEmptyReturnSetsTodayAndDeleteEmptiesIt()
        {
            // The picker sits on a shown form so that it has a window handle when the keys and the
            // close-up arrive.
            using (var form = new Form())
            {
                var picker = new NullableDateTimePicker();
                form.Controls.Add(picker);
                form.Show();
                var changes = 0;
                picker.ValueChanged += (s, e) => changes++;
                Assert.True(picker.IsNull);
                Assert.Null(picker.Value);
                // A single-space custom format is how the empty picker draws a blank box.
                Assert.Equal(" ", BaseFormat(picker));

                Press(picker, Keys.Return);
                Assert.Equal(DateTime.Today, picker.Value);
                // Setting today also brings back the default long format, which follows the
                // current culture.
                Assert.Equal(CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern, BaseFormat(picker));

                Press(picker, Keys.Delete);
                Assert.Null(picker.Value);
                // The test only requires one or more events per change, so extra events would
                // still pass.
                Assert.True(changes >= 2);

                // Closing the calendar on an empty picker takes the date shown and tells of it.
                changes = 0;
                typeof(NullableDateTimePicker).GetMethod("OnCloseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(picker, new object[] { EventArgs.Empty });
                Assert.NotNull(picker.Value);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void KeysActOnlyInTheStateTheyChange()
        {
            // Assigning these key lists replaces the defaults, so Delete and Return are no longer
            // bound.
            using (var picker = new NullableDateTimePicker { DeleteKeys = new[] { Keys.Back }, SetTodayKeys = new[] { Keys.F2 } })
            {
                picker.Value = new DateTime(2020, 5, 6);
                // The set-today key does nothing while a value is present.
                Press(picker, Keys.F2);
                Assert.Equal(new DateTime(2020, 5, 6), picker.Value);
                Press(picker, Keys.Delete);
                Assert.False(picker.IsNull);
                Press(picker, Keys.Back);
                Assert.True(picker.IsNull);
                // Back on an already empty picker, then Return, leaves it empty, because Return is
                // no longer a set-today key.
                Press(picker, Keys.Back);
                Press(picker, Keys.Return);
                Assert.True(picker.IsNull);
            }
        }

        [Fact]
        public void NullTextAndFormatApplyToTheStateShown()
        {
            using (var picker = new NullableDateTimePicker())
            {
                var events = new List<string>();
                picker.ValueChanged += (s, e) => events.Add("value");
                picker.NullValueChanged += (s, e) => events.Add("null");
                // The picker starts empty, so the null text goes straight into the drawing format.
                picker.NullValue = "'(未設定)'";
                Assert.Equal("'(未設定)'", BaseFormat(picker));
                picker.Value = null;

                // While the picker is empty, the stored custom format waits and the null text
                // stays shown.
                picker.Format = DateTimePickerFormat.Custom;
                picker.CustomFormat = "yyyy/MM/dd HH:mm";
                Assert.Equal("'(未設定)'", BaseFormat(picker));
                picker.Value = new DateTime(2021, 1, 2, 3, 4, 0);
                Assert.Equal("yyyy/MM/dd HH:mm", BaseFormat(picker));
                // Setting the same value a second time raises no event. The list holds one entry
                // for the NullValue change and one for the first date.
                picker.Value = new DateTime(2021, 1, 2, 3, 4, 0);
                Assert.Equal(new[] { "null", "value" }, events);
                Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => picker.Format = (DateTimePickerFormat)99);
            }
        }
    }
}
