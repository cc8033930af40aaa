/*
 * These tests drive the trend graph through GraphFixture, which supplies a graph holding a red
 * Temperature series on scale axis "T" and a blue Pressure series. The fixture renders the graph
 * to an image with Snap, counts pixels of one colour inside a rectangle with Count, and maps a
 * time, axis name and value to a client point with PointOf. Each test changes axis, series or
 * marker settings, then checks layout bounds, point mapping, the displayed time range or drawn
 * pixels. Pixel checks are lower bounds rather than exact counts.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.TrendGraph;
using Xunit;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    public class TrendGraphTests
    {
        [Fact]
        public void GraphDrawsAxesSeriesAlarmMarkersAndGridIntoItsImage()
        {
            using (var f = new GraphFixture())
            {
                f.Temperature.Markers.Alarm2.Style = MarkerStyle.FillSquare;
                f.Temperature.Markers.Alarm2.Color = Color.Lime;
                // The second flag marks this sample for the second alarm, so its marker is drawn
                // as a lime filled square at minute 61.
                f.Temperature.PlotData.Add(GraphFixture.T0.AddMinutes(61), 50, false, true, false, false);
                // The end time and display span are both 62 minutes, so the minute-61 alarm point
                // falls inside the visible range.
                f.Graph.AxisTime.EndTime = GraphFixture.T0.AddMinutes(62);
                f.Graph.AxisTime.Display = TimeSpan.FromMinutes(62);
                f.Graph.Rule.AxisScaleName = "T";
                f.Graph.Rule.MajorScaleColor = Color.Orange;

                using (var image = f.Snap())
                {
                    var plot = f.Graph.PlotArea.GetBounds();
                    Assert.True(GraphFixture.Count(image, Color.Red, plot) > 100);
                    Assert.True(GraphFixture.Count(image, Color.Blue, plot) > 100);
                    Assert.True(GraphFixture.Count(image, Color.Orange, plot) > 100);
                    var alarm = f.PointOf(GraphFixture.T0.AddMinutes(61), "T", 50);
                    // This searches a 12×12 box centred on the alarm point and needs more than 4
                    // lime pixels, which allows for how the marker is placed and sized.
                    Assert.True(GraphFixture.Count(image, Color.Lime, new Rectangle(alarm.X - 6, alarm.Y - 6, 12, 12)) > 4);
                    // The value axes sit left and right of the plot area, the time axis under it.
                    Assert.True(f.Graph.AxisScales[0].GetBounds().Right <= plot.Left);
                    Assert.True(f.Graph.AxisScales[1].GetBounds().Left >= plot.Right);
                    Assert.True(f.Graph.AxisTime.GetBounds().Top >= plot.Bottom);
                }

                // A series put in place of another through the indexer is drawn in its place.
                var level = new Series { Name = "Level", AxisScaleName = "T", Color = Color.Green, EqualInterval = TimeSpan.FromSeconds(10) };
                // There are 361 samples at 10 s steps, from 0 to 3600 s, so the replacement line
                // spans a full hour at the constant value 50.
                for (var i = 0; i <= 360; i++)
                {
                    level.PlotData.Add(GraphFixture.T0.AddSeconds(10 * i), 50);
                }
                f.Graph.Series[0] = level;
                using (var image = f.Snap())
                {
                    Assert.True(GraphFixture.Count(image, Color.Green, f.Graph.PlotArea.GetBounds()) > 100);
                    // No red pixels may remain, so the replaced series must be dropped, not drawn
                    // alongside the new one.
                    Assert.Equal(0, GraphFixture.Count(image, Color.Red, f.Graph.PlotArea.GetBounds()));
                }
            }
        }

        [Fact]
        public void NormalAxisIsLinearAndLogarithmicAxisPutsEachDecadeAtEqualSteps()
        {
            using (var f = new GraphFixture())
            {
                var normal = f.Graph.AxisScales[0];
                var bounds = normal.GetAxisBounds();
                // On the normal axis, 0 maps to the bottom edge, 100 to the top edge and 50 to the
                // middle. The precision argument 0 compares the points after rounding to whole
                // pixels.
                Assert.Equal(bounds.Bottom, normal.GetPoint(0), 0);
                Assert.Equal(bounds.Top, normal.GetPoint(100), 0);
                Assert.Equal((bounds.Top + bounds.Bottom) / 2f, normal.GetPoint(50), 0);
                // Turning a value into a point and back must give the value again, here 25 after
                // rounding.
                Assert.Equal(25m, Math.Round(normal.GetValueOfClient(normal.GetPoint(25))));

                var log = f.Graph.AxisScales[1];
                var p1 = log.GetPoint(1);
                var p10 = log.GetPoint(10);
                var p100 = log.GetPoint(100);
                // Each decade (1 to 10, then 10 to 100) must take the same number of pixels,
                // compared to one decimal place.
                Assert.Equal(p1 - p10, p10 - p100, 1);
                Assert.Equal(100.0, (double)log.GetValueOfClient(p100), 0);
                // A value with no logarithm goes to the minimum end.
                Assert.Equal(p1, log.GetPoint(0), 0);

                // Ends given the other way round map points back to the same values.
                normal.Minimum = 100;
                normal.Maximum = 0;
                // With Minimum 100 and Maximum 0 the direction flips, but the round trip must
                // still return 25.
                Assert.Equal(25m, Math.Round(normal.GetValueOfClient(normal.GetPoint(25))));
                log.Minimum = 1000;
                log.Maximum = 1;
                Assert.Equal(100.0, (double)log.GetValueOfClient(log.GetPoint(100)), 0);
            }
        }

        [Fact]
        public void DataCountAxisTakesOneSamplePerPixelAndScrollsToItsEnd()
        {
            using (var f = new GraphFixture())
            {
                f.Graph.AxisTime.AxisType = AxisTimeType.DataCount;
                f.Graph.AxisTime.DataInterval = TimeSpan.FromSeconds(10);
                // Each of the 2000 samples takes 10 s, so the whole data covers 20000 s.
                f.Graph.AxisTime.DataCount = 2000;
                f.Refresh();
                var length = f.Graph.AxisTime.GetAxisBounds().Width;
                Assert.Equal(GraphFixture.T0, f.Graph.GetDisplayStart());
                // One sample per pixel means the visible end is the start plus 10 s times the axis
                // width in pixels. For example, a 500-pixel axis ends at T0 + 5000 s.
                Assert.Equal(GraphFixture.T0.AddSeconds(10 * length), f.Graph.GetDisplayEnd());

                f.Graph.ScrollToEnd();
                // Pending window messages are pumped so that any work queued by the scroll runs
                // before the end is read.
                Application.DoEvents();
                // After the scroll the visible end is the last sample: 2000 × 10 s = 20000 s after
                // T0.
                Assert.Equal(GraphFixture.T0.AddSeconds(10 * 2000), f.Graph.GetDisplayEnd());
                f.Graph.ScrollToStart();
                Assert.Equal(GraphFixture.T0, f.Graph.GetDisplayStart());
            }
        }

        [Fact]
        public void TimeSpanAxisShowsItsDisplaySpanAndScrollsToATime()
        {
            using (var f = new GraphFixture())
            {
                f.Graph.AxisTime.Display = TimeSpan.FromMinutes(20);
                f.Refresh();
                Assert.Equal(GraphFixture.T0.AddMinutes(20), f.Graph.GetDisplayEnd());
                // Twenty visible minutes of the fixture's hour of data leave room to scroll, so
                // the scroll maximum must be above zero.
                Assert.True(f.Graph.ScrollMaximum > 0);

                f.Graph.ScrollTo(GraphFixture.T0.AddMinutes(30));
                // The start may land within 10 s of the target rather than exactly on it.
                Assert.Equal(GraphFixture.T0.AddMinutes(30), f.Graph.GetDisplayStart(), TimeSpan.FromSeconds(10));
                f.Graph.ScrollToCenter(GraphFixture.T0.AddMinutes(30));
                // Centring on minute 30 with a 20-minute span puts the start at 30 − 10 = minute
                // 20.
                Assert.Equal(GraphFixture.T0.AddMinutes(20), f.Graph.GetDisplayStart(), TimeSpan.FromSeconds(10));
                // A scroll past the end stops at the last position.
                f.Graph.ScrollTo(GraphFixture.T0.AddHours(5));
                // A request to start at hour 5 is held back so that the window ends at T0 + 1 h,
                // which puts its start near minute 40.
                Assert.Equal(GraphFixture.T0.AddHours(1), f.Graph.GetDisplayEnd(), TimeSpan.FromSeconds(10));
            }
        }

        [Fact]
        public void ATimeAxisWithNoGraphListeningTakesItsTypeStartAndCount()
        {
            var axis = new AxisTime(new NorroRio.ProjectARC.Controls.TrendGraph.TrendGraph());
            axis.AxisType = AxisTimeType.DataCount;
            axis.StartTime = GraphFixture.T0;
            axis.DataCount = 10;

            // No interval is set, so the expected ten-minute end means one minute per sample: 10 ×
            // 1 min after T0.
            Assert.Equal(GraphFixture.T0.AddMinutes(10), axis.GetNormalizeEnd());
        }

        [Fact]
        public void VerticalGraphPutsTheTimeAxisLeftAndTheValueAxesAboveAndBelow()
        {
            using (var f = new GraphFixture(Orientation.Vertical))
            {
                var plot = f.Graph.PlotArea.GetBounds();
                Assert.True(f.Graph.AxisTime.GetBounds().Right <= plot.Left);
                Assert.True(f.Graph.AxisScales[0].GetBounds().Bottom <= plot.Top);
                Assert.True(f.Graph.AxisScales[1].GetBounds().Top >= plot.Bottom);
                // Time runs up from the bottom and values run left to right.
                var early = f.PointOf(GraphFixture.T0.AddMinutes(10), "T", 20);
                var late = f.PointOf(GraphFixture.T0.AddMinutes(50), "T", 80);
                // An earlier time sits lower on screen (larger Y), and a larger value sits further
                // right (larger X).
                Assert.True(early.Y > late.Y && early.X < late.X);
                using (var image = f.Snap())
                {
                    Assert.True(GraphFixture.Count(image, Color.Red, plot) > 100);
                }
            }
        }

        [Fact]
        public void AxesThatDoNotFitAreHiddenAndDisabledAxesTakeNoRoom()
        {
            using (var f = new GraphFixture())
            {
                f.Graph.AxisScales[1].Enabled = false;
                f.Refresh();
                // With the right axis disabled, the plot area reaches the control's last pixel
                // column, so its Right is one less than Width.
                Assert.Equal(f.Graph.Width, f.Graph.PlotArea.GetBounds().Right + 1);
                f.Graph.AxisScales[1].Enabled = true;
                // A 790-pixel axis cannot fit beside the plot, so it is hidden and the plot again
                // takes the full width, while the left axis keeps its place.
                f.Graph.AxisScales[1].Width = 790;
                f.Refresh();
                Assert.Equal(f.Graph.Width, f.Graph.PlotArea.GetBounds().Right + 1);
                Assert.True(f.Graph.AxisScales[0].GetBounds().Right <= f.Graph.PlotArea.GetBounds().Left);
            }
        }

        [Fact]
        public void TheAlarmMarkerOfHighestPriorityWinsOverTheNormalMarker()
        {
            var markers = new Series().Markers;
            var time = GraphFixture.T0;
            // A sample with no alarm flags gets the Normal marker.
            Assert.Same(markers.Normal, markers.GetMarker(new PlotData(time, 1)));
            // When the second and fourth alarm flags are both set, Alarm2 wins under the default
            // priorities.
            Assert.Same(markers.Alarm2, markers.GetMarker(new PlotData(time, 1, false, true, false, true)));
            markers.Alarm4.Priority = 9;
            // Raising Alarm4's priority to 9 makes it win for the same flags, so the higher
            // Priority value decides.
            Assert.Same(markers.Alarm4, markers.GetMarker(new PlotData(time, 1, false, true, false, true)));
        }

        [Fact]
        public void SeriesLineBreaksAtAMissingValue()
        {
            using (var f = new GraphFixture())
            {
                f.Graph.Series.Remove(f.Pressure);
                f.Temperature.PlotData.Clear();
                for (var i = 0; i <= 360; i++)
                {
                    // Samples 170 to 190 (1700 s to 1900 s) are NaN, so minute 30 (sample 180)
                    // falls in the gap, while minute 10 (sample 60) does not.
                    f.Temperature.PlotData.Add(GraphFixture.T0.AddSeconds(10 * i), i >= 170 && i <= 190 ? double.NaN : 50);
                }
                using (var image = f.Snap())
                {
                    var p = f.PointOf(GraphFixture.T0.AddMinutes(10), "T", 50);
                    var gap = f.PointOf(GraphFixture.T0.AddMinutes(30), "T", 50);
                    // A 1-pixel-wide, 5-pixel-high column centred on the line height must hold red
                    // at minute 10 and none at minute 30.
                    Assert.True(GraphFixture.Count(image, Color.Red, new Rectangle(p.X, p.Y - 2, 1, 5)) > 0);
                    Assert.Equal(0, GraphFixture.Count(image, Color.Red, new Rectangle(gap.X, gap.Y - 2, 1, 5)));
                }
            }
        }

        [Fact]
        public void CulledSeriesIsDrawnOnEveryPaint()
        {
            using (var f = new GraphFixture())
            {
                // Culling is switched on for the whole series collection, and the line must still
                // appear in the snapped image.
                f.Graph.Series.IsCull = true;
                using (var image = f.Snap())
                {
                    Assert.True(GraphFixture.Count(image, Color.Red, f.Graph.PlotArea.GetBounds()) > 100);
                }
            }
        }

        [Fact]
        public void CulledVerticalSeriesKeepsTheLineOfAFlatSeries()
        {
            using (var f = new GraphFixture(Orientation.Vertical))
            {
                f.Graph.Series.IsCull = true;
                using (var image = f.Snap())
                {
                    // The pressure stays at 10, so its line runs straight along the time axis.
                    Assert.True(GraphFixture.Count(image, Color.Blue, f.Graph.PlotArea.GetBounds()) > 100);
                }
            }
        }
    }
}
