// Stand-in for the ComponentOne C1FlexGrid grid control, which is not to be had:
// rows and columns. The first Fixed of them are headers, drawn grey and never selected.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public class Row
    {
        // Cells are kept by column object, so a removed and re-added column starts empty.
        readonly Dictionary<Column, Cell> _cells = new Dictionary<Column, Cell>();

        public CellStyle Style { get; set; }
        public bool Visible { get; set; } = true;

        internal Cell Cell(Column col)
        {
            Cell cell;
            if (!_cells.TryGetValue(col, out cell))
            {
                _cells[col] = cell = new Cell();
            }
            return cell;
        }
    }

    public class Column
    {
        CellStyle _style;

        public CellStyle Style
        {
            get { return _style ?? (_style = new CellStyle()); }
            set { _style = value; }
        }

        public CellStyle StyleDisplay
        {
            get { return Style; }
        }

        // Data value to the text shown.
        public IDictionary DataMap { get; set; }
        // Data value to the image shown.
        public IDictionary ImageMap { get; set; }
        public int Width { get; set; } = 80;
        public bool Visible { get; set; } = true;
    }

    internal class Cell
    {
        public object Data;
        public object UserData;
        public Image Image;
        public CellStyle Style;
    }

    public class RowCollection : Lines<Row>
    {
        internal RowCollection(C1FlexGrid grid) : base(grid) { }

        // Height of every row in pixels.
        public int DefaultSize { get; set; } = 18;
    }

    public class ColumnCollection : Lines<Column>
    {
        internal ColumnCollection(C1FlexGrid grid) : base(grid) { }
    }

    public abstract class Lines<T> where T : new()
    {
        readonly C1FlexGrid _grid;
        readonly List<T> _items = new List<T>();
        int _fixed;

        internal Lines(C1FlexGrid grid)
        {
            _grid = grid;
        }

        // Growing adds empty lines at the end; shrinking drops the last lines with their cells.
        public int Count
        {
            get { return _items.Count; }
            set
            {
                while (_items.Count < value)
                {
                    _items.Add(new T());
                }
                _items.RemoveRange(value, _items.Count - value);
                _grid.Changed();
            }
        }

        public int Fixed
        {
            get { return _fixed; }
            set
            {
                _fixed = value;
                _grid.Changed();
            }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }
    }
}
