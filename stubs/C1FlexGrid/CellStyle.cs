// Stand-in for the ComponentOne C1FlexGrid grid control, which is not to be had:
// cell styles. An empty colour means "taken from the next style": cell, row, column, then the grid.
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public class CellStyle
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public ImageAlignEnum ImageAlign { get; set; }
        public DisplayEnum Display { get; set; }
    }

    public class CellStyleCollection
    {
        public CellStyle Highlight { get; } = new CellStyle { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText };
        public CellStyle Focus { get; } = new CellStyle { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText };
    }
}
