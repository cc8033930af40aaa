// Stand-in for the ComponentOne C1FlexGrid grid control, which is not to be had:
// a rectangle of cells (both ends inclusive), the merged ranges, and the answer of a hit test.
using System;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    public struct CellRange
    {
        readonly C1FlexGrid _grid;
        public int r1, c1, r2, c2;

        internal CellRange(C1FlexGrid grid, int topRow, int leftCol, int bottomRow, int rightCol)
        {
            _grid = grid;
            r1 = topRow;
            c1 = leftCol;
            r2 = bottomRow;
            c2 = rightCol;
        }

        // Reads the style of the top left cell; setting gives every cell of the range the style.
        public CellStyle Style
        {
            get { return _grid.GetCell(r1, c1).Style; }
            set
            {
                C1FlexGrid grid = _grid;
                ForEach((r, c) => grid.GetCell(r, c).Style = value);
            }
        }

        public bool Contains(int row, int col)
        {
            return r1 <= row && row <= r2 && c1 <= col && col <= c2;
        }

        internal void ForEach(Action<int, int> action)
        {
            for (int r = r1; r <= r2; r++)
            {
                for (int c = c1; c <= c2; c++)
                {
                    action(r, c);
                }
            }
            _grid.Changed();
        }
    }

    // Each range is drawn as one cell showing its top left cell.
    public class CellRangeCollection : List<CellRange>
    {
    }

    public struct HitTestInfo
    {
        public HitTestTypeEnum Type { get; internal set; }
        public int Row { get; internal set; }
        public int Column { get; internal set; }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; }
        public int Col { get; }
    }
}
