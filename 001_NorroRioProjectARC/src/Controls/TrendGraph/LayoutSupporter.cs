/*
 * Places a trend graph and its legend into the two panels of a SplitContainer. For the requested
 * side it sets the orientation, the panel that stays fixed when the container resizes, and the
 * splitter position. Top and Bottom stack the panels with a floating legend and size the split by
 * the legend's total height. Left and Right set them side by side with a column legend and size
 * the split by its automatic width. None, or any unlisted value, collapses the legend panel.
 * Adding a control to a panel's Controls removes it from its previous parent, so repeated calls
 * move the same controls.
 */
using System.Windows.Forms;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class LayoutSupporter
    {
        /// <summary>
        /// The legend's side decides which panel is fixed, so only the graph grows or shrinks when
        /// the container is resized.
        /// </summary>
        public static void SetPosition(SplitContainer splitContainer, TrendGraph trendGraph, TrendLegends trendLegends, ViewPositionType direction)
        {
            switch (direction)
            {
                case ViewPositionType.Top:
                    splitContainer.Orientation = Orientation.Horizontal;
                    splitContainer.Panel1.Controls.Add(trendLegends);
                    splitContainer.Panel2.Controls.Add(trendGraph);
                    splitContainer.Panel2Collapsed = false;
                    splitContainer.FixedPanel = FixedPanel.Panel1;

                    // The floating panel width is set before the switch to Floating and before the
                    // total size is measured.
                    trendLegends.AutoFloatingPanelWidth();
                    trendLegends.Layout = LegendLayout.Floating;
                    // Example: a legend total size of 60 with Panel1 vertical padding of 4+4 puts
                    // the splitter at 68.
                    splitContainer.SplitterDistance = trendLegends.GetTotalSize() + splitContainer.Panel1.Padding.Vertical;
                    break;

                case ViewPositionType.Left:
                    splitContainer.Orientation = Orientation.Vertical;
                    splitContainer.Panel1.Controls.Add(trendLegends);
                    splitContainer.Panel2.Controls.Add(trendGraph);
                    splitContainer.Panel2Collapsed = false;
                    splitContainer.FixedPanel = FixedPanel.Panel1;

                    trendLegends.Layout = LegendLayout.Columns;
                    // The automatic width is truncated to int before Panel1's horizontal padding
                    // is added.
                    splitContainer.SplitterDistance = (int)trendLegends.GetAutoWidth() + splitContainer.Panel1.Padding.Horizontal;
                    break;

                case ViewPositionType.Right:
                    splitContainer.Orientation = Orientation.Vertical;
                    splitContainer.Panel1.Controls.Add(trendGraph);
                    splitContainer.Panel2.Controls.Add(trendLegends);
                    splitContainer.Panel2Collapsed = false;
                    splitContainer.FixedPanel = FixedPanel.Panel2;

                    trendLegends.Layout = LegendLayout.Columns;
                    // SplitterDistance is measured from the left edge. With a width of 800, an
                    // auto width of 150.7 (truncated to 150) and padding 10, the splitter sits at
                    // 640.
                    splitContainer.SplitterDistance = splitContainer.Width - (int)trendLegends.GetAutoWidth() - splitContainer.Panel1.Padding.Horizontal;
                    break;

                case ViewPositionType.Bottom:
                    splitContainer.Orientation = Orientation.Horizontal;
                    splitContainer.Panel1.Controls.Add(trendGraph);
                    splitContainer.Panel2.Controls.Add(trendLegends);
                    splitContainer.Panel2Collapsed = false;
                    splitContainer.FixedPanel = FixedPanel.Panel2;

                    trendLegends.AutoFloatingPanelWidth();
                    trendLegends.Layout = LegendLayout.Floating;
                    // Measured from the top: a height of 500, a total size of 60 and padding 8
                    // give 432.
                    splitContainer.SplitterDistance = (splitContainer.Height - trendLegends.GetTotalSize() - splitContainer.Panel1.Padding.Vertical);
                    break;

                case ViewPositionType.None:
                default:
                    splitContainer.Orientation = Orientation.Vertical;
                    splitContainer.Panel1.Controls.Add(trendGraph);
                    splitContainer.Panel2.Controls.Add(trendLegends);
                    // Only the collapse changes here; FixedPanel and SplitterDistance keep their
                    // earlier values.
                    splitContainer.Panel2Collapsed = true;
                    break;
            }
        }
    }
}
