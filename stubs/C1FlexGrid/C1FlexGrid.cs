// Stand-in for the ComponentOne C1FlexGrid grid control, which is not to be had:
// a plain grid of rows and columns holding cell data, user data, images and styles. It draws its
// shown cells, selects the row that is clicked or moved to with the arrow keys, and scrolls rows
// with the mouse wheel. It does no editing, sorting or resizing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : Control, ISupportInitialize
    {
        int _row = -1;
        int _col = -1;
        int _topRow;
        int _updating;
        Point _mouseCell = new Point(-1, -1);

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
            Rows.Count = 50;
            Rows.Fixed = 1;
            Cols.Count = 10;
            Cols.Fixed = 1;
        }

        public RowCollection Rows { get; }
        public ColumnCollection Cols { get; }
        public CellStyleCollection Styles { get; } = new CellStyleCollection();
        public CellRangeCollection MergedRanges { get; } = new CellRangeCollection();
        public AllowResizingEnum AllowResizing { get; set; }
        public SelectionModeEnum SelectionMode { get; set; }
        public ShowSortPositionEnum ShowSortPosition { get; set; }
        public ScrollFlags ScrollOptions { get; set; }
        /// <summary>
        /// ScrollBars is only stored: this stub draws no scroll bars, while the real grid shows
        /// them as set.
        /// </summary>
        public ScrollBars ScrollBars { get; set; }

        public event RowColEventHandler MouseEnterCell;

        /// <summary>
        /// The column layout, as a form's .resx gives it:
        /// "fixed;Caption,Width,Visible;Caption,Width,Visible;...". The first field is Cols.Fixed;
        /// each further field is one column: its caption (written into row 0 when there is a
        /// fixed row), its width in pixels and True or False. Cols.Count becomes the number of
        /// column fields. Example: "1;No.,40,True;Name,160,True;Alarm,60,False".
        /// </summary>
        public string ColumnInfo
        {
            get
            {
                var fields = Enumerable.Range(0, Cols.Count).Select(c => string.Join(",", Rows.Fixed > 0 ? GetData(0, c) : null, Cols[c].Width, Cols[c].Visible));
                return string.Join(";", new[] { Cols.Fixed.ToString() }.Concat(fields));
            }
            set
            {
                string[] fields = value.Split(';');
                Cols.Count = fields.Length - 1;
                Cols.Fixed = int.Parse(fields[0]);
                for (int c = 0; c < Cols.Count; c++)
                {
                    string[] parts = fields[c + 1].Split(',');
                    Cols[c].Width = int.Parse(parts[1]);
                    Cols[c].Visible = bool.Parse(parts[2]);
                    if (Rows.Fixed > 0)
                    {
                        SetData(0, c, parts[0]);
                    }
                }
            }
        }

        /// <summary>The current row; -1 when there is none. Setting it scrolls the row into view.</summary>
        public int Row
        {
            get { return _row; }
            set
            {
                _row = value;
                if (value >= Rows.Fixed && value < _topRow)
                {
                    _topRow = value;
                }
                while (_topRow < value && !RowTops().Any(p => p.Key == value && p.Value + Rows.DefaultSize <= ClientSize.Height))
                {
                    _topRow++;
                }
                Invalidate();
            }
        }

        public int Col
        {
            get { return _col; }
            set
            {
                _col = value;
                Invalidate();
            }
        }

        public object GetData(int row, int col) { return GetCell(row, col).Data; }
        public void SetData(int row, int col, object value) { GetCell(row, col).Data = value; Changed(); }
        public void SetData(CellRange range, object value) { range.ForEach((r, c) => GetCell(r, c).Data = value); }
        public object GetUserData(int row, int col) { return GetCell(row, col).UserData; }
        public void SetUserData(int row, int col, object value) { GetCell(row, col).UserData = value; }
        public Image GetCellImage(int row, int col) { return GetCell(row, col).Image; }
        public void SetCellImage(int row, int col, Image image) { GetCell(row, col).Image = image; Changed(); }

        /// <summary>The text shown: the column's DataMap entry for the data, or the data as text.</summary>
        public string GetDataDisplay(int row, int col)
        {
            object data = GetData(row, col);
            IDictionary map = Cols[col].DataMap;
            return Convert.ToString(data != null && map != null && map.Contains(data) ? map[data] : data);
        }

        public CellRange GetCellRange(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            return new CellRange(this, topRow, leftCol, bottomRow, rightCol);
        }

        /// <summary>Clears the chosen parts of the cells; clearing the style also removes the cell images.</summary>
        public void Clear(ClearFlags flags, int topRow, int leftCol, int bottomRow, int rightCol)
        {
            GetCellRange(topRow, leftCol, bottomRow, rightCol).ForEach((r, c) =>
            {
                Cell cell = GetCell(r, c);
                if ((flags & ClearFlags.Content) != 0) cell.Data = null;
                if ((flags & ClearFlags.UserData) != 0) cell.UserData = null;
                if ((flags & ClearFlags.Style) != 0)
                {
                    cell.Style = null;
                    cell.Image = null;
                }
            });
        }

        /// <summary>What lies under the mouse pointer.</summary>
        public HitTestInfo HitTest()
        {
            return HitTest(PointToClient(MousePosition));
        }

        public void BeginUpdate() { _updating++; }
        public void EndUpdate() { _updating--; Changed(); }
        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }

        internal Cell GetCell(int row, int col)
        {
            return Rows[row].Cell(Cols[col]);
        }

        // Keeps the current row and column on a data line after the counts change, and redraws.
        internal void Changed()
        {
            if (Rows == null || Cols == null)
            {
                return;
            }
            if (_row < Rows.Fixed || _row >= Rows.Count)
            {
                _row = Rows.Count > Rows.Fixed ? Rows.Fixed : -1;
            }
            if (_col < Cols.Fixed || _col >= Cols.Count)
            {
                _col = Cols.Count > Cols.Fixed ? Cols.Fixed : -1;
            }
            _topRow = Math.Max(Math.Min(_topRow, Rows.Count - 1), Rows.Fixed);
            if (_updating == 0)
            {
                Invalidate();
            }
        }

        // The shown rows with their top edges: the fixed rows, then the rows from the scroll position.
        List<KeyValuePair<int, int>> RowTops()
        {
            var tops = new List<KeyValuePair<int, int>>();
            int y = 0;
            for (int r = 0; r < Rows.Count && y < ClientSize.Height; r = (r + 1 == Rows.Fixed) ? Math.Max(_topRow, r + 1) : r + 1)
            {
                if (Rows[r].Visible)
                {
                    tops.Add(new KeyValuePair<int, int>(r, y));
                    y += Rows.DefaultSize;
                }
            }
            return tops;
        }

        List<KeyValuePair<int, int>> ColLefts()
        {
            var lefts = new List<KeyValuePair<int, int>>();
            int x = 0;
            for (int c = 0; c < Cols.Count; c++)
            {
                if (Cols[c].Visible)
                {
                    lefts.Add(new KeyValuePair<int, int>(c, x));
                    x += Cols[c].Width;
                }
            }
            return lefts;
        }

        HitTestInfo HitTest(Point point)
        {
            var info = new HitTestInfo { Row = -1, Column = -1 };
            foreach (var row in RowTops().Where(p => p.Value <= point.Y && point.Y < p.Value + Rows.DefaultSize))
            {
                foreach (var col in ColLefts().Where(p => p.Value <= point.X && point.X < p.Value + Cols[p.Key].Width))
                {
                    info.Row = row.Key;
                    info.Column = col.Key;
                    info.Type = row.Key < Rows.Fixed ? HitTestTypeEnum.ColumnHeader : col.Key < Cols.Fixed ? HitTestTypeEnum.RowHeader : HitTestTypeEnum.Cell;
                }
            }
            return info;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var rows = RowTops();
            var cols = ColLefts();
            foreach (var row in rows)
            {
                foreach (var col in cols)
                {
                    int r = row.Key;
                    int c = col.Key;
                    var bounds = new Rectangle(col.Value, row.Value, Cols[c].Width, Rows.DefaultSize);
                    int merged = MergedRanges.FindIndex(m => m.Contains(r, c));
                    if (merged >= 0)
                    {
                        // A merged range is drawn once, from its first shown cell, over all its shown cells.
                        CellRange range = MergedRanges[merged];
                        var mr = rows.Where(p => range.r1 <= p.Key && p.Key <= range.r2).ToList();
                        var mc = cols.Where(p => range.c1 <= p.Key && p.Key <= range.c2).ToList();
                        if (mr[0].Key != r || mc[0].Key != c)
                        {
                            continue;
                        }
                        bounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, mc.Last().Value + Cols[mc.Last().Key].Width, mr.Last().Value + Rows.DefaultSize);
                        r = range.r1;
                        c = range.c1;
                    }
                    DrawCell(e.Graphics, r, c, bounds);
                }
            }
        }

        void DrawCell(Graphics g, int r, int c, Rectangle bounds)
        {
            bool isFixed = r < Rows.Fixed || c < Cols.Fixed;
            CellStyle mark = isFixed || r != _row ? null : SelectionMode == SelectionModeEnum.Row ? Styles.Highlight : c == _col ? Styles.Focus : null;
            Cell cell = GetCell(r, c);
            CellStyle own = cell.Style ?? Rows[r].Style ?? Cols[c].Style;
            CellStyle[] chain = { mark, cell.Style, Rows[r].Style, Cols[c].Style };
            Color back = chain.Where(s => s != null && !s.BackColor.IsEmpty).Select(s => s.BackColor).DefaultIfEmpty(isFixed ? SystemColors.Control : BackColor).First();
            Color fore = chain.Where(s => s != null && !s.ForeColor.IsEmpty).Select(s => s.ForeColor).DefaultIfEmpty(ForeColor).First();
            using (var brush = new SolidBrush(back))
            {
                g.FillRectangle(brush, bounds);
            }
            g.DrawRectangle(isFixed ? SystemPens.ControlDark : SystemPens.ControlLight, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);

            Rectangle textBounds = Rectangle.Inflate(bounds, -2, 0);
            IDictionary imageMap = Cols[c].ImageMap;
            Image image = cell.Image ?? (cell.Data != null && imageMap != null && imageMap.Contains(cell.Data) && own.Display != DisplayEnum.TextOnly ? imageMap[cell.Data] as Image : null);
            if (image != null)
            {
                Size size = image.Size;
                if (own.ImageAlign == ImageAlignEnum.Scale)
                {
                    float scale = Math.Min((float)bounds.Width / size.Width, (float)bounds.Height / size.Height);
                    size = new Size((int)(size.Width * scale), (int)(size.Height * scale));
                }
                int x = own.ImageAlign == ImageAlignEnum.LeftCenter ? bounds.X + 1 : bounds.X + (bounds.Width - size.Width) / 2;
                g.DrawImage(image, new Rectangle(x, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height));
                textBounds = Rectangle.FromLTRB(x + size.Width + 2, bounds.Top, bounds.Right - 2, bounds.Bottom);
            }
            if (own.Display != DisplayEnum.ImageOnly)
            {
                TextRenderer.DrawText(g, GetDataDisplay(r, c), Font, textBounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            HitTestInfo info = HitTest(e.Location);
            if (info.Type == HitTestTypeEnum.Cell)
            {
                _col = info.Column;
                Row = info.Row;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            HitTestInfo info = HitTest(e.Location);
            var cell = new Point(info.Column, info.Row);
            if (cell != _mouseCell && info.Type != HitTestTypeEnum.None && MouseEnterCell != null)
            {
                MouseEnterCell(this, new RowColEventArgs(info.Row, info.Column));
            }
            _mouseCell = cell;
            base.OnMouseMove(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            _topRow -= Math.Sign(e.Delta) * 3;
            Changed();
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        // Up and Down move the current row to the previous or next shown data row.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only Up and Down move the current row here; the real grid also moves with Left,
            // Right and the page keys.
            int step = e.KeyCode == Keys.Up ? -1 : e.KeyCode == Keys.Down ? 1 : 0;
            for (int r = _row + step; step != 0 && r >= Rows.Fixed && r < Rows.Count; r += step)
            {
                if (Rows[r].Visible)
                {
                    Row = r;
                    break;
                }
            }
            base.OnKeyDown(e);
        }
    }
}
