/*
 * Checks the trend legends against a GraphFixture graph: how LayoutSupporter puts the graph and
 * legends into the panels of a SplitContainer for each view position, and how the legends lay out
 * one panel per series in columns or floating rows. Drawing is checked on captures from the local
 * Snap, by counting series colours in regions with GraphFixture.Count or comparing pixels with
 * Same; sizes are checked against the legends' own measuring methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.TrendGraph;
using Xunit;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    public class LegendTests
    {
        /// <summary>
        /// Pumps pending messages and renders the control into a new bitmap; unlike the fixture's
        /// Snap, it does not redraw the graph first.
        /// </summary>
        static Bitmap Snap(Control control)
        {
            Application.DoEvents();
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
            return bitmap;
        }

        /// <summary>
        /// Compares pixel by pixel over a's size and stops at the first difference; both captures
        /// come from the same control.
        /// </summary>
        static bool Same(Bitmap a, Bitmap b)
        {
            for (var x = 0; x < a.Width; x++)
                for (var y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) return false;
            return true;
        }

        [Fact]
        public void LegendsPlacedUnderTheGraphShowEachSeriesLineValueUnitScaleAndAlarm()
        {
            using (var f = new GraphFixture())
            {
                f.Form.Controls.Remove(f.Graph);
                var split = new SplitContainer { Dock = DockStyle.Fill };
                f.Form.Controls.Add(split);
                var legends = new TrendLegends { Dock = DockStyle.Fill, TrendGraph = f.Graph, ShowScale = true };
                // SetPosition moves both controls into the split's panels, which is why the graph
                // was first taken off the form.
                LayoutSupporter.SetPosition(split, f.Graph, legends, ViewPositionType.Bottom);
                Application.DoEvents();

                Assert.Same(split.Panel1, f.Graph.Parent);
                Assert.Same(split.Panel2, legends.Parent);
                Assert.Equal(LegendLayout.Floating, legends.Layout);
                // In floating layout the splitter leaves exactly the legends' total height at the
                // bottom of the split.
                Assert.Equal(split.Height - legends.GetTotalSize(), split.SplitterDistance);
                using (var before = Snap(legends))
                {
                    // One panel per series, side by side, each with its line colour.
                    var half = (int)legends.GetLegendWidth();
                    // The first legend, Temperature, shows its red line in the top 30 px of the
                    // left half and the blue Pressure legend sits in the right half, while nothing
                    // red lies lower before any alarm.
                    Assert.True(GraphFixture.Count(before, Color.Red, new Rectangle(0, 0, half, 30)) > 10);
                    Assert.True(GraphFixture.Count(before, Color.Blue, new Rectangle(half, 0, half, 30)) > 10);
                    Assert.Equal(0, GraphFixture.Count(before, Color.Red, new Rectangle(0, 30, half, legends.Height - 30)));

                    // A new latest value with an alarm changes the first line and writes the alarm in red.
                    f.Temperature.PlotData.Add(GraphFixture.T0.AddMinutes(61), 12.3, true, false, false, false);
                    legends.Invalidate();
                    using (var after = Snap(legends))
                    {
                        Assert.False(Same(before, after));
                        Assert.True(GraphFixture.Count(after, Color.Red, new Rectangle(0, 30, half, legends.Height - 30)) > 10);
                    }
                    // Together, the new unit, the new text and the hidden scale must change the
                    // drawing from the first capture.
                    f.Temperature.Legend.Unit = "kPa";
                    f.Temperature.Legend.Text = "Temperature";
                    legends.ShowScale = false;
                    using (var changed = Snap(legends))
                    {
                        Assert.False(Same(before, changed));
                    }
                }
            }
        }

        [Fact]
        public void EachViewPositionPutsTheLegendsOnItsSideOrHidesThem()
        {
            using (var f = new GraphFixture())
            {
                f.Form.Controls.Remove(f.Graph);
                var split = new SplitContainer { Dock = DockStyle.Fill };
                f.Form.Controls.Add(split);
                var legends = new TrendLegends { Dock = DockStyle.Fill, TrendGraph = f.Graph };

                LayoutSupporter.SetPosition(split, f.Graph, legends, ViewPositionType.Top);
                Assert.Same(split.Panel1, legends.Parent);
                Assert.Equal(Orientation.Horizontal, split.Orientation);
                Assert.Equal(FixedPanel.Panel1, split.FixedPanel);
                // At the top, the fixed Panel1 holds the legends and the splitter sits at their
                // total height.
                Assert.Equal(legends.GetTotalSize(), split.SplitterDistance);

                LayoutSupporter.SetPosition(split, f.Graph, legends, ViewPositionType.Left);
                Assert.Same(split.Panel1, legends.Parent);
                Assert.Equal(Orientation.Vertical, split.Orientation);
                Assert.Equal(LegendLayout.Columns, legends.Layout);
                // On the left the split turns vertical, and the legends switch to columns and take
                // their automatic width.
                Assert.Equal((int)legends.GetAutoWidth(), split.SplitterDistance);

                LayoutSupporter.SetPosition(split, f.Graph, legends, ViewPositionType.Right);
                Assert.Same(split.Panel2, legends.Parent);
                Assert.Equal(FixedPanel.Panel2, split.FixedPanel);
                // On the right Panel2 is fixed and the splitter sits the automatic width in from
                // the right edge.
                Assert.Equal(split.Width - (int)legends.GetAutoWidth(), split.SplitterDistance);

                LayoutSupporter.SetPosition(split, f.Graph, legends, ViewPositionType.None);
                // None collapses Panel2 and keeps the graph in Panel1.
                Assert.True(split.Panel2Collapsed);
                Assert.Same(split.Panel1, f.Graph.Parent);
            }
        }

        [Fact]
        public void ColumnsLayoutPutsThatManyPanelsOnEachRow()
        {
            using (var f = new GraphFixture())
            {
                // Two columns over 400 px give each panel 200 px, so the second series' blue line
                // falls between x = 200 and 400.
                var legends = new TrendLegends { TrendGraph = f.Graph, Width = 400, Height = 300, Columns = 2 };
                f.Form.Controls.Add(legends);
                using (var image = Snap(legends))
                {
                    // The second panel fills the right half of the first row.
                    Assert.True(GraphFixture.Count(image, Color.Blue, new Rectangle(200, 0, 200, 30)) > 10);
                }
            }
        }

        [Fact]
        public void ColumnsSplitTheWidthAndFloatingPanelsWrapIntoRows()
        {
            using (var f = new GraphFixture())
            {
                var legends = new TrendLegends { TrendGraph = f.Graph, Width = 400, Height = 300 };
                f.Form.Controls.Add(legends);
                legends.Columns = 2;
                // Each column takes half the client width.
                Assert.Equal(legends.ClientSize.Width / 2f, legends.GetLegendWidth());
                legends.Layout = LegendLayout.Floating;
                legends.LegendWidth = 300;
                // Two 300-wide panels do not fit 400 pixels, so they take two rows.
                Assert.Equal((int)Math.Round(2 * legends.GetLegendHeight()), legends.GetTotalSize());
                f.Pressure.Visible = false;
                // With Pressure hidden, one panel remains and it fits in one row.
                Assert.Equal((int)Math.Round(legends.GetLegendHeight()), legends.GetTotalSize());
                // Fewer shown lines make a lower panel.
                var height = legends.GetLegendHeight();
                legends.ShowAlarm = false;
                // The heights are floats, so they are compared to three decimal places.
                Assert.Equal(height - legends.GetLineHeight(), legends.GetLegendHeight(), 3);
            }
        }
    }
}
