/*
 * Checks message notes of the series, scale, point and percent kinds: how they are drawn, hidden,
 * hit, focused, edited in place, dragged and handled through context menus and the property
 * dialog. Notes are added in code through Add, which creates the note from its type and sets text,
 * time, colour and one kind-specific field. Drawing is checked by counting pixels of a note's back
 * colour within its bounds on a snapshot of the graph. Menu items are reached by fixed index
 * through MenuItem, so the asserts depend on the menu order noted there. The property dialog is
 * handled by an action registered before the click that shows it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.TrendGraph;
using Xunit;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    public class MessageTests
    {
        /// <summary>
        /// The note joins the graph's collection before its text, time and colour are set, and the
        /// key callback then sets the field that only its kind has. The type's name forms the text,
        /// so each kind gets different text.
        /// </summary>
        static MessageInfo Add(GraphFixture f, MessageType type, int minute, Color back, Action<MessageInfo> key)
        {
            var message = type.Create();
            f.Graph.Messages.Add(message);
            message.Text = type + " note";
            message.Time = GraphFixture.T0.AddMinutes(minute);
            message.BackColor = back;
            key(message);
            return message;
        }

        static MessageInfo AddPercent(GraphFixture f, float value = 50)
        {
            // A yellow percent note at minute 30. Its value defaults to 50, the middle of the
            // 0..100 percent range.
            return Add(f, MessageType.Percent, 30, Color.Yellow, m => ((PercentMessageInfo)m).Value = value);
        }

        static ToolStripItem MenuItem(ContextMenuStrip menu, int index)
        {
            // Edit, -, Cut, Copy, -, Delete, -, Property for a message; Create, Paste for the plot area.
            return menu.Items[index];
        }

        /// <summary>
        /// Opens the property dialog of a note: a right press 3 px inside the note focuses it and
        /// opens its menu. The action is registered before item 7, Property, is clicked, so it runs
        /// on the dialog that the click shows.
        /// </summary>
        static void OpenProperty(GraphFixture f, MessageInfo note, Action<MessageEditorDialog> action)
        {
            f.Graph.EnabledManual = true;
            f.Graph.ManualEnables = ManualEnables.Message;
            f.Refresh();
            var bounds = note.GetBounds();
            f.Mouse("OnMouseDown", MouseButtons.Right, new Point(bounds.X + 3, bounds.Y + 3));
            var focus = (MessageFocus)f.Graph.FocusItem;
            // The menu is closed before Property is clicked; the item is still reached through the
            // focus's menu.
            focus.ContextMenu.Close();
            GraphFixture.WhenShown(action);
            MenuItem(focus.ContextMenu, 7).PerformClick();
        }

        [Fact]
        public void SeriesScalePointAndPercentMessagesAddedInCodeAreDrawn()
        {
            using (var f = new GraphFixture())
            {
                var messages = new[]
                {
                    Add(f, MessageType.Series, 10, Color.Yellow, m => ((SeriesMessageInfo)m).SeriesName = "Temperature"),
                    Add(f, MessageType.Scale, 20, Color.Cyan, m => { ((ScaleMessageInfo)m).ScaleName = "T"; ((ScaleMessageInfo)m).Value = 80; }),
                    Add(f, MessageType.Point, 35, Color.Lime, m => ((PointMessageInfo)m).Point = 100),
                    Add(f, MessageType.Percent, 50, Color.Magenta, m => ((PercentMessageInfo)m).Value = 20),
                };
                // Each note must fill more than a third of its bounds with its back colour; the
                // type name labels any failure.
                using (var image = f.Snap())
                {
                    foreach (var message in messages)
                    {
                        var bounds = message.GetBounds();
                        Assert.True(GraphFixture.Count(image, message.BackColor, bounds) > bounds.Width * bounds.Height / 3, message.Type.ToString());
                    }
                }
                // The series note sits at the series value, the scale note at its value: 60 and 80 on a 0..100 axis.
                Assert.True(messages[0].GetBounds().Bottom > messages[1].GetBounds().Bottom);
                // The percent note's point lies lower than a higher percent.
                var low = messages[3].GetBounds().Top;
                ((PercentMessageInfo)messages[3]).Value = 80;
                // Raising the value from 20 to 80 moves the box up, so its top decreases.
                Assert.True(messages[3].GetBounds().Top < low);
                // Percent values above 100 are rejected with ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => ((PercentMessageInfo)messages[3]).Value = 101);

                // A series note still lets the graph paint while its series has no data yet.
                f.Temperature.PlotData.Clear();
                // Only the absence of an exception is checked; the snapshot is disposed at once.
                using (f.Snap()) { }
            }
        }

        [Fact]
        public void AHiddenSeriesNameOrCollectionDrawsNoNote()
        {
            using (var f = new GraphFixture())
            {
                // A series name not on the graph leaves no yellow in the plot area.
                var note = Add(f, MessageType.Series, 10, Color.Yellow, m => ((SeriesMessageInfo)m).SeriesName = "None");
                using (var image = f.Snap())
                {
                    Assert.Equal(0, GraphFixture.Count(image, Color.Yellow, f.Graph.PlotArea.GetBounds()));
                }
                ((SeriesMessageInfo)note).SeriesName = "Temperature";
                // With the right name set, hiding the whole collection again leaves no yellow.
                f.Graph.Messages.Visible = false;
                using (var image = f.Snap())
                {
                    Assert.Equal(0, GraphFixture.Count(image, Color.Yellow, f.Graph.PlotArea.GetBounds()));
                }
            }
        }

        [Fact]
        public void ManualModeHitsFocusesEditsAndDragsAMessage()
        {
            using (var f = new GraphFixture())
            {
                f.Graph.EnabledManual = true;
                f.Graph.ManualEnables = ManualEnables.All;
                var note = AddPercent(f);
                f.Refresh();
                var bounds = note.GetBounds();
                var center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

                // The first hit at the centre is the message element, and it refers to the note
                // object itself.
                var hit = f.Graph.HitTest(center).First();
                Assert.Equal(HitInfo.HitElements.Message, hit.Elements);
                Assert.Same(note, hit.Object);
                f.Mouse("OnMouseDown", MouseButtons.Left, center);
                f.Mouse("OnMouseUp", MouseButtons.Left, center);
                // A press and release on the note focus it with the focus type matching its
                // percent kind.
                Assert.IsType<PercentMessageFocus>(f.Graph.FocusItem);

                // Double-click edits the text in place; leaving the box keeps the new text.
                GraphFixture.Call(f.Graph, "OnDoubleClick", EventArgs.Empty);
                // The double-click adds exactly one TextBox to the graph and marks the note as
                // editing.
                var box = f.Graph.Controls.OfType<TextBox>().Single();
                Assert.True(note.IsEditing);
                box.Text = "edited";
                GraphFixture.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
                // Pending messages are processed so that the box's removal is finished before the
                // asserts that the text stuck and the box is gone.
                Application.DoEvents();
                Assert.Equal("edited", note.Text);
                Assert.False(note.IsEditing);
                Assert.Empty(f.Graph.Controls.OfType<TextBox>());

                // Dragging moves the note by the time and percent of the mouse movement.
                f.Mouse("OnMouseDown", MouseButtons.Left, center);
                var time = note.Time;
                var to = center;
                // Moving right 100 px and up 50 px must raise both the time and the percent above
                // their starting values.
                to.Offset(100, -50);
                f.Drag(center, to);
                Assert.True(note.Time > time);
                Assert.True(((PercentMessageInfo)note).Value > 50);
            }
        }

        [Fact]
        public void ContextMenusCopyPasteCutAndDeleteMessages()
        {
            using (var f = new GraphFixture())
            {
                f.Graph.EnabledManual = true;
                f.Graph.ManualEnables = ManualEnables.Message;
                var note = AddPercent(f);
                f.Refresh();
                var bounds = note.GetBounds();
                var on = new Point(bounds.X + 3, bounds.Y + 3);
                // A point 20 px inside the plot area's lower left corner, away from the note at
                // minute 30 and 50 %.
                var empty = new Point(f.Graph.PlotArea.GetBounds().Left + 20, f.Graph.PlotArea.GetBounds().Bottom - 20);

                f.Mouse("OnMouseDown", MouseButtons.Right, on);
                var focus = (MessageFocus)f.Graph.FocusItem;
                Assert.True(focus.ContextMenu.Visible);
                // Item 3 is Copy; it puts a percent message into the local clipboard buffer.
                MenuItem(focus.ContextMenu, 3).PerformClick();
                Assert.IsType<PercentMessageInfo>(LocalClipboard.CoppyBuffer);
                focus.ContextMenu.Close();

                f.Mouse("OnMouseDown", MouseButtons.Right, empty);
                var plot = (PlotAreaFocus)f.Graph.FocusItem;
                // Item 1 of the plot menu is Paste, enabled because the buffer holds a message.
                // Pasting appends a new message with the note's text, a separate object from the
                // buffer.
                Assert.True(MenuItem(plot.ContextMenu, 1).Enabled);
                MenuItem(plot.ContextMenu, 1).PerformClick();
                plot.ContextMenu.Close();
                Assert.Equal(2, f.Graph.Messages.Count);
                Assert.Equal(note.Text, f.Graph.Messages[1].Text);
                Assert.NotSame(LocalClipboard.CoppyBuffer, f.Graph.Messages[1]);

                // Create makes a new percent note at the menu position.
                MenuItem(plot.ContextMenu, 0).PerformClick();
                // After Create there are three messages: the note, the pasted copy and the new
                // note.
                Assert.Equal(3, f.Graph.Messages.Count);

                f.Mouse("OnMouseDown", MouseButtons.Right, on);
                focus = (MessageFocus)f.Graph.FocusItem;
                // Item 2 is Cut: the note leaves the collection and the buffer holds a copy with
                // its text, leaving two messages.
                MenuItem(focus.ContextMenu, 2).PerformClick();
                Assert.DoesNotContain(note, f.Graph.Messages);
                Assert.Equal(note.Text, ((MessageInfo)LocalClipboard.CoppyBuffer).Text);

                // With the note cut, index 0 is now the pasted copy.
                var second = f.Graph.Messages[0];
                var b2 = second.GetBounds();
                f.Mouse("OnMouseDown", MouseButtons.Right, new Point(b2.X + 3, b2.Y + 3));
                focus = (MessageFocus)f.Graph.FocusItem;
                // Delete leaves the focus, which disposes the menu.
                var menu = focus.ContextMenu;
                // Item 5 is Delete: the count drops from 2 to 1 and focus returns to empty. The
                // menu is kept in a local because the focus that owned it is left.
                MenuItem(menu, 5).PerformClick();
                menu.Close();
                Assert.Equal(1, f.Graph.Messages.Count);
                Assert.IsType<EmptyFocus>(f.Graph.FocusItem);
            }
        }

        [Fact]
        public void PropertyOpensTheEditorDialogAndItsResultReplacesTheMessage()
        {
            using (var f = new GraphFixture())
            {
                var note = AddPercent(f);
                Add(f, MessageType.Point, 40, Color.Cyan, m => ((PointMessageInfo)m).Point = 50);
                MessageEditorDialog shown = null;
                OpenProperty(f, note, dialog =>
                {
                    shown = dialog;
                    ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
                });

                Assert.NotNull(shown);
                // Pressing OK replaces the note at its place with a new object of the same text
                // and time; the count stays at 2 and focus returns to empty.
                Assert.Equal(2, f.Graph.Messages.Count);
                Assert.NotSame(note, f.Graph.Messages[0]);
                Assert.Equal(note.Text, f.Graph.Messages[0].Text);
                Assert.Equal(note.Time, f.Graph.Messages[0].Time);
                Assert.IsType<EmptyFocus>(f.Graph.FocusItem);
            }
        }

        [Theory]
        [InlineData(Orientation.Horizontal)]
        [InlineData(Orientation.Vertical)]
        public void ANoteCreatedFromThePlotMenuStandsOnTheClickedPoint(Orientation orientation)
        {
            // The same check runs for both orientations of the fixture.
            using (var f = new GraphFixture(orientation))
            {
                f.Graph.EnabledManual = true;
                f.Graph.ManualEnables = ManualEnables.Message;
                var at = new Point(300, 200);
                f.Mouse("OnMouseDown", MouseButtons.Right, at);
                var plot = (PlotAreaFocus)f.Graph.FocusItem;
                // Item 0, Create, makes a percent note at the press point (300, 200).
                MenuItem(plot.ContextMenu, 0).PerformClick();
                plot.ContextMenu.Close();
                // The new note's box is centred above its point, and its percent is the 0..100 scale's value there.
                var note = (PercentMessageInfo)f.Graph.Messages.Single();
                var bounds = note.GetBounds();
                // Both checks allow one pixel either way.
                Assert.InRange(bounds.Bottom, at.Y - 1, at.Y + 1);
                Assert.InRange(bounds.Left + bounds.Width / 2, at.X - 1, at.X + 1);
                // The percent expected is the first value axis's value at the scale coordinate of
                // the press, within half a unit.
                var scaleValue = (float)f.Graph.AxisScales[0].GetValueOfClient(f.Graph.GetScalePoint(at));
                Assert.InRange(note.Value, scaleValue - 0.5f, scaleValue + 0.5f);
            }
        }

        [Fact]
        public void PropertyOfAPointNoteKeepsItAPointNote()
        {
            using (var f = new GraphFixture())
            {
                var note = Add(f, MessageType.Point, 40, Color.Cyan, m => ((PointMessageInfo)m).Point = 50);
                OpenProperty(f, note, dialog => ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick());
                // Accepting the dialog unchanged keeps the note a PointMessageInfo with its point
                // of 50.
                Assert.Equal(50, Assert.IsType<PointMessageInfo>(f.Graph.Messages.Single()).Point);
            }
        }

        [Fact]
        public void PropertyListsEachScaleByItsNumberAndName()
        {
            using (var f = new GraphFixture())
            {
                var note = Add(f, MessageType.Scale, 20, Color.Cyan, m => { ((ScaleMessageInfo)m).ScaleName = "P"; ((ScaleMessageInfo)m).Value = 10; });
                string text = null;
                OpenProperty(f, note, dialog => { text = dialog.Controls.Find("axisScaleComboBox", true).Single().Text; dialog.Close(); });
                // The scale named "P" is expected to show as its number followed by its name.
                Assert.Equal("[2、P]", text);
            }
        }
    }
}
