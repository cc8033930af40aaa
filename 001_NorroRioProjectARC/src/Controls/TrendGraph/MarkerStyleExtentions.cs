/*
 * Draws chart markers of one chosen style into every rectangle of a set on a GDI+ Graphics
 * surface. The public Draw extension switches on the style and passes the whole rectangle array to
 * one private drawer. The drawers for rhombus, triangle, X, asterisk and cross first turn each
 * rectangle into polygon vertices or line segments through a point helper, then stroke or fill
 * them. Each drawer creates one pen or brush for the call and disposes it at the end. Outline and
 * filled shapes use a default-width pen, while X, asterisk and cross are made only of lines and
 * use a pen 1.6 wide.
 */
using System.Drawing;
using System.Linq;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class MarkerStyleExtentions
    {
		/// <summary>
		/// Marker を提供します
		/// </summary>
		public static void Draw(this MarkerStyle style, Graphics g, Color color, params RectangleF[] rects)
		{
			// A style value with no case below falls through the switch and draws nothing.
			switch (style)
			{
				case MarkerStyle.Square: DrawSquareMarker(g, color, rects); break;
				case MarkerStyle.FillSquare: FillSquareMarker(g, color, rects); break;
				case MarkerStyle.Rhombus: DrawRhombusMarker(g, color, rects); break;
				case MarkerStyle.FillRhombus: FillRhombusMarker(g, color, rects); break;
				case MarkerStyle.Triangle: DrawTriangleMarker(g, color, rects); break;
				case MarkerStyle.FillTriangle: FillTriangleMarker(g, color, rects); break;
				case MarkerStyle.X: DrawXMarker(g, color, rects); break;
				case MarkerStyle.Asterisk: DrawAsteriskMarker(g, color, rects); break;
				case MarkerStyle.Circle: DrawCircleMarker(g, color, rects); break;
				case MarkerStyle.FillCircle: FillCircleMarker(g, color, rects); break;
				case MarkerStyle.Cross: DrawCrossMarker(g, color, rects); break;
			}
		}

		//ひし形
		private static PointF[] GetRhombustMarkerPoints(RectangleF rect)
        {
			// Vertices go clockwise from the top middle: top, right, bottom and left edge
			// midpoints. For rect (0,0,10,6) they are (5,0), (10,3), (5,6), (0,3).
			float xCenter = rect.Left + (rect.Width / 2.0f);
			float yCenter = rect.Top + (rect.Height / 2.0f);

			return new PointF[] { 
					new PointF(xCenter, rect.Top),
					new PointF(rect.Right, yCenter),
					new PointF(xCenter, rect.Bottom),
					new PointF(rect.Left, yCenter),
				};
		}

		//三角形
		private static PointF[] GetTriangleMarkerPoints(RectangleF rect)
        {
			// The apex sits at the top centre and the base runs along the bottom edge; rect
			// (0,0,10,6) gives (5,0), (10,6), (0,6).
			float xCenter = rect.Left + (rect.Width / 2.0f);

			return new PointF[] { 
					new PointF(xCenter, rect.Top),
					new PointF(rect.Right, rect.Bottom),
					new PointF(rect.Left, rect.Bottom),
				};
		}

		//戻り値は、点の組合せ、点の組合せ、となる
		//X
		private static PointF[][] GetXMarkerPoints(RectangleF rect)
        {
			// Each inner array is a separate stroke given to DrawLines, so the two diagonals are
			// drawn as independent lines rather than one joined path.
			return new PointF[][] {
					new PointF[] {
						new PointF(rect.Left, rect.Top),
						new PointF(rect.Right, rect.Bottom),
					},
					new PointF[] {
						new PointF(rect.Right, rect.Top),
						new PointF(rect.Left, rect.Bottom),
					},
				};
		}

		//アスタリスク
		private static PointF[][] GetAsteriskMarkerPoints(RectangleF rect)
        {
			float xCenter = rect.Left + (rect.Width / 2.0f);
			// The vertical stroke spans the full height, but the two slanted strokes are inset by
			// a fifth of the height at each end; with Top 0 and Height 10, yTop is 2 and yBottom
			// is 8.
			float yTop = rect.Top + (rect.Height / 5.0f);
			float yBottom = rect.Bottom - (rect.Height / 5.0f);

			return new PointF[][] {
					new PointF[] {
						new PointF(rect.Left, yTop),
						new PointF(rect.Right, yBottom),
					},
					new PointF[] {
						new PointF(xCenter, rect.Top),
						new PointF(xCenter, rect.Bottom),
					},
					new PointF[] {
						new PointF(rect.Right, yTop),
						new PointF(rect.Left, yBottom),
					}
				};
		}

		//十字
		private static PointF[][] GetCrossMarkerPoints(RectangleF rect)
        {
			float xCenter = rect.Left + (rect.Width / 2.0f);
			float yCenter = rect.Top + (rect.Height / 2.0f);

			// Two strokes through the centre, one vertical and one horizontal, each spanning the
			// full rectangle.
			return new PointF[][] {
					new PointF[] {
						new PointF(xCenter, rect.Top),
						new PointF(xCenter, rect.Bottom),
					},
					new PointF[] {
						new PointF(rect.Left, yCenter),
						new PointF(rect.Right, yCenter),
					}
				};
		}


		private static void DrawSquareMarker(Graphics g, Color color, RectangleF[] rects)
		{
			// DrawRectangles outlines all rectangles in one call, so no per-rectangle loop is
			// needed here.
			using (var pen = new Pen(color))
				g.DrawRectangles(pen, rects);
		}

		private static void FillSquareMarker(Graphics g, Color color, RectangleF[] rects)
		{
			using (var brush = new SolidBrush(color))
				g.FillRectangles(brush, rects);
		}

		private static void DrawRhombusMarker(Graphics g, Color color, RectangleF[] rects)
		{
			// Select is lazy, so the vertex arrays are only built while the foreach below runs
			// inside the pen's using block.
			var points = rects.Select(r => GetRhombustMarkerPoints(r));

			using (var pen = new Pen(color))
			{
				foreach (var point in points)
					g.DrawPolygon(pen, point);
			}
		}

		private static void FillRhombusMarker(Graphics g, Color color, RectangleF[] rects)
		{
			var points = rects.Select(r => GetRhombustMarkerPoints(r));
			using (var brush = new SolidBrush(color))
			{
				foreach (var point in points)
					g.FillPolygon(brush, point);
			}
		}

		private static void DrawTriangleMarker(Graphics g, Color color, RectangleF[] rects)
		{
			var points = rects.Select(r => GetTriangleMarkerPoints(r));

			using (var pen = new Pen(color))
			{
				foreach (var point in points)
					g.DrawPolygon(pen, point);
			}

		}

		private static void FillTriangleMarker(Graphics g, Color color, RectangleF[] rects)
		{
			var points = rects.Select(r => GetTriangleMarkerPoints(r));
			using (var brush = new SolidBrush(color))
			{
				foreach (var point in points)
					g.FillPolygon(brush, point);
			}
		}

		private static void DrawXMarker(Graphics g, Color color, RectangleF[] rects)
		{
			var points = rects.Select(r => GetXMarkerPoints(r));
			// The 1.6 width makes line-only markers heavier than the default 1-wide outlines of
			// the other shapes.
			using (var pen = new Pen(color, 1.6f))
			{
				foreach (var p in points)
					foreach (var l in p)
						g.DrawLines(pen, l);
			}
		}

		private static void DrawAsteriskMarker(Graphics g, Color color, RectangleF[] rects)
		{
			var points = rects.Select(r => GetAsteriskMarkerPoints(r));

			using (var pen = new Pen(color, 1.6f))
			{
				foreach (var p in points)
					foreach (var l in p)
						g.DrawLines(pen, l);
			}
		}

		private static void DrawCircleMarker(Graphics g, Color color, RectangleF[] rects)
		{
			// DrawEllipse inscribes the ellipse in the rectangle, so the marker is a true circle
			// only when the rectangle is square.
			using (var pen = new Pen(color))
			{
				foreach (var r in rects)
					g.DrawEllipse(pen, r);
			}
		}
		private static void FillCircleMarker(Graphics g, Color color, RectangleF[] rects)
		{
			using (var brush = new SolidBrush(color))
			{
				foreach (var r in rects)
					g.FillEllipse(brush, r);
			}
		}

		private static void DrawCrossMarker(Graphics g, Color color, RectangleF[] rects)
		{
			var points = rects.Select(r => GetCrossMarkerPoints(r));

			using (var pen = new Pen(color, 1.6f))
			{
				foreach (var p in points)
					foreach (var l in p)
						g.DrawLines(pen, l);
			}
		}
    }
}
