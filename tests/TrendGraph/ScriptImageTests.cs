/*
 * Checks script images and marker text on the graph. Script images are polylines of time and
 * percent points drawn in their own colour and width; a script with one point draws nothing.
 * Marker text is a message placed in its own collection, drawn like a note and hit as MarkerText.
 * Hiding a script image removes its colour from the plot area.
 */
using System;
using System.Drawing;
using NorroRio.ProjectARC.Controls.TrendGraph;
using Xunit;

namespace NorroRio.ProjectARC.Tests.TrendGraph
{
    public class ScriptImageTests
    {
        [Fact]
        public void ScriptImagesDrawPolylinesAtTimeAndPercentAndMarkerTextIsDrawn()
        {
            using (var f = new GraphFixture())
            {
                var t0 = GraphFixture.T0;
                // The lime script runs flat at 90 % from minute 10 to 50; the magenta script has
                // one point at minute 5.
                f.Graph.ScriptImages.Add(new ScriptMetaData(new[]
                {
                    new ScriptData(3, Color.Lime, new[] { new ScriptInfo(t0.AddMinutes(10), 90), new ScriptInfo(t0.AddMinutes(50), 90) }),
                    new ScriptData(3, Color.Magenta, new[] { new ScriptInfo(t0.AddMinutes(5), 10) }),
                }));
                var marker = MessageType.Percent.Create();
                f.Graph.MarkerText.Add(marker);
                marker.Text = "marker";
                marker.Time = t0.AddMinutes(30);
                marker.BackColor = Color.Cyan;
                ((PercentMessageInfo)marker).Value = 40;

                using (var image = f.Snap())
                {
                    var plot = f.Graph.PlotArea.GetBounds();
                    // Minute 20 lies inside the lime line's 10 to 50 minute range.
                    var left = f.PointOf(t0.AddMinutes(20), "T", 0).X;
                    // 90 % of the scale length up from the bottom of the plot.
                    var y = plot.Bottom - (int)(plot.Height * 0.9);
                    // An 8 px high strip at that column, centred on the 90 % height, must hold
                    // lime, allowing for the line's width of 3 and rounding.
                    Assert.True(GraphFixture.Count(image, Color.Lime, new Rectangle(left, y - 4, 1, 8)) > 0);
                    // One point draws no line.
                    Assert.Equal(0, GraphFixture.Count(image, Color.Magenta, plot));
                    var bounds = marker.GetBounds();
                    Assert.True(GraphFixture.Count(image, Color.Cyan, bounds) > bounds.Width * bounds.Height / 3);
                    // Exactly one of the hits at a point inside the marker is a MarkerText hit.
                    Assert.Equal(HitInfo.HitElements.MarkerText, Assert.Single(f.Graph.HitTest(new Point(bounds.X + 2, bounds.Y + 2)), r => r.Elements == HitInfo.HitElements.MarkerText).Elements);
                }

                f.Graph.ScriptImages[0].Visible = false;
                using (var image = f.Snap())
                {
                    Assert.Equal(0, GraphFixture.Count(image, Color.Lime, f.Graph.PlotArea.GetBounds()));
                }
            }
        }
    }
}
