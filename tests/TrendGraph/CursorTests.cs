/*
 * Checks trend graph cursors on a GraphFixture, whose two series hold 10 s samples over one hour:
 * where a cursor placed by time is drawn, which sample it reads, which samples lie between cursors
 * A and B, how GetStatus and the start and end cursors follow their order, and which times a
 * scrolled DataCount axis can show. Each test builds and disposes its own fixture.
 */
using System;
using System.Drawing;
using System.Linq;
using NorroRio.ProjectARC.Controls.TrendGraph;
using Xunit;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    public class CursorTests
    {
        [Fact]
        public void CursorsPlacedByTimeAreDrawnAndReadThePlotDataAtAndBetweenThem()
        {
            using (var f = new GraphFixture())
            {
                var t0 = GraphFixture.T0;
                f.Graph.Cursors.CursorA.Time = t0.AddMinutes(10).AddSeconds(3);
                f.Graph.Cursors.CursorB.Time = t0.AddMinutes(12);
                var custom = f.Graph.Cursors.Custom.Add("C");
                custom.Color = Color.Magenta;
                custom.Time = t0.AddMinutes(40);

                using (var image = f.Snap())
                {
                    var x = f.PointOf(custom.Time.Value, "T", 0).X;
                    // A magenta line through the custom cursor's time should colour more than 100
                    // pixels of the 3-pixel column around its x.
                    Assert.True(GraphFixture.Count(image, Color.Magenta, new Rectangle(x - 1, 0, 3, f.Graph.Height)) > 100);
                }

                // A cursor reads the sample nearest to its time, within half the series interval.
                var atA = f.Graph.Cursors.CursorA.GetPlotData();
                Assert.Equal(t0.AddMinutes(10), atA[f.Temperature].Time);
                // A at 10 min 3 s reads the 10 min sample, which is 3 s away and within the 5 s
                // half interval; that is sample 60, whose temperature is 60 % 100 = 60.
                Assert.Equal(60, atA[f.Temperature].Data);
                Assert.Equal(t0.AddMinutes(40), custom.GetPlotData()[f.Pressure].Time);

                // Between A and B each series gives the samples from A's sample to B's.
                var between = f.Graph.Cursors.GetPlotDatas();
                // From 10 min to 12 min in 10 s steps gives 120 / 10 + 1 = 13 samples, with both
                // ends included.
                Assert.Equal(13, between[f.Temperature].Count());
                Assert.Equal(t0.AddMinutes(10), between[f.Pressure].First().Time);
                Assert.Equal(t0.AddMinutes(12), between[f.Pressure].Last().Time);
            }
        }

        [Fact]
        public void CursorStatusOrdersTheCursorsAndReversedCursorsMayReverseTheData()
        {
            using (var f = new GraphFixture())
            {
                var cursors = f.Graph.Cursors;
                Assert.Equal(CursorStatus.None, cursors.GetStatus());
                Assert.Empty(cursors.GetPlotDatas()[f.Temperature]);

                cursors.CursorB.Time = GraphFixture.T0.AddMinutes(5);
                Assert.Equal(CursorStatus.CursorB, cursors.GetStatus());
                Assert.Same(cursors.CursorB, cursors.GetStartCursor());
                Assert.Single(cursors.GetPlotDatas()[f.Temperature]);

                cursors.CursorA.Time = GraphFixture.T0.AddMinutes(6);
                // A now lies after B, so the status is Reversed and the earlier B stays the start
                // cursor.
                Assert.Equal(CursorStatus.Reversed, cursors.GetStatus());
                Assert.Same(cursors.CursorB, cursors.GetStartCursor());
                Assert.Same(cursors.CursorA, cursors.GetEndCursor());
                Assert.Equal(GraphFixture.T0.AddMinutes(5), cursors.GetPlotDatas()[f.Temperature].First().Time);
                // With true the data begins at A's 6 min sample instead of B's.
                Assert.Equal(GraphFixture.T0.AddMinutes(6), cursors.GetPlotDatas(true)[f.Temperature].First().Time);

                cursors.CursorB.Time = cursors.CursorA.Time;
                Assert.Equal(CursorStatus.SameTime, cursors.GetStatus());
                // Even at the same time, the start and end are still the two separate cursors.
                Assert.NotSame(cursors.GetStartCursor(), cursors.GetEndCursor());
            }
        }

        [Fact]
        public void ACursorAwayFromAnySampleReadsNothingAndCustomNamesAreUnique()
        {
            using (var f = new GraphFixture())
            {
                f.Graph.Cursors.CursorA.Time = GraphFixture.T0.AddHours(3);
                // Three hours lies past the last sample at one hour, so no sample is within half
                // an interval and the read gives null.
                Assert.Null(f.Graph.Cursors.CursorA.GetPlotData()[f.Temperature]);
                f.Graph.Cursors.Custom.Add("X");
                Assert.Throws<ArgumentException>(() => f.Graph.Cursors.Custom.Add("X"));
            }
        }

        [Fact]
        public void OnAScrolledDataCountAxisTimesReadAsShownByTheTimeThatIsScrolledPast()
        {
            using (var f = new GraphFixture())
            {
                var axis = f.Graph.AxisTime;
                f.ScrollDataCountAxis();
                var times = new[] { GraphFixture.T0.AddMinutes(5), f.Graph.GetDisplayEnd().AddMinutes(-1) };
                // The 5 min time lies before the scrolled start and the other a minute before the
                // display end; the single and array overloads must agree.
                Assert.Equal(new[] { false, true }, times.Select(axis.CanDisplayOfOffset));
                Assert.Equal(new[] { false, true }, axis.CanDisplayOfOffset(times));
            }
        }
    }
}
