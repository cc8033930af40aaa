/*
 * Turns a left-button drag across a TrendGraph time axis into a new visible time span. MouseDown
 * records the start point, and each MouseMove adjusts the current point to the axis bounds through
 * the orientation helper and repaints. MouseUp converts both points to times, rewrites the
 * AxisTime range according to its FocusAction, and scrolls to the earlier time. While a drag is
 * active, Paint draws one marker line at each end. A different button, Escape, or a release that
 * maps to no change ends the drag through CancelAction, which raises the axis end event with the
 * result.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorroRio.Extensions;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	public class AxisTimeFocus : FocusItem
	{
		#region Fields

		protected internal readonly AxisTime _axisTime;
		private readonly HorizontalFocus _horizontalFocus;
		private readonly VerticalFocus _verticalFocus;

		private FocusAction _action;
		/// <summary>
		/// _actionCurrent stays null until the first move, so a click without moving never changes
		/// the span.
		/// </summary>
		private Point? _actionStart = null;
		private Point? _actionCurrent = null;

		#endregion

		#region Properties
		/// <summary>
		/// Picks the helper from the parent's current Orientation on every access, so a change of
		/// orientation during a drag takes effect at once.
		/// </summary>
		private IOrientationFocus OrientationFocus
		{
			get
			{
				switch (this._parent.Orientation)
				{
					case Orientation.Horizontal:
						return this._horizontalFocus;
					case Orientation.Vertical:
						return this._verticalFocus;
					default:
						throw new NotSupportedException(Properties.Resources.Shared_NotSupportedOrientation);
				}
			}
		}
		#endregion

		#region .cctor
		protected internal AxisTimeFocus(TrendGraph parent, AxisTime axisTime)
			: base(parent)
		{
			this._axisTime = axisTime;

			this._horizontalFocus = new HorizontalFocus(this);
			this._verticalFocus = new VerticalFocus(this);
		}
		#endregion
		#region Methods

		/// <summary>
		/// The guard means the end event is raised only once per drag; in MouseUp, the Cancel call
		/// after a Complete does nothing.
		/// </summary>
		private void CancelAction(FocusResult result)
		{
			if (this._action != FocusAction.None)
			{
				this._action = FocusAction.None;
				this._actionStart = null;
				this._actionCurrent = null;

				this._parent.Invalidate();

				this._axisTime.OnEndDragTimeSpan(new ResultEventArgs(result));
			}
		}
		public override void MouseDown(MouseEventArgs e)
		{
			base.MouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				this._action = FocusAction.ChangeSpan;
				this._actionStart = e.Location;
				this._actionCurrent = null;
			}
			else
			{
				this.CancelAction(FocusResult.Cancel);
			}
		}
		public override void MouseMove(MouseEventArgs e)
		{
			base.MouseMove(e);

			if (this._action == FocusAction.ChangeSpan &&
				this._actionStart.HasValue)
			{
				// Every move while dragging raises the begin event again, not only the first move.
				this._actionCurrent = this.OrientationFocus.RoundingCurrent(e.Location);

				this._parent.Invalidate();

				this._axisTime.OnBegineDragTimeSpan(EventArgs.Empty);
			}
		}
		public override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);

			if (e.Button == MouseButtons.Left)
			{
				if (this._action == FocusAction.ChangeSpan &&
					this._actionStart.HasValue &&
					this._actionCurrent.HasValue)
				{
					#region Change Display Area

					// If both pixel points map to the same time point, the axis is left as it was
					// and the drag ends as Cancel.
					var startPoint = this._parent.GetTimePoint(this._actionStart.Value);
					var endPoint = this._parent.GetTimePoint(this._actionCurrent.Value);

					if (startPoint != endPoint)
					{
						var startTime = this._axisTime.GetTimeOfClient(startPoint);
						var endTime = this._axisTime.GetTimeOfClient(endPoint);

						// The swap lets a drag in either direction give a positive span: start
						// 10:05 and end 10:00 become 10:00 to 10:05, a Display of five minutes.
						if (startTime > endTime)
						{
							var temp = startTime;
							startTime = endTime;
							endTime = temp;
						}

						switch (this._axisTime.FocusAction)
						{
							// TypeA normalizes EndTime and sets Display to the dragged span,
							// raised to at least DataInterval. If StartTime then lies more than
							// 1000 Displays before EndTime, it is moved forward; with a one-minute
							// Display and a 2000-minute range, StartTime becomes EndTime minus
							// 1000 minutes.
							case AxisTime.FocusActionDrag.TypeA:
								this._axisTime.EndTime = this._axisTime.GetNormalizeEnd();
								this._axisTime.Display = endTime - startTime;
								// 範囲が一定より小さくならないように補正
								if (this._axisTime.Display < this._axisTime.DataInterval)
									this._axisTime.Display = this._axisTime.DataInterval;

								#region 終了位置が以前より後ろにずれている場合は補正

								var span = this._axisTime.EndTime - this._axisTime.StartTime;
								var ajusted = TimeSpan.FromTicks(this._axisTime.Display.Ticks * 1000);
								if (span > ajusted)
									this._axisTime.StartTime = this._axisTime.EndTime - ajusted;

								#endregion
								break;
							// TypeB uses only points whose IsNormal is set. EndTime becomes the
							// later of the drag end and the newest such point. With no normal
							// points, this branch changes nothing, but the axis type change and
							// the scroll below still run.
							case AxisTime.FocusActionDrag.TypeB:
								// 全表示
								var all = this._parent.Series.SelectMany(r => r.PlotData.Where(r2 => r2.IsNormal));
								if (all.Any())
								{
									// X軸の終了地点を、endTime(Drag終了位置にある時間)とデータが存在する最終時刻の遅い方にする
									this._axisTime.EndTime = endTime > all.Max(r => r.Time) ? endTime : all.Max(r => r.Time);
									// 表示範囲をDrag終了位置と開始位置から求める
									this._axisTime.Display = endTime - startTime;
									this._axisTime.MajorInterval = TrendGraphUtil.GetMajorInterval(this._axisTime.Display);
								}
								break;
						}
						// Whichever branch ran, the axis switches to TimeSpan mode and the view
						// scrolls so the earlier dragged time comes first.
						this._axisTime.AxisType = AxisTimeType.TimeSpan;
						this._parent.ScrollTo(startTime);

						this.CancelAction(FocusResult.Complete);
					}

					#endregion
				}

				this.CancelAction(FocusResult.Cancel);
			}
		}
		public override void KeyDown(KeyEventArgs e)
		{
			base.KeyDown(e);

			if (e.KeyData == Keys.Escape)
				this.CancelAction(FocusResult.Cancel);
		}
		public override void Paint(PaintEventArgs e)
		{
			base.Paint(e);

			if (this._action == FocusAction.ChangeSpan &&
				this._actionStart.HasValue && this._actionCurrent.HasValue)
			{
				// The current point is drawn in red before the start in blue, so where the two
				// lines coincide the blue one is visible.
				this.OrientationFocus.DrawSpanChangeBorder(e.Graphics, Pens.Red, this._actionCurrent.Value);
				this.OrientationFocus.DrawSpanChangeBorder(e.Graphics, Pens.Blue, this._actionStart.Value);
			}
		}
		#endregion

		private enum FocusAction
		{
			None,
			/// <summary>表示範囲の変更</summary>
			ChangeSpan,
		}

		#region IOrientationFocus

		interface IOrientationFocus
		{
			/// <summary>指定された位置を丸める</summary>
			Point RoundingCurrent(Point point);

			/// <summary>Span変更用の指示線を描画する</summary>
			void DrawSpanChangeBorder(Graphics g, Pen pen, Point location);
		}

		/// <summary>
		/// Horizontal axis: only X goes through RoundingRange with the axis bounds' left and right
		/// edges. The marker is a vertical line across the axis height.
		/// </summary>
		private class HorizontalFocus : IOrientationFocus
		{
			AxisTimeFocus _focus;
			AxisTime Axis { get { return this._focus._axisTime; } }

			public HorizontalFocus(AxisTimeFocus focus)
			{
				this._focus = focus;
			}

			public Point RoundingCurrent(Point point)
			{
				var rect = Axis.GetAxisBounds();
				var x = point.X.RoundingRange(rect.Left, rect.Right);
				return new Point(x, point.Y);
			}
			public void DrawSpanChangeBorder(Graphics g, Pen pen, Point location)
			{
				var r = Axis.GetAxisBounds();
				g.DrawLine(pen, location.X, r.Top, location.X, r.Bottom);
			}
		}
		/// <summary>
		/// Vertical axis: the same as the horizontal helper, but on Y with the top and bottom
		/// edges, and the marker is a horizontal line across the axis width.
		/// </summary>
		private class VerticalFocus : IOrientationFocus
		{
			AxisTimeFocus _focus;
			AxisTime Axis { get { return this._focus._axisTime; } }

			public VerticalFocus(AxisTimeFocus focus)
			{
				this._focus = focus;
			}

			public Point RoundingCurrent(Point point)
			{
				var rect = Axis.GetAxisBounds();
				var y = point.Y.RoundingRange(rect.Top, rect.Bottom);
				return new Point(point.X, y);
			}
			public void DrawSpanChangeBorder(Graphics g, Pen pen, Point location)
			{
				var rect = Axis.GetAxisBounds();
				g.DrawLine(pen, rect.Left, location.Y, rect.Right, location.Y);
			}
		}

		#endregion
	}
}
