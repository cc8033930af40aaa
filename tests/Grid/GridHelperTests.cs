/*
 * Checks the grid extension methods on FlexGridEx, a C1FlexGrid subclass, with each test on a
 * fresh grid from NewGrid: filling a rectangle, adding merged ranges, hit-testing under the mouse
 * pointer, styling columns, rows and cells, finding the last row and column, painting the selected
 * row and clearing a cell with Delete. Row 0 and column 0 are the header that the withoutHeader
 * flag skips.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NorroRio.ComponentOne.Controls;
using NorroRio.ProjectARC.Extentions;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Grid
{
    public class GridHelperTests
    {
        /// <summary>
        /// Four columns and five rows, so the last column index is 3 and the last row index is 4.
        /// </summary>
        static FlexGridEx NewGrid()
        {
            var grid = new FlexGridEx { Size = new Size(400, 200) };
            grid.ColumnInfo = "1;No.,40,True;Name,120,True;Time,120,True;Note,100,True";
            grid.Rows.Count = 5;
            return grid;
        }

        [Fact]
        public void SetDataWritesTheValueIntoEveryCellOfTheRectangleOnly()
        {
            var grid = NewGrid();

            // Rows 1 to 2 by columns 1 to 3, inclusive: the corners hold the value, while (3,1)
            // and (1,0) just outside stay null.
            grid.SetData(1, 1, 2, 3, "x");

            Assert.Equal("x", grid.GetData(1, 1));
            Assert.Equal("x", grid.GetData(2, 3));
            Assert.Null(grid.GetData(3, 1));
            Assert.Null(grid.GetData(1, 0));
        }

        [Fact]
        public void AddCustomMargeAddsEachRangeEvenTheSameTwice()
        {
            var grid = NewGrid();

            // Both identical adds are kept, so no duplicate check happens, and the corners read
            // back in r1, c1, r2, c2 order.
            grid.AddCustomMarge(1, 1, 2, 2);
            grid.AddCustomMarge(1, 1, 2, 2);

            Assert.Equal(2, grid.MergedRanges.Count);
            CellRange range = grid.MergedRanges[0];
            Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { range.r1, range.c1, range.r2, range.c2 });
        }

        [Fact]
        public void ValidateContaintsLocationTellsWhatLiesUnderThePointer()
        {
            var grid = NewGrid();
            // PointToScreen and the hit test need the grid shown in a real window, and DoEvents
            // lets the showing and each pointer move be processed before the next check.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) })
            {
                form.Controls.Add(grid);
                form.Show();
                Application.DoEvents();

                // With rows taken as 18 pixels high, y = 18 * 2 + 9 = 45 is the middle of row 2, a
                // data cell, and y = 9 below is the middle of header row 0.
                Cursor.Position = grid.PointToScreen(new Point(100, 18 * 2 + 9));
                Application.DoEvents();
                Assert.True(grid.ValidateContaintsLocation(HitTestTypeEnum.Cell));
                Assert.False(grid.ValidateContaintsLocation(HitTestTypeEnum.ColumnHeader));

                Cursor.Position = grid.PointToScreen(new Point(100, 9));
                Application.DoEvents();
                Assert.True(grid.ValidateContaintsLocation(HitTestTypeEnum.ColumnHeader));
            }
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void SetColumnStyleStylesEveryColumnFromTheFirstOneAsked(bool withoutHeader, int first)
        {
            var grid = NewGrid();
            var style = new CellStyle();

            grid.SetColumnStyle(style, withoutHeader);

            // Column 0 gets the style only when first is 0, checked by reference, while columns 1
            // to 3 get it in both cases.
            Assert.Equal(first == 0, grid.Cols[0].Style == style);
            for (int col = 1; col < grid.Cols.Count; col++)
            {
                Assert.Same(style, grid.Cols[col].Style);
            }
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void SetRowStyleStylesEveryRowFromTheFirstOneAsked(bool withoutHeader, int first)
        {
            var grid = NewGrid();
            var style = new CellStyle();

            grid.SetRowStyle(style, withoutHeader);

            Assert.Equal(first == 0, grid.Rows[0].Style == style);
            Assert.Same(style, grid.Rows[4].Style);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SetCellStyleStylesTheDataAreaOrTheWholeGrid(bool withoutHeader)
        {
            var grid = NewGrid();
            var style = new CellStyle();

            grid.SetCellStyle(style, withoutHeader);

            // The bottom-right cell (4,3) is styled either way, but header-row cell (0,2) and
            // header-column cell (2,0) only when the header is included.
            Assert.Same(style, grid.GetCellRange(4, 3, 4, 3).Style);
            Assert.Equal(!withoutHeader, grid.GetCellRange(0, 2, 0, 2).Style == style);
            Assert.Equal(!withoutHeader, grid.GetCellRange(2, 0, 2, 0).Style == style);
        }

        [Fact]
        public void BottomRowAndRightColAreLastIndexesAndAnEmptyGridStylesNothing()
        {
            var grid = NewGrid();
            Assert.Equal(4, grid.GetBottomRow());
            Assert.Equal(3, grid.GetRightCol());

            // With no rows SetRowStyle must simply not throw, and GetBottomRow gives -1, the row
            // count of 0 minus one.
            grid.Rows.Count = 0;
            grid.SetRowStyle(new CellStyle(), false);
            Assert.Equal(-1, grid.GetBottomRow());
        }

        [Fact]
        public void RowSelectColorStyleColoursTheSelectedRow()
        {
            var grid = NewGrid();
            grid.SelectionMode = SelectionModeEnum.Row;

            grid.InitializeRowSelectColorStyle(Color.LightCyan);
            grid.Row = 2;

            using (var bitmap = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                // Colours are compared through ToArgb because Color equality also compares
                // named-colour state and GetPixel returns an unnamed colour. Two points across row
                // 2 must be cyan and one in row 3 the window colour.
                Assert.Equal(Color.LightCyan.ToArgb(), bitmap.GetPixel(300, 18 * 2 + 9).ToArgb());
                Assert.Equal(Color.LightCyan.ToArgb(), bitmap.GetPixel(60, 18 * 2 + 2).ToArgb());
                Assert.Equal(SystemColors.Window.ToArgb(), bitmap.GetPixel(60, 18 * 3 + 2).ToArgb());
            }
        }

        [Theory]
        [InlineData(true, null)]
        [InlineData(false, "x")]
        public void DeleteKeyClearsTheCurrentCellOnlyWhenAllowed(bool allowCellDelete, string left)
        {
            var grid = NewGrid();
            grid.AllowCellDelete = allowCellDelete;
            grid.SetData(2, 1, "x");
            grid.Row = 2;
            grid.Col = 1;

            // OnKeyDown is protected, so it is invoked through reflection, and invoking a virtual
            // method this way still runs the grid's override.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });

            Assert.Equal(left, grid.GetData(2, 1));
        }
    }
}
