using System.Drawing;
using C1.Win.C1FlexGrid;

namespace NorroRio.ProjectARC.Extentions
{
	/// <summary>
	/// C1FlexGridに対する拡張クラスです。
	/// </summary>
	public static class C1FlexGridExtentions
	{
		/// <summary>
		/// グリッドに指定した矩形領域の範囲まで値を設定します。
		/// </summary>
		/// <param name="grid">対象となるgrid</param>
		/// <param name="topRow">対象範囲の縦の左位置</param>
		/// <param name="leftCol">対象範囲の横の左位置</param>
		/// <param name="bottomRow">対象範囲の縦の右位置</param>
		/// <param name="rightCol">対象範囲の横の右位置</param>
		/// <param name="value">セルに設定する値</param>
		public static void SetData(this C1.Win.C1FlexGrid.C1FlexGrid grid,
			int topRow, int leftCol, int bottomRow, int rightCol, object value)
		{

			// The four indices are passed to GetCellRange as given; the same value is written into
			// every cell of that rectangle.
			grid.SetData(grid.GetCellRange(topRow, leftCol, bottomRow, rightCol), value);

		}

		/// <summary>
		/// 指定した矩形領域の範囲までを結合の対象として設定します。
		/// </summary>
		/// <param name="grid">対象となるgrid</param>
		/// <param name="topRow">対象範囲の縦の左位置</param>
		/// <param name="leftCol">対象範囲の横の左位置</param>
		/// <param name="bottomRow">対象範囲の縦の右位置</param>
		/// <param name="rightCol">対象範囲の横の右位置</param>
		public static void AddCustomMarge(this C1.Win.C1FlexGrid.C1FlexGrid grid,
			int topRow, int leftCol, int bottomRow, int rightCol)
		{

			// Each call adds another range to MergedRanges; the same rectangle added twice is not
			// filtered here.
			grid.MergedRanges.Add(grid.GetCellRange(topRow, leftCol, bottomRow, rightCol));

		}

		/// <summary>
		/// 指定されたヒットテストタイプが現在のグリッドマウス位置を含んでいるか確認します。
		/// </summary>
		/// <param name="grid">対象となるgrid</param>
		/// <param name="type">検索するタイプ</param>
		/// <returns>指定したタイプを含んでいればtrue</returns>
		public static bool ValidateContaintsLocation(this C1.Win.C1FlexGrid.C1FlexGrid grid,
			HitTestTypeEnum type)
		{

			// HitTest with no arguments tests the current mouse position, so the result depends on
			// where the pointer is when this runs.
			return grid.HitTest().Type == type;
		}

		/// <summary>
		/// 全ての列に設定するスタイルを指定したインデックスから適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="style">列に設定するスタイル</param>
		/// <param name="withoutHeader">ヘッダー部を除く場合 true</param>
		public static void SetColumnStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, C1.Win.C1FlexGrid.CellStyle style, bool withoutHeader)
		{
			// Starting at Cols.Fixed skips the fixed header columns; with false, column 0 and the
			// headers are styled too.
			int startPosition = withoutHeader ? grid.Cols.Fixed : 0;
			// 使用範囲設定
			int rightCol = grid.GetRightCol();

			// Both ends are inclusive, so the range runs through the last column; on a grid with
			// no columns rightCol is -1 and nothing is styled.
			grid.SetColumnStyle(startPosition, rightCol, style);
		}

		/// <summary>
		/// 指定した列に設定するスタイルを適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="columnIndex">設定するColumnのインデックス</param>
		/// <param name="style">列に設定するスタイル</param>
		public static void SetColumnStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, int columnIndex, C1.Win.C1FlexGrid.CellStyle style)
		{
			grid.Cols[columnIndex].Style = style;
		}

		/// <summary>
		/// 指定した範囲列に設定するスタイルを適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="fromIndex">設定するColumnの開始インデックス</param>
		/// <param name="toIndex">設定するColumnの終了インデックス</param>
		/// <param name="style">列に設定するスタイル</param>
		public static void SetColumnStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, int fromIndex, int toIndex, C1.Win.C1FlexGrid.CellStyle style)
		{
			// The loop includes toIndex; if fromIndex is greater than toIndex no column is
			// touched.
			for (int index = fromIndex; index <= toIndex; index++)
			{
				grid.SetColumnStyle(index, style);
			}
		}

		/// <summary>
		/// 全ての行に設定するスタイルを指定したインデックスから適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="style">行に設定するスタイル</param>
		/// <param name="withoutHeader">ヘッダー部を除く場合 true</param>
		public static void SetRowStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, C1.Win.C1FlexGrid.CellStyle style, bool withoutHeader)
		{
			// Starting at Rows.Fixed skips the fixed header rows when withoutHeader is true.
			int startPosition = withoutHeader ? grid.Rows.Fixed : 0;
			// 使用範囲設定
			int bottomRow = grid.GetBottomRow();

			// The bottom index is inclusive, so the last row is styled too; with no rows bottomRow
			// is -1 and nothing changes.
			grid.SetRowStyle(startPosition, bottomRow, style);

		}

		/// <summary>
		/// 指定した行に設定するスタイルを適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="rowIndex">設定するRowのインデックス</param>
		/// <param name="style">行に設定するスタイル</param>
		public static void SetRowStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, int rowIndex, C1.Win.C1FlexGrid.CellStyle style)
		{
			grid.Rows[rowIndex].Style = style;
		}

		/// <summary>
		/// 指定した範囲行に設定するスタイルを適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="fromIndex">設定するRowの開始インデックス</param>
		/// <param name="toIndex">設定するRowの終了インデックス</param>
		/// <param name="style">行に設定するスタイル</param>
		public static void SetRowStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, int fromIndex, int toIndex, C1.Win.C1FlexGrid.CellStyle style)
		{
			// The loop includes toIndex; a reversed range styles nothing.
			for (int index = fromIndex; index <= toIndex; index++)
			{
				grid.Rows[index].Style = style;
			}
		}

		/// <summary>
		/// 全てのセルに設定するスタイルを指定したインデックスから適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="style">行に設定するスタイル</param>
		/// <param name="withoutHeader">ヘッダー部を除く場合 true</param>
		public static void SetCellStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, C1.Win.C1FlexGrid.CellStyle style, bool withoutHeader)
		{
			// Both fixed rows and fixed columns are skipped together, so only the data area is
			// styled when withoutHeader is true.
			int topRow = withoutHeader ? grid.Rows.Fixed : 0;
			int leftCol = withoutHeader ? grid.Cols.Fixed : 0;
			// 使用範囲設定
			grid.SetCellStyle(topRow, leftCol, grid.GetBottomRow(), grid.GetRightCol(), style);

		}

		/// <summary>
		/// 指定した矩形領域範囲に設定するスタイルを適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="topRow">対象範囲の縦の左位置</param>
		/// <param name="leftCol">対象範囲の横の左位置</param>
		/// <param name="bottomRow">対象範囲の縦の右位置</param>
		/// <param name="rightCol">対象範囲の横の右位置</param>
		/// <param name="style">範囲に設定するスタイル</param>
		public static void SetCellStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid,
			int topRow, int leftCol, int bottomRow, int rightCol, C1.Win.C1FlexGrid.CellStyle style)
		{

			// The rectangle is built first so one style object is applied to the whole block in
			// one assignment.
			grid.SetCellStyle(grid.GetCellRange(topRow, leftCol, bottomRow, rightCol), style);
		}

		/// <summary>
		/// 指定した矩形領域範囲に設定するスタイルを適用します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="range">適用する範囲</param>
		/// <param name="style">範囲に設定するスタイル</param>
		public static void SetCellStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, CellRange range, C1.Win.C1FlexGrid.CellStyle style)
		{
			// セルRangeに対してスタイルを設定
			range.Style = style;
		}

		/// <summary>
		/// 指定したグリッドの最大行数を取得します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <returns>行数を返します。</returns>
		public static int GetBottomRow(this C1.Win.C1FlexGrid.C1FlexGrid grid)
		{
			// This is the index of the last row, not a count: a grid with 5 rows returns 4.
			return grid.Rows.Count - 1;
		}

		/// <summary>
		/// 指定したグリッドの最大列数を取得します。
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <returns>列数を返します。</returns>
		public static int GetRightCol(this C1.Win.C1FlexGrid.C1FlexGrid grid)
		{
			// This is the index of the last column, not a count: a grid with 5 columns returns 4.
			return grid.Cols.Count - 1;
		}

		/// <summary>
		/// マウスポインタが存在するセル領域以外の行をハイライトします。(AllowSelection にtrueが必要)
		/// </summary>
		/// <param name="grid">対象となるグリッド</param>
		/// <param name="color">ハイライトしたいカラー</param>
		public static void InitializeRowSelectColorStyle(this C1.Win.C1FlexGrid.C1FlexGrid grid, Color color)
		{
			// Highlight and Focus get the same colors so the focused cell looks the same as the
			// rest of the selected row.
			grid.Styles.Highlight.ForeColor = Color.Black;
			grid.Styles.Highlight.BackColor = color;
			grid.Styles.Focus.ForeColor = Color.Black;
			grid.Styles.Focus.BackColor = color;
		}
	}
}
