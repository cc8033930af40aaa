/*
 * Drives the graph's manual mode through simulated mouse drags and key presses, and checks how
 * each press is taken. A press lands on a value axis, its inner edge, the time axis, the plot
 * area, a cursor or a message, and the asserts read back the axis range and width, the displayed
 * span, the cursor times, the note's time and the focus item. Each test starts from Manual() and
 * may narrow ManualEnables or CursorMode to check that elements left out are not taken. Screen
 * points come from the axes' own mapping, so the asserts do not depend on the fixture's pixel
 * size.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.TrendGraph;
using Xunit;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    public class ManualDragTests
    {
        /// <summary>
        /// Builds a fixture with manual mode on, every element enabled and cursors always enabled.
        /// Each test disposes the fixture it gets from here.
        /// </summary>
        static GraphFixture Manual()
        {
            var f = new GraphFixture();
            f.Graph.EnabledManual = true;
            f.Graph.ManualEnables = ManualEnables.All;
            f.Graph.CursorMode = CursorMode.AlwaysEnabled;
            return f;
        }

        [Fact]
        public void DraggingAValueAxisSetsItsRangeAndDraggingItsInnerEdgeSetsItsWidth()
        {
            using (var f = Manual())
            {
                var axis = f.Graph.AxisScales[0];
                // A point 20 px inside the axis's left edge lies on the scale body, not on the
                // edge that resizes it.
                var x = axis.GetBounds().Left + 20;
                // Pressing at the pixel of value 20 and releasing at the pixel of 60 sets the axis
                // range to the dragged values. Assert.Equal with 0 digits allows for pixel
                // rounding.
                f.Drag(new Point(x, (int)axis.GetPoint(20)), new Point(x, (int)axis.GetPoint(60)));
                Assert.Equal(20, (double)axis.Minimum, 0);
                Assert.Equal(60, (double)axis.Maximum, 0);

                var width = axis.Width;
                // Two pixels in from the right edge is taken as the resize edge, so a 30 px drag
                // widens the axis by exactly 30.
                var edge = new Point(axis.GetBounds().Right - 2, 100);
                f.Drag(edge, new Point(edge.X + 30, 100));
                Assert.Equal(width + 30, axis.Width);
            }
        }

        [Fact]
        public void DraggingTheTimeAxisShowsTheDraggedSpan()
        {
            using (var f = Manual())
            {
                var y = f.Graph.AxisTime.GetBounds().Top + 5;
                var from = f.PointOf(GraphFixture.T0.AddMinutes(10), "T", 0).X;
                var to = f.PointOf(GraphFixture.T0.AddMinutes(30), "T", 0).X;
                // The drag runs from the 30-minute pixel back to the 10-minute pixel, so a
                // right-to-left drag still gives the 20-minute span.
                f.Drag(new Point(to, y), new Point(from, y));
                // The span and start are read after a refresh; the asserts allow half a minute
                // either way.
                f.Refresh();
                Assert.InRange(f.Graph.AxisTime.Display.TotalMinutes, 19.5, 20.5);
                Assert.Equal(GraphFixture.T0.AddMinutes(10), f.Graph.GetDisplayStart(), TimeSpan.FromSeconds(30));
            }
        }

        [Fact]
        public void PlotAreaPressPlacesCursorAAndDragPlacesCursorBAndACursorDragMovesIt()
        {
            using (var f = Manual())
            {
                var a = f.PointOf(GraphFixture.T0.AddMinutes(10), "T", 50);
                var b = f.PointOf(GraphFixture.T0.AddMinutes(20), "T", 50);
                // The press places cursor A at the 10-minute point and the release places cursor B
                // at the 20-minute point.
                f.Drag(a, b);
                Assert.Equal(GraphFixture.T0.AddMinutes(10), f.Graph.Cursors.CursorA.Time.Value, TimeSpan.FromSeconds(10));
                Assert.Equal(GraphFixture.T0.AddMinutes(20), f.Graph.Cursors.CursorB.Time.Value, TimeSpan.FromSeconds(10));
                // Cursor times snap to the series interval.
                Assert.Equal(0, f.Graph.Cursors.CursorA.Time.Value.Second % 10);

                var c = f.PointOf(GraphFixture.T0.AddMinutes(40), "T", 50);
                // B's pixel is taken again from its time after snapping, so the next press lands
                // on cursor B itself and drags it rather than starting a new A-to-B pair.
                b = f.PointOf(f.Graph.Cursors.CursorB.Time.Value, "T", 50);
                f.Drag(b, c);
                Assert.Equal(GraphFixture.T0.AddMinutes(40), f.Graph.Cursors.CursorB.Time.Value, TimeSpan.FromSeconds(10));
                // Dragging a cursor leaves it focused, which is why the Delete key that follows
                // clears cursor B's time.
                Assert.IsType<CursorFocus>(f.Graph.FocusItem);
                GraphFixture.Call(f.Graph, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Null(f.Graph.Cursors.CursorB.Time);
            }
        }

        [Fact]
        public void ElementsLeftOutOfManualEnablesOrOnFocusCursorModeAreNotTaken()
        {
            using (var f = Manual())
            {
                // With only messages enabled, the axis drag below is not taken: the minimum stays
                // at its starting 0 and nothing gains focus.
                f.Graph.ManualEnables = ManualEnables.Message;
                var axis = f.Graph.AxisScales[0];
                var x = axis.GetBounds().Left + 20;
                f.Drag(new Point(x, (int)axis.GetPoint(20)), new Point(x, (int)axis.GetPoint(60)));
                Assert.Equal(0m, axis.Minimum);
                Assert.IsType<EmptyFocus>(f.Graph.FocusItem);

                f.Graph.ManualEnables = ManualEnables.All;
                // In OnFocus mode the first left press only focuses the plot area and places no
                // cursor.
                f.Graph.CursorMode = CursorMode.OnFocus;
                f.Mouse("OnMouseDown", MouseButtons.Left, f.PointOf(GraphFixture.T0.AddMinutes(10), "T", 50));
                Assert.Null(f.Graph.Cursors.CursorA.Time);
                Assert.IsType<PlotAreaFocus>(f.Graph.FocusItem);
            }
        }

        [Fact]
        public void DraggingFromOneMinorTickToAnotherSetsTheirValues()
        {
            using (var f = Manual())
            {
                var axis = f.Graph.AxisScales[0];
                // Dividing by five gives minor ticks between the major ones. Equality here is
                // exact: pressing on the first minor tick and releasing on the last sets the tick
                // values 4 and 96.
                axis.Divide = ScaleDivide.Five;
                f.Refresh();
                var x = axis.GetBounds().Left + 20;
                var minors = axis.GetMinorTicks(axis.GetMajorTicks()).ToArray();
                f.Drag(new Point(x, (int)minors.First().Point), new Point(x, (int)minors.Last().Point));
                Assert.Equal(4m, axis.Minimum);
                Assert.Equal(96m, axis.Maximum);
            }
        }

        [Fact]
        public void DraggingAMessageOnAnAxisShowingTheWholePeriodMovesItToTheReleaseTime()
        {
            using (var f = Manual())
            {
                // A zero display span is the setting the test treats as the axis showing the whole
                // period.
                f.Graph.AxisTime.Display = TimeSpan.Zero;
                var note = new PercentMessageInfo { Text = "note", Value = 50 };
                f.Graph.Messages.Add(note);
                note.Time = GraphFixture.T0.AddMinutes(20);
                f.Refresh();
                var bounds = note.GetBounds();
                var from = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
                // A press and release first focus the note, so the drag that follows moves it
                // instead of placing cursors.
                f.Mouse("OnMouseDown", MouseButtons.Left, from);
                f.Mouse("OnMouseUp", MouseButtons.Left, from);
                f.Drag(from, new Point(from.X + 100, from.Y));
                // The expected move is the time covered by the 100 pixels, read from the axis, so
                // it holds whatever the axis scale is; the assert allows 10 seconds.
                var span = f.Graph.AxisTime.GetTimeOfClient(from.X + 100) - f.Graph.AxisTime.GetTimeOfClient(from.X);
                Assert.Equal(GraphFixture.T0.AddMinutes(20) + span, note.Time, TimeSpan.FromSeconds(10));
            }
        }
    }
}
