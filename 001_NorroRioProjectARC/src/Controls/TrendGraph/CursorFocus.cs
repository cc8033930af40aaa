/*
 * Lets the user move a time cursor on a trend graph with the keyboard or by dragging the mouse,
 * and draws a focus rectangle around that cursor. The mouse and key overrides from the focus base
 * turn input into a new cursor time, snap it with the series rounding, and raise the drag events.
 * A drag starts on left-button MouseDown, which records the start point. Each left-button
 * MouseMove then updates the time, and a MouseUp at another location makes a last move and clears
 * the start point. The graph's current orientation picks one of two nested helpers that place the
 * rectangle along x or along y.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>カーソルに対するフォーカスとしての機能を提供します。</summary>
    public class CursorFocus : FocusItem
    {
        /// <summary>
        /// The cursor being moved. The first left-button move away from the drag start point
        /// replaces it with _nextCursor.
        /// </summary>
        private Cursor _cursor;
        /// <summary>
        /// Handed to _cursor once and then set to null, so later drags keep the same cursor. While
        /// it is still set, a click without a drag raises OnShown on the current cursor.
        /// </summary>
        private Cursor _nextCursor;
        /// <summary>
        /// Point.Empty means no drag is in progress. MouseDown sets it and MoveCancel resets it.
        /// </summary>
        private Point _dragStartPoint = Point.Empty;

        private readonly HorizontalFocus _horizontalFocus = new HorizontalFocus();
        private readonly VerticalFocus _verticalFocus = new VerticalFocus();

        /// <summary>
        /// Resolved on every access from the parent's orientation, so a change of orientation takes
        /// effect at the next paint. Any other orientation value throws NotSupportedException.
        /// </summary>
        private IOrientationFocus OrientationFocus
        {
            get
            {
                switch (_parent.Orientation)
                {
                    case Orientation.Horizontal:
                        return _horizontalFocus;
                    case Orientation.Vertical:
                        return _verticalFocus;
                    default:
                        throw new NotSupportedException(Properties.Resources.Shared_NotSupportedOrientation);
                }
            }
        }

        /// <summary>マウスのドラッグが開始すると発生します。</summary>
        public event EventHandler DragStart;

        /// <summary>ドラッグ開始時に発生します。</summary>
        /// <param name="e">添付データ</param>
        protected virtual void OnDragStart(EventArgs e)
        {
            if (DragStart != null) DragStart(this, e);
        }

        /// <summary>マウスのドラッグ中に発生します。</summary>
        public event EventHandler Dragging;

        /// <summary>ドラッグ中に発生します。</summary>
        /// <param name="e">添付データ</param>
        protected virtual void OnDragging(EventArgs e)
        {
            if (Dragging != null) Dragging(this, e);
        }

        /// <summary>マウスのドラッグが完了すると発生します。</summary>
        public event EventHandler DragEnd;

        /// <summary>ドラッグ完了時に発生します。</summary>
        /// <param name="e">添付データ</param>
        protected virtual void OnDragEnd(EventArgs e)
        {
            if (DragEnd != null) DragEnd(this, e);

            // Cursor listeners are told after the drag listeners. This uses _cursor, which may
            // already be the swapped-in next cursor.
            _cursor.OnMoved(EventArgs.Empty);
        }

        /// <summary>カーソル として使用する Cursor の 値 保持して、新しいインスタンスを初期化します。</summary>
        /// <param name="parent">親コントロール</param>
        /// <param name="cursor">保持する Cursor</param>
        protected internal CursorFocus(TrendGraph parent, Cursor cursor) : this(parent, cursor, null)
        {
        }

        /// <summary>カーソルとして使用する Cursor の 値 保持して、新しいインスタンスを初期化します。</summary>
        /// <param name="parent">親コントロール</param>
        /// <param name="cursor">保持する Cursor</param>
        /// <param name="nextCursor">ドラッグを開始したとき次に利用する Cursor</param>
        protected internal CursorFocus(TrendGraph parent, Cursor cursor, Cursor nextCursor) : base(parent)
        {
            _cursor = cursor;
            _nextCursor = nextCursor;
        }

        /// <summary>
        /// Steps the cursor by a whole number of series intervals and then snaps the result. For
        /// example, a 1 second interval and increment -3 move 12:00:10 to 12:00:07 before rounding.
        /// A cursor without a time is left unchanged. No moved event is raised here; KeyDown raises
        /// it.
        /// </summary>
        public void Increment(int increment)
        {
            var time = _cursor.Time;
            if (!time.HasValue) return;

            var interval = _parent.Series.Interval;
            var incTime = TimeSpan.FromTicks(interval.Ticks * increment);
            var nextTime = _cursor.Time.Value + incTime;
            _cursor.Time = _parent.Series.ToRoundingTime(nextTime);
        }

        /// <summary>
        /// Maps a client point to a time on the time axis and snaps it, so a drag lands only on
        /// series-aligned times. It runs on every drag move and once more on release.
        /// </summary>
        public void Move(Point point)
        {
            var time = _parent.AxisTime.GetTimeOfClient(_parent.GetTimePoint(point));
            _cursor.Time = _parent.Series.ToRoundingTime(time);
        }

        /// <summary>カーソルのドラッグ操作を中止します。</summary>
        public void MoveCancel()
        {
            // With the start point cleared, a later MouseUp skips the drag-end branch. Invalidate
            // repaints the focus rectangle.
            _dragStartPoint = Point.Empty;
            _parent.Invalidate();
        }

        /// <summary>カーソルの四角形の領域を計算して取得します。</summary>
        /// <returns>カーソルのある座標から生成される領域</returns>
        private Rectangle GetCursorBounds()
        {
            var axis = _parent.AxisTime;
            if (axis == null) return Rectangle.Empty;

            if (!_cursor.Time.HasValue) return Rectangle.Empty;

            // Cursor time in pixels, minus the axis offset. Subtracting half the width centres the
            // rectangle: point 100 with width 4 gives margin 98, and HorizontalFocus then gives x
            // 97 and width 6.
            var point = axis.GetPointToClient(_cursor.Time.Value) - axis.CalcOffset();
            var margin = (int)Math.Round(point - _cursor.Width / 2);
            var bounds = _cursor.GetBounds();
            return OrientationFocus.GetFocusRect(bounds, margin, _cursor.Width);
        }

        #region Override to methods of FocusObject

        /// <summary>カーソルを描画します。</summary>
        /// <param name="e">添付データ</param>
        public override void Paint(PaintEventArgs e)
        {
            base.Paint(e);

            // Nothing is drawn when the cursor reports it cannot be drawn. GetCursorBounds also
            // returns Rectangle.Empty when there is no time axis or no cursor time.
            if (!_cursor.CanDraw()) return;

            ControlPaint.DrawFocusRectangle(e.Graphics, GetCursorBounds());
        }

        /// <summary>カーソルを操作するキーが押下した際、カーソルの移動や設定を行います。</summary>
        /// <param name="e">添付データ</param>
        public override void KeyDown(KeyEventArgs e)
        {
            base.KeyDown(e);

            // Delete clears the time, drops the focus and raises OnHidden.
            if (e.KeyData == Keys.Delete)
            {
                _cursor.Time = null;
                Leave();
                _cursor.OnHidden(EventArgs.Empty);
            }
            // Horizontal graphs step with Left and Right. Vertical graphs step with Up and Down,
            // where Up means a later time.
            if (_parent.Orientation == Orientation.Horizontal)
            {
                if (e.KeyData == Keys.Left)
                {
                    Increment(-1);
                    _cursor.OnMoved(EventArgs.Empty);
                }
                else if (e.KeyData == Keys.Right)
                {
                    Increment(1);
                    _cursor.OnMoved(EventArgs.Empty);
                }
            }
            else
            {
                if (e.KeyData == Keys.Up)
                {
                    Increment(1);
                    _cursor.OnMoved(EventArgs.Empty);
                }
                else if (e.KeyData == Keys.Down)
                {
                    Increment(-1);
                    _cursor.OnMoved(EventArgs.Empty);
                }
            }
        }

        /// <summary>マウスドラッグによってカーソルを移動します。</summary>
        /// <param name="e">イベント引数</param>
        public override void MouseUp(MouseEventArgs e)
        {
            base.MouseUp(e);

            // A drag counts only if MouseDown recorded a start point and the button is released
            // somewhere else. The final Move applies the release position, MoveCancel ends the
            // drag and repaints, and then DragEnd fires.
            if (!_dragStartPoint.IsEmpty && _dragStartPoint != e.Location)
            {
                Move(e.Location);
                MoveCancel();
                OnDragEnd(EventArgs.Empty);
            }
            else if (_nextCursor != null)
            {
                // A click without a drag while a next cursor is still pending shows the current
                // cursor.
                _cursor.OnShown(EventArgs.Empty);
            }
        }

        /// <summary>カーソルのドラッグ操作を開始します。</summary>
        /// <param name="e">イベント引数</param>
        public override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);

            // Only the left button starts a drag. Any other button cancels a drag in progress.
            if (e.Button == MouseButtons.Left)
            {
                _dragStartPoint = e.Location;
                OnDragStart(EventArgs.Empty);
            }
            else
            {
                MoveCancel();
            }
        }

        /// <summary>ドラッグ中、マウスの座標位置へカーソルを移動します。</summary>
        /// <param name="e">イベント引数</param>
        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);

            // The cursor moves only while the left button is held, so a plain hover does nothing.
            // The first move away from the start point swaps in _nextCursor, and the rest of the
            // drag works on that cursor.
            if (e.Button == MouseButtons.Left)
            {
                if (!e.Location.Equals(_dragStartPoint) && _nextCursor != null)
                {
                    _cursor = _nextCursor;
                    _nextCursor = null;
                }

                Move(e.Location);
                OnDragging(EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Spans the cursor's full bounds on one axis. On the other axis it starts one pixel before
        /// point and is width + 2 long, which pads it one pixel on each side.
        /// </summary>
        private interface IOrientationFocus
        {
            Rectangle GetFocusRect(Rectangle bounds, int point, int width);
        }

        private class HorizontalFocus : IOrientationFocus
        {
            public Rectangle GetFocusRect(Rectangle bounds, int point, int width)
                => new Rectangle(point - 1, bounds.Top, width + 2, bounds.Height);
        }

        private class VerticalFocus : IOrientationFocus
        {
            public Rectangle GetFocusRect(Rectangle bounds, int point, int width)
                => new Rectangle(bounds.Left, point - 1, bounds.Width, width + 2);
        }
    }
}
