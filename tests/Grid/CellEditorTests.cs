/*
 * Tests the grid cell editors (combo, colour combo, date, nullable date, time, IP address,
 * end-cell number and flags) against a live FlexGridEx on a shown form. Host builds that form, and
 * shared helpers check the finish-key rules and the placement against the fixed CellBounds and
 * CellFont. A test usually initializes the editor, updates its bounds, checks the answers, reads
 * its value and text, then initializes again with null to see the empty value. The flags editor
 * tests also check how checking and unchecking items changes the mask, and whether the list opens
 * below or above the cell.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NorroRio.ComponentOne.Controls;
using NorroRio.ProjectARC.Controls;
using NorroRio.ProjectARC.Extentions;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Grid
{
    /// <summary>
    /// Drives each cell editor through IC1EmbeddedEditor the way a grid does: the editor sits in the grid,
    /// gets the cell value and font, is moved over the cell, is asked about keys, then gives its value and text.
    /// </summary>
    public class CellEditorTests
    {
        /// <summary>
        /// This font is passed in the attributes under "Font", and each editor is expected to take
        /// it on.
        /// </summary>
        static readonly Font CellFont = new Font(FontFamily.GenericSansSerif, 11f);
        /// <summary>
        /// A 100 by 18 cell at (10, 20). Most editors are expected at its left edge with their top
        /// one pixel higher.
        /// </summary>
        static readonly Rectangle CellBounds = new Rectangle(10, 20, 100, 18);

        /// <summary>
        /// Builds the style dictionary that C1EditorInitialize receives; only the Font key is
        /// given.
        /// </summary>
        static IDictionary Attributes()
        {
            return new Hashtable { { "Font", CellFont } };
        }

        /// <summary>
        /// The editor is a child of the grid, and the grid fills the 400 by 300 client area.
        /// DoEvents lets handles and layout settle before the test starts. The caller's using
        /// disposes the form, and with it the grid and the editor.
        /// </summary>
        static Form Host(Control editor, out FlexGridEx grid)
        {
            var form = new Form { ClientSize = new Size(400, 300) };
            grid = new FlexGridEx { Bounds = new Rectangle(0, 0, 400, 300) };
            grid.Controls.Add(editor);
            form.Controls.Add(grid);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Return and Tab end the edit, while Shift+Tab and a plain letter do not. Whether Escape
        /// ends it differs per editor: it does only for EndCellObjectEditor and FlagsEditor here.
        /// </summary>
        static void AssertFinishKeys(IC1EmbeddedEditor editor, bool escapeFinishes)
        {
            Assert.True(editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.Return)));
            Assert.True(editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.Tab)));
            // Tab with Shift is a different Keys value, so the editor must look at the modifiers
            // and not just the key code.
            Assert.False(editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.Tab | Keys.Shift)));
            Assert.False(editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.A)));
            Assert.Equal(escapeFinishes, editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.Escape)));
        }

        /// <summary>
        /// The top is passed in because the editors are placed at different heights over the cell.
        /// </summary>
        static void AssertOverCell(Control editor, int top)
        {
            Assert.Equal(new Point(CellBounds.Left, top), editor.Location);
            Assert.Equal(CellBounds.Width, editor.Width);
        }

        [Fact]
        public void ComboCellEditorMapsTheColumnAndEditsTheChosenValue()
        {
            FlexGridEx grid;
            var editor = new ComboCellEditor();
            using (Host(editor, out grid))
            {
                // Each tuple is a value and its display text.
                editor.SetDataSource(new[] { Tuple.Create(1, "one"), Tuple.Create(2, "two") });
                // The data map lets the grid show "two" for the stored value 2.
                grid.Cols[1].DataMap = editor.CreateDataMap<int>();
                grid.SetData(1, 1, 2);
                Assert.Equal("two", grid.GetDataDisplay(1, 1));

                editor.C1EditorInitialize(grid.GetData(1, 1), Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.Equal(CellFont, editor.Font);
                AssertOverCell(editor, CellBounds.Top - 1);
                AssertFinishKeys(editor, false);
                Assert.True(editor.C1EditorValueIsValid());
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.C1EditorGetStyle());
                // The editor gives back the key 2, while its Text holds the display text.
                Assert.Equal(2, editor.C1EditorGetValue());
                Assert.Equal("two", editor.Text);
                Assert.Equal("two", editor.C1EditorFormat(2, null));

                // With null, nothing is selected and the value is null.
                editor.C1EditorInitialize(null, Attributes());
                Assert.Equal(-1, editor.SelectedIndex);
                Assert.Null(editor.C1EditorGetValue());
            }
        }

        [Fact]
        public void ComboCellEditorGivesNoDataMapForASourceOfOtherItems()
        {
            var editor = new ComboCellEditor();
            editor.SetValueDataSource(new[] { "a", "b" });

            // The source holds plain strings, not value and text pairs, so no int data map can be
            // built.
            Assert.Null(editor.CreateDataMap<int>());
        }

        [Fact]
        public void ColorComboCellEditorListsTheKeptValuesAndEditsOne()
        {
            FlexGridEx grid;
            // The delegates give each value's text, its colour and whether it is kept; here Non is
            // dropped.
            var editor = new ColorComboCellEditor<DeviceCommType>(v => v.ToString(), v => Color.Red, v => v != DeviceCommType.Non);
            using (Host(editor, out grid))
            {
                editor.C1EditorInitialize(DeviceCommType.USB, Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                // Three items are expected once the predicate drops Non.
                Assert.Equal(3, editor.Items.Count);
                Assert.Equal(CellFont, editor.Font);
                AssertOverCell(editor, CellBounds.Top - 1);
                AssertFinishKeys(editor, false);
                Assert.True(editor.C1EditorValueIsValid());
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.C1EditorGetStyle());
                Assert.Equal(DeviceCommType.USB, editor.C1EditorGetValue());
                Assert.Equal("USB", editor.Text);
            }
        }

        [Fact]
        public void ColorComboCellEditorDrawsEachKeptItemInItsOwnColour()
        {
            FlexGridEx grid;
            // Serial draws red and every other kept value draws blue.
            var editor = new ColorComboCellEditor<DeviceCommType>(v => v.ToString(), v => v == DeviceCommType.Serial ? Color.Red : Color.Blue, v => v != DeviceCommType.Non);
            using (Host(editor, out grid))
            using (var bitmap = new Bitmap(100, 16))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var e = new DrawItemEventArgs(graphics, CellFont, new Rectangle(0, 0, 100, 16), 0, DrawItemState.None);
                // OnDrawItem is found on ComboBox, and virtual dispatch reaches the editor's own
                // drawing.
                typeof(ComboBox).GetMethod("OnDrawItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { e });

                // Point (10, 8) lies inside the item rectangle; red means item 0 is Serial, drawn
                // in its own colour.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(10, 8).ToArgb());
            }
        }

        [Fact]
        public void DateTimeCellEditorEditsADateAndShowsTheDateOnly()
        {
            FlexGridEx grid;
            var editor = new DateTimeCellEditor();
            using (Host(editor, out grid))
            {
                // The value carries a time of day so the test can tell what is kept and what is
                // shown.
                var value = new DateTime(2026, 12, 14, 6, 30, 0);
                editor.C1EditorInitialize(value, Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.Equal(CellFont, editor.Font);
                AssertOverCell(editor, CellBounds.Top - 1);
                AssertFinishKeys(editor, false);
                Assert.True(editor.C1EditorValueIsValid());
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.C1EditorGetStyle());
                // The full value, time included, comes back even though only the date is shown.
                Assert.Equal(value, editor.C1EditorGetValue());
                Assert.Equal(value.ToShortDateString(), editor.C1EditorFormat(value, null));

                // An empty cell opens at today.
                editor.C1EditorInitialize(null, Attributes());
                Assert.Equal(DateTime.Today, editor.C1EditorGetValue());
            }
        }

        [Fact]
        public void NullableDateTimePickCellEditorEditsADateOrNothing()
        {
            FlexGridEx grid;
            var editor = new NullableDateTimePickCellEditor();
            using (Host(editor, out grid))
            {
                var value = new DateTime(2026, 12, 14, 6, 30, 0);
                editor.C1EditorInitialize(value, Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.Equal(CellFont, editor.Font);
                AssertOverCell(editor, CellBounds.Top - 1);
                AssertFinishKeys(editor, false);
                Assert.True(editor.C1EditorValueIsValid());
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.C1EditorGetStyle());
                Assert.Equal(value, editor.C1EditorGetValue());
                // Unlike DateTimeCellEditor, the text includes the time.
                Assert.Equal(value.ToString(), editor.C1EditorFormat(value, null));

                // Null stays null, and its text is empty.
                editor.C1EditorInitialize(null, Attributes());
                Assert.Null(editor.C1EditorGetValue());
                Assert.Equal(string.Empty, editor.C1EditorFormat(null, null));
            }
        }

        [Fact]
        public void TimeCellEditorEditsAnElapsedTimeText()
        {
            FlexGridEx grid;
            var editor = new TimeCellEditor();
            using (Host(editor, out grid))
            {
                editor.C1EditorInitialize("12:34:56", Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.Equal(CellFont, editor.Font);
                AssertOverCell(editor, CellBounds.Top - 1);
                AssertFinishKeys(editor, false);
                Assert.True(editor.C1EditorValueIsValid());
                // None means there is no drop-down; the text is typed in place.
                Assert.Equal(UITypeEditorEditStyle.None, editor.C1EditorGetStyle());
                Assert.Equal("12:34:56", editor.C1EditorGetValue());
                Assert.Equal("01:02:03", editor.C1EditorFormat("01:02:03", null));

                editor.C1EditorInitialize(null, Attributes());
                // An empty cell opens as zero elapsed time.
                Assert.Equal("00:00:00", editor.C1EditorGetValue());
            }
        }

        [Fact]
        public void IpCellEditorEditsAnAddressText()
        {
            FlexGridEx grid;
            var editor = new IpCellEditor();
            using (Host(editor, out grid))
            {
                editor.C1EditorInitialize("192.168.0.10", Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.Equal(CellFont, editor.Font);
                AssertOverCell(editor, CellBounds.Top - 1);
                AssertFinishKeys(editor, false);
                Assert.True(editor.C1EditorValueIsValid());
                Assert.Equal(UITypeEditorEditStyle.None, editor.C1EditorGetStyle());
                Assert.Equal("192.168.0.10", editor.C1EditorGetValue());
                Assert.Equal("10.0.0.1", editor.C1EditorFormat("10.0.0.1", null));

                editor.C1EditorInitialize(null, Attributes());
                // An empty cell opens as empty text.
                Assert.Equal(string.Empty, editor.C1EditorGetValue());
            }
        }

        [Fact]
        public void EndCellObjectEditorEditsANumberOrTheControlValue()
        {
            FlexGridEx grid;
            var editor = new EndCellObjectEditor();
            using (Host(editor, out grid))
            {
                // The range is 0 to 100 with one decimal place.
                editor.SetRange(0, 100);
                editor.SetDecimalPlaces(1);
                // InvalidValue marks the control state rather than a number.
                editor.C1EditorInitialize(new EndCellObject { Value = EndCellObject.InvalidValue }, Attributes());
                // The height is read before the bounds update, because this editor keeps its own
                // height.
                int height = editor.Height;
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.True(editor.IsInvalid);
                Assert.Equal(0, editor.Value);
                // Unlike the other editors, it sits exactly at the cell's top-left.
                Assert.Equal(new Rectangle(CellBounds.Location, new Size(CellBounds.Width, height)), editor.Bounds);
                // Up and Down also end the edit.
                Assert.True(editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.Up)));
                Assert.True(editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.Down)));
                AssertFinishKeys(editor, true);
                Assert.True(editor.C1EditorValueIsValid());
                Assert.Equal(UITypeEditorEditStyle.None, editor.C1EditorGetStyle());
                object value = editor.C1EditorGetValue();
                // The control state shows as "CONTROL" instead of a number.
                Assert.Equal("CONTROL", editor.C1EditorFormat(value, null));

                editor.IsInvalid = false;
                editor.Value = 12.5M;
                value = editor.C1EditorGetValue();
                // The number comes back wrapped in an EndCellObject.
                Assert.Equal(12.5M, ((EndCellObject)value).Value);
                Assert.Equal(12.5M.ToString(), editor.C1EditorFormat(value, null));

                // Opening on a real value clears the control state.
                editor.C1EditorInitialize(new EndCellObject { Value = 7M }, Attributes());
                Assert.False(editor.IsInvalid);
                Assert.Equal(7M, editor.Value);
            }
        }

        [Fact]
        public void EndCellObjectEditorOpensAValueOutOfRangeAtTheNearestEnd()
        {
            FlexGridEx grid;
            var editor = new EndCellObjectEditor();
            using (Host(editor, out grid))
            {
                editor.SetRange(0, 10);
                // 12 lies above the maximum of 10, so the editor opens at 10.
                editor.C1EditorInitialize(new EndCellObject { Value = 12M }, Attributes());

                Assert.Equal(10M, editor.Value);
            }
        }

        [Fact]
        public void FlagsEditorChecksTheSetFlagsAndEditsTheMask()
        {
            FlexGridEx grid;
            var targets = new[] { DeviceCommType.Serial, DeviceCommType.USB, DeviceCommType.Ethernet };
            var editor = new FlagsEditor<DeviceCommType>(targets, v => v.ToString());
            using (Host(editor, out grid))
            {
                // Serial and Ethernet are the first and third targets, so items 0 and 2 start
                // checked.
                var value = DeviceCommType.Serial | DeviceCommType.Ethernet;
                editor.C1EditorInitialize(value, Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.Equal(CellFont, editor.Font);
                // The list sits one pixel left of the cell at the same top, and is three pixels
                // wider.
                Assert.Equal(new Point(CellBounds.Left - 1, CellBounds.Top), editor.Location);
                Assert.Equal(CellBounds.Width + 3, editor.Width);
                Assert.Equal(new[] { true, false, true }, new[] { editor.GetItemChecked(0), editor.GetItemChecked(1), editor.GetItemChecked(2) });
                AssertFinishKeys(editor, true);
                Assert.True(editor.C1EditorValueIsValid());
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.C1EditorGetStyle());
                // The names of the set flags are joined with ", ".
                Assert.Equal("Serial, Ethernet", editor.C1EditorFormat(value, null));
                // The zero value is shown by its own name.
                Assert.Equal("Non", editor.C1EditorFormat(DeviceCommType.Non, null));

                // The first click after the list is filled already checks its item.
                editor.SetItemChecked(1, true);
                Assert.Equal(DeviceCommType.Serial | DeviceCommType.USB | DeviceCommType.Ethernet, editor.C1EditorGetValue());

                // Escape drops the checks made since initialization and gives back the first
                // value.
                editor.C1EditorKeyDownFinishEdit(new KeyEventArgs(Keys.Escape));
                Assert.Equal(value, editor.C1EditorGetValue());
            }
        }

        /// <summary>
        /// AB covers both single bits, so an item can share bits with other items.
        /// </summary>
        [Flags]
        public enum Bits { A = 1, B = 2, AB = 3 }

        [Fact]
        public void FlagsEditorUncheckingAnItemClearsAllItsBitsEvenWhenOneIsClearedAlready()
        {
            FlexGridEx grid;
            var editor = new FlagsEditor<Bits>(new[] { Bits.A, Bits.B, Bits.AB }, v => v.ToString());
            using (Host(editor, out grid))
            {
                // Bits.AB makes all three items checked.
                editor.C1EditorInitialize(Bits.AB, Attributes());
                // Unchecking A leaves only B set. Unchecking AB then clears both bits, including
                // A's bit that is already clear, which gives 0.
                editor.SetItemChecked(0, false);
                editor.SetItemChecked(2, false);

                Assert.Equal((Bits)0, editor.C1EditorGetValue());
            }
        }

        [Fact]
        public void FlagsEditorOpensAboveTheCellWhenTheListWouldLeaveTheGrid()
        {
            FlexGridEx grid;
            var editor = new FlagsEditor<DeviceCommType>(new[] { DeviceCommType.Serial, DeviceCommType.USB, DeviceCommType.Ethernet }, v => v.ToString());
            using (Host(editor, out grid))
            {
                editor.C1EditorInitialize(DeviceCommType.Serial, Attributes());
                // The cell ends at 308, below the bottom of the 300-pixel grid, so the list cannot
                // open downward.
                var cell = new Rectangle(10, 290, 100, 18);
                editor.C1EditorUpdateBounds(cell);

                // Each of the three items takes the cell height less the top margin. For example,
                // with a margin of 3 that is 3 × 15 = 45, and the top becomes 290 − 45 + 18 + 4 =
                // 267.
                int listHeight = 3 * (cell.Height - editor.Margin.Top);
                Assert.Equal(cell.Top - listHeight + cell.Height + 4, editor.Top);
            }
        }

        [Fact]
        public void FlagsEditorOverEveryValueLeavesTheZeroValueOutOfTheText()
        {
            // Without a target list, the editor covers every value of the enum.
            using (var editor = new FlagsEditor<DeviceCommType>(v => v.ToString()))
            {
                // Non is the zero value and adds nothing to the text of a nonzero mask.
                Assert.Equal("Serial, Ethernet", editor.C1EditorFormat(DeviceCommType.Serial | DeviceCommType.Ethernet, null));
            }
        }

        [Fact]
        public void FlagsEditorOpensBelowTheCellWhereTheListFitsInAGridLowerOnTheForm()
        {
            FlexGridEx grid;
            var editor = new FlagsEditor<DeviceCommType>(new[] { DeviceCommType.Serial, DeviceCommType.USB, DeviceCommType.Ethernet }, v => v.ToString());
            using (Host(editor, out grid))
            {
                // The grid is moved 100 pixels down the form. The cell at top 20 still has room
                // below it, so the list should open at the cell's top.
                grid.Top = 100;
                editor.C1EditorInitialize(DeviceCommType.Serial, Attributes());
                editor.C1EditorUpdateBounds(CellBounds);

                Assert.Equal(CellBounds.Top, editor.Top);
            }
        }
    }
}
