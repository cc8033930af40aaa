/*
 * Models one time cursor on a TrendGraph: a nullable Time plus Color, Style and Width, drawn as a
 * line across the plot area at the position that the parent's AxisTime gives for that time. Each
 * property setter raises its own event and then the internal PropertyChanged, which the owning
 * Cursors object relays. Bounds, hit testing and drawing are delegated to one of two nested
 * painters, chosen from the parent's Orientation each time, so a cursor follows orientation
 * changes. Time also drives the lookup of the nearest plot data in each series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NorroRio.Extensions;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class Cursor
	{
		/// <summary>
		/// These constants also feed the DefaultValue attributes, so the designer skips Style and
		/// Width while they are unchanged.
		/// </summary>
		private const CursorStyle DefaultStyle = CursorStyle.Solid;
		private const int DefaultWidth = 1;
		internal readonly TrendGraph Parent;

		/// <summary>
		/// Both painters are built once in the constructor, and OrientationPainter chooses between
		/// them on every read.
		/// </summary>
		readonly VerticalPainter _verticalPainter;
		readonly HorizontalPainter _horizontalPainter;

		internal CursorCollection Collection
		{
			get;
			set;
		}

		IOrientationPainter OrientationPainter
		{
			get
			{
				// Horizontal uses HorizontalPainter, which draws a vertical line at an X position.
				// Vertical uses VerticalPainter, which draws a horizontal line at a Y position.
				// Any other value throws.
				switch (this.Parent.Orientation)
				{
					case Orientation.Horizontal:
						return _horizontalPainter;
					case Orientation.Vertical:
						return _verticalPainter;
					default:
						throw new NotSupportedException(
							NorroRio.ProjectARC.Properties.Resources.Shared_NotSupportedOrientation);
				}
			}
		}
	}

	public partial class Cursor
	{
		public string Name { get; private set; }
	}

	public partial class Cursor
	{
		/// <summary>
		/// A null default means a new cursor is unplaced, and ShouldSerializeTime then leaves it
		/// out of designer output.
		/// </summary>
		protected static DateTime? DefaultTime
		{
			get
			{
				return null;
			}
		}

		DateTime? _time = DefaultTime;
		public DateTime? Time
		{
			get
			{
				return _time;
			} 
			set
			{
				// The change check keeps TimeChanged and PropertyChanged from firing on an
				// assignment that changes nothing.
				if (_time != value)
				{
					_time = value;
					OnTimeChanged(EventArgs.Empty);
				}
			}
		}

		protected internal virtual bool ShouldSerializeTime()
		{
			return Time != DefaultTime;
		}

		protected internal virtual void ResetTime()
		{
			this.Time = DefaultTime;
		}

		public event EventHandler TimeChanged;
		/// <summary>
		/// The public TimeChanged fires first, then the internal PropertyChanged that owners listen
		/// to.
		/// </summary>
		protected virtual void OnTimeChanged(EventArgs e)
		{
			if (TimeChanged != null)
			{
				TimeChanged(this, e);
			}

			OnPropertyChanged(new PropertyChangedEventArgs(false));
		}
	}

	public partial class Cursor
	{
		/// <summary>
		/// A per-instance default set by the constructor (Blue unless one is given);
		/// ShouldSerializeColor and ResetColor compare against it.
		/// </summary>
		protected readonly Color DefaultColor;

		Color _color = Color.Empty;
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				if (_color != value)
				{
					_color = value;
					OnColorChanged(EventArgs.Empty);
				}
			}
		}

		protected internal virtual bool ShouldSerializeColor()
		{
			return Color != DefaultColor;
		}

		protected internal virtual void ResetColor()
		{
			this.Color = DefaultColor;
		}

		public event EventHandler ColorChanged;
		protected virtual void OnColorChanged(EventArgs e)
		{
			if (ColorChanged != null)
			{
				ColorChanged(this, e);
			}

			OnPropertyChanged(new PropertyChangedEventArgs(false));
		}
	}

	public partial class Cursor
	{
		CursorStyle _style = DefaultStyle;
		[DefaultValue(DefaultStyle)]
		public CursorStyle Style
		{
			get
			{
				return _style;
			}

			set
			{
				// Rejects values outside CursorStyle's defined members, such as a cast integer,
				// before the change check.
				if (!Enum.IsDefined(value.GetType(), value))
				{
					throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
				}

				if (_style != value)
				{
					_style = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		public event EventHandler StyleChanged;
		protected virtual void OnStyleChanged(EventArgs e)
		{
			if (StyleChanged != null)
			{
				StyleChanged(this, e);
			}

			OnPropertyChanged(new PropertyChangedEventArgs(false));
		}
	}
	
	public partial class Cursor
	{
		int _width = DefaultWidth;
		/// <summary>
		/// The painters also pad the cursor bounds by Width/2 on the leading side, so a larger
		/// width widens the clip area.
		/// </summary>
		[DefaultValue(DefaultWidth)]
		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (_width != value)
				{
					_width = value;
					OnWidthChanged(EventArgs.Empty);
				}
			}
		}

		public event EventHandler WidthChanged;
		protected virtual void OnWidthChanged(EventArgs e)
		{
			if (WidthChanged != null)
			{
				WidthChanged(this, e);
			}

			OnPropertyChanged(new PropertyChangedEventArgs(false));
		}
	}

	public partial class Cursor
	{
		/// <summary>
		/// Raised by the Time, Color, Style and Width setters. Cursors subscribes to it for CursorA
		/// and CursorB.
		/// </summary>
		internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}
	}

	public partial class Cursor
	{
		/// <summary>
		/// No property setter in this class raises Shown, Hidden or Moved; they fire only when
		/// their On methods are called.
		/// </summary>
		public event EventHandler Shown;
		protected internal virtual void OnShown(EventArgs e)
		{
			if (Shown != null)
			{
				Shown(this, e);
			}
		}

		public event EventHandler Hidden;
		protected internal virtual void OnHidden(EventArgs e)
		{
			if (Hidden != null)
			{
				Hidden(this, e);
			}
		}

		public event EventHandler Moved;
		protected internal virtual void OnMoved(EventArgs e)
		{
			if (Moved != null)
			{
				Moved(this, e);
			}
		}
	}

	public partial class Cursor
	{
		/// <summary>
		/// Name is fixed at construction, and this overload defaults the color to Blue.
		/// </summary>
		internal Cursor(TrendGraph parent, string name)
			: this(parent, name, Color.Blue)
		{
		}

		internal Cursor(TrendGraph parent, string name, Color defaultColor)
		{
			this.Parent = parent;
			this.Name = name;
			this._verticalPainter = new VerticalPainter(this);
			this._horizontalPainter = new HorizontalPainter(this);
			this.DefaultColor = defaultColor;
			// Writing the field rather than the property sets the initial color without raising
			// ColorChanged.
			this._color = defaultColor;
		}

		AxisTime GetAxisTime()
		{
			return this.Parent.AxisTime;
		}

		PlotArea GetPlotArea()
		{
			return this.Parent.PlotArea;
		}

		internal Rectangle GetBounds()
		{
			// The painters size the cursor from the first argument only.
			var plotAreaBounds = GetPlotArea().GetContaintsBounds();
			var axisTimeBounds = GetAxisTime().GetAxisBounds(); 
			return this.OrientationPainter.GetCursorBounds(plotAreaBounds, axisTimeBounds);
		}

		/// <summary>
		/// Collects the series points within half of EqualInterval on either side of Time, nearest
		/// first. For example, Time 12:00:10 with a 10-second interval keeps points between
		/// 12:00:05 and 12:00:15, and orders 12:00:11 before 12:00:07. The result is empty when
		/// Time is unset. The query is deferred, so the series data is read only when the result is
		/// enumerated.
		/// </summary>
		IEnumerable<PlotData> GetPlotDatas(Series series)
		{
			if (this.Time.HasValue)
			{
				var spanTime = TimeSpan.FromTicks(series.EqualInterval.Ticks / 2);
				var spanMin = Time.Value - spanTime;
				var spanMax = Time.Value + spanTime;
				return series.PlotData
						.Where(r => r.Time.IsRanged(spanMin, spanMax))
						.Select(r => new { PlotData = r, Diff = r.Time - Time.Value })
						.OrderBy(r => r.Diff.Duration())
						.Select(r => r.PlotData);
			}

			return Enumerable.Empty<PlotData>();
		}

		/// <summary>
		/// Maps every series of the parent to its point nearest Time, or to null when no point
		/// falls inside the window.
		/// </summary>
		public IDictionary<Series, PlotData> GetPlotData()
		{
			return this.Parent.Series
				.ToDictionary(r => r, r => GetPlotDatas(r).FirstOrDefault());
		}

		/// <summary>
		/// Same mapping, but each series gets all points in the window, nearest first.
		/// </summary>
		public IDictionary<Series, IEnumerable<PlotData>> GetPlotDatas()
		{
			return this.Parent.Series
				.ToDictionary(r => r, r => GetPlotDatas(r));
		}

		/// <summary>
		/// The cursor's on-screen position is its axis position minus the axis offset. The painter
		/// then tests a band around that line, padded by inflate, across the cursor bounds. Returns
		/// false when there is no axis or no Time.
		/// </summary>
		public bool Contains(Point point, Size inflate)
		{
			var axisTime = GetAxisTime();
			if (axisTime != null
				&& this.Time.HasValue)
			{
				var timePoint = axisTime.GetPointToClient(this.Time.Value) - axisTime.CalcOffset();
				var cursorBounds = GetBounds();
				return this.OrientationPainter.Containts(cursorBounds, timePoint, point, inflate);
			}

			return false;
		}

		/// <summary>
		/// True only when the offset-adjusted time position lies within the cursor bounds along the
		/// time axis, edges included.
		/// </summary>
		public bool CanDraw()
		{
			var axisTime = GetAxisTime();
			if (axisTime != null  
				&& this.Time.HasValue)
			{
				var point = axisTime.GetPointToClient(this.Time.Value);
				var cursorBounds = GetBounds();
				
				var offset = this.Parent.AxisTime.CalcOffset();

				return CanDraw(cursorBounds, point - offset);
			}

			return false;
		}

		public bool CanDraw(Rectangle cursorBounds, float point)
		{
			return this.OrientationPainter.CanDraw(cursorBounds, point);
		}

		/// <summary>
		/// Draws nothing when Time is null, when the plot area or axis is missing, or when the
		/// bounds are invalid. The container undoes the clip and translation in finally, even if
		/// drawing throws.
		/// </summary>
		internal void Draw(Graphics g, int offset)
		{
			if (Time == null)
			{
				return;
			}

			var plotarea = GetPlotArea();
			var axisTime = GetAxisTime();
			if (plotarea != null
				&& axisTime != null)
			{
				var containtsBounds = GetBounds();
				if (containtsBounds.IsInvalid())
				{
					return;
				}

				var graphicsState = g.BeginContainer();

				try
				{
					g.SetClip(containtsBounds.ToClipBounds());

					// The transform shifts the drawing by the axis offset. The line is therefore
					// drawn at the raw time position, while visibility is tested with point minus
					// offset.
					OrientationPainter.TranslateTransform(g, axisTime.GetOffset(offset));

					using (var pen = new Pen(Color, Width))
					{
						// Center alignment splits the pen width around the line, which matches the
						// Width/2 padding that the painters add to the bounds.
						pen.Alignment = PenAlignment.Center;
						pen.DashStyle = Style.ToDashStyle();

						var point = axisTime.GetPointToClient(this.Time.Value);
						if (CanDraw(containtsBounds, point - offset))
						{
							OrientationPainter.DrawCursorLine(g, pen, containtsBounds, point);
						}
					}
				}
				finally
				{
					g.EndContainer(graphicsState);
				}
			}
		}
	}

	public partial class Cursor
	{
		/// <summary>
		/// Abstracts the axis a cursor runs along; the two painters swap the roles of X and Y so
		/// that Cursor's logic stays independent of orientation.
		/// </summary>
		interface IOrientationPainter
		{
			Rectangle GetCursorBounds(Rectangle plotAreaBounds, Rectangle axisTimeBounds);
			void TranslateTransform(Graphics g, float offset);
			bool Containts(Rectangle cursorBounds, float timePoint, Point point, Size inflate);
			bool CanDraw(Rectangle cursorBounds, float point);
			void DrawCursorLine(Graphics g, Pen pen, Rectangle cursorBounds, float point);
		}

		class VerticalPainter : IOrientationPainter
		{
			Cursor _cursor;
			public VerticalPainter(Cursor cursor)
			{
				_cursor = cursor;
			}

			/// <summary>
			/// Pads the plot area vertically so that a thick line at the top or bottom edge is not
			/// clipped. For example, top 10, height 100 and width 3 give top 9 (3/2 is 1 in integer
			/// division) and height 103.
			/// </summary>
			public Rectangle GetCursorBounds(Rectangle plotAreaBounds, Rectangle axisTimeBounds)
			{
				return new Rectangle(
						plotAreaBounds.Left,
						plotAreaBounds.Top - _cursor.Width / 2,
						plotAreaBounds.Width,
						plotAreaBounds.Height + _cursor.Width);
			}

			public void TranslateTransform(Graphics g, float offset)
			{
				g.TranslateTransform(0, offset);
			}

			/// <summary>
			/// The hit band spans the bounds horizontally, widened by inflate.Width, and spans
			/// timePoint ± inflate.Height vertically.
			/// </summary>
			public bool Containts(Rectangle cursorBounds, float timePoint, Point point, Size inflate)
			{
				var left = cursorBounds.Left - inflate.Width;
				var right = cursorBounds.Right + inflate.Width;

				var top = timePoint - inflate.Height;
				var bottom = timePoint + inflate.Height;

				RectangleF bounds = RectangleF.FromLTRB(left, top, right, bottom);
				return bounds.Contains(point);
			}

			public bool CanDraw(Rectangle cursorBounds, float point)
			{
				return cursorBounds.Top <= point
					&& cursorBounds.Bottom >= point;
			}

			public void DrawCursorLine(Graphics g, Pen pen, Rectangle cursorBounds, float point)
			{
				g.DrawLine(pen, cursorBounds.Left, point, cursorBounds.Right, point);
			}
		}

		class HorizontalPainter : IOrientationPainter
		{
			Cursor _cursor;
			public HorizontalPainter(Cursor cursor)
			{
				_cursor = cursor;
			}

			/// <summary>
			/// Same padding as VerticalPainter, but along X.
			/// </summary>
			public Rectangle GetCursorBounds(Rectangle plotAreaBounds, Rectangle axisTimeBounds)
			{
				return new Rectangle(
						plotAreaBounds.Left - _cursor.Width / 2,
						plotAreaBounds.Top,
						plotAreaBounds.Width + _cursor.Width,
						plotAreaBounds.Height);
			}

			public void TranslateTransform(Graphics g, float offset)
			{
				g.TranslateTransform(offset, 0);
			}

			/// <summary>
			/// The hit band is timePoint ± inflate.Width horizontally and the bounds widened by
			/// inflate.Height vertically.
			/// </summary>
			public bool Containts(Rectangle cursorBounds, float timePoint, Point point, Size inflate)
			{
				var left = timePoint - inflate.Width;
				var right = timePoint + inflate.Width;

				var top = cursorBounds.Top - inflate.Height;
				var bottom = cursorBounds.Bottom + inflate.Height;

				RectangleF bounds = RectangleF.FromLTRB(left, top, right, bottom);
				return bounds.Contains(point);
			}

			public bool CanDraw(Rectangle cursorBounds, float point)
			{
				return cursorBounds.Left <= point && cursorBounds.Right >= point;
			}

			public void DrawCursorLine(Graphics g, Pen pen, Rectangle cursorBounds, float point)
			{
				g.DrawLine(pen, point, cursorBounds.Top, point, cursorBounds.Bottom);
			}
		}
	}
}
