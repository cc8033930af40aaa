/*
 * Lets the user drag on an axis scale of the trend graph, either near its inner edge to change the
 * scale's width or across it to pick a new value range. MouseDown chooses the action from where
 * the press lands, MouseMove applies a width change live or records the drag point, and MouseUp
 * turns the two points into a new Minimum and Maximum. The fields holding the action, start point,
 * current point and base width are shared by these handlers, and CancelAction resets them after a
 * release, Escape, or a non-left press. Two orientation helpers hold the axis-specific geometry,
 * and OrientationFocus picks one from the parent's orientation on each call.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorroRio.Extensions;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class AxisScaleFocus : FocusItem
    {
        #region Enumerations
        /// <summary>
        /// Which drag is in progress; None means no press is being tracked.
        /// </summary>
        private enum FocusAction
        {
            None,
            ChangeWidth,
            ChangeScale
        }
        #endregion

        #region Subclasses
        /// <summary>
        /// Geometry for a horizontal graph, where the width is measured along X and range lines run
        /// across the axis at a fixed Y.
        /// </summary>
        private class HorizontalFocus : IOrientationFocus
        {
            private AxisScaleFocus _focus;
            private AxisScale Axis { get { return _focus._axisScale; } }

            public System.Windows.Forms.Cursor WidthChangeCursor { get { return System.Windows.Forms.Cursors.SizeWE; } }

            public HorizontalFocus(AxisScaleFocus focus)
            {
                _focus = focus;
            }

            /// <summary>
            /// The grab zone is the last 8 pixels on the side facing the plot, chosen by Direction.
            /// For example, with bounds ending at Right 60 and TopOrLeft, any X above 52 counts;
            /// Direction values other than the two listed never allow resizing.
            /// </summary>
            public bool IsSizeChangePos(Point location)
            {
                Rectangle rect = Axis.GetBounds();

                switch (Axis.Direction)
                {
                    case AxisDirection.TopOrLeft:
                        return location.X > rect.Right - 8;

                    case AxisDirection.BottomOrRight:
                        return location.X < (rect.Left + 8);
                }

                return false;
            }

            /// <summary>
            /// Only Y is passed through RoundingRange with the axis bounds, so the marker line
            /// follows the axis rather than the raw mouse position; X is kept unchanged.
            /// </summary>
            public Point RoundingCurrent(Point point)
            {
                Rectangle rect = Axis.GetAxisBounds();
                int y = point.Y.RoundingRange(rect.Top, rect.Bottom);
                return new Point(point.X, y);
            }

            public int GetWidthValue(Point location)
            {
                return location.X;
            }

            public void DrawScaleChangeBorder(Graphics g, Pen pen, Point location)
            {
                Rectangle rect = Axis.GetAxisBounds();
                g.DrawLine(pen, rect.Left, location.Y, rect.Right, location.Y);
            }
        }

        /// <summary>
        /// Mirror of HorizontalFocus with the axes swapped: the width is measured along Y, and
        /// markers are vertical lines at the point's X.
        /// </summary>
        private class VerticalFocus : IOrientationFocus
        {
            private AxisScaleFocus _focus;
            private AxisScale Axis { get { return _focus._axisScale; } }

            public System.Windows.Forms.Cursor WidthChangeCursor { get { return System.Windows.Forms.Cursors.SizeNS; } }

            public VerticalFocus(AxisScaleFocus focus)
            {
                _focus = focus;
            }

            public bool IsSizeChangePos(Point location)
            {
                Rectangle rect = Axis.GetBounds();

                switch (Axis.Direction)
                {
                    case AxisDirection.TopOrLeft:
                        return location.Y > rect.Bottom - 8;

                    case AxisDirection.BottomOrRight:
                        return location.Y < (rect.Top + 8);
                }

                return false;
            }

            public Point RoundingCurrent(Point point)
            {
                Rectangle rect = Axis.GetAxisBounds();
                int x = point.X.RoundingRange(rect.Left, rect.Right);
                return new Point(x, point.Y);
            }

            public int GetWidthValue(Point location)
            {
                return location.Y;
            }

            public void DrawScaleChangeBorder(Graphics g, Pen pen, Point location)
            {
                Rectangle rect = Axis.GetAxisBounds();
                g.DrawLine(pen, location.X, rect.Top, location.X, rect.Bottom);
            }
        }

        private interface IOrientationFocus
        {
            System.Windows.Forms.Cursor WidthChangeCursor { get; }

            bool IsSizeChangePos(Point location);
            Point RoundingCurrent(Point point);
            int GetWidthValue(Point location);
            void DrawScaleChangeBorder(Graphics g, Pen pen, Point location);
        }
        #endregion

        #region Fields
        protected internal readonly AxisScale _axisScale;

        private readonly HorizontalFocus _horizontalFocus;
        private readonly VerticalFocus _verticalFocus;

        private Point? _actionStart = null;
        private Point? _actionCurrent = null;
        private FocusAction _action;
        private int _baseWidth;
        #endregion

        #region Properties
        /// <summary>
        /// Evaluated on every access, so a change of the parent's orientation takes effect on the
        /// next mouse event. Any orientation other than Horizontal or Vertical throws.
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
                }

                throw new NotSupportedException(NorroRio.ProjectARC.Properties.Resources.Shared_NotSupportedOrientation);
            }
        }

        /// <summary>
        /// True only once a drag has moved after the press; a press and release without movement
        /// leaves _actionCurrent null and the click goes through.
        /// </summary>
        public override bool CancelMouseClick
        {
            get
            {
                return _action != FocusAction.None && _actionCurrent != null;
            }
        }
        #endregion

        #region Constructors
        protected internal AxisScaleFocus(TrendGraph parent, AxisScale axisScale)
            : base(parent)
        {
            _axisScale = axisScale;

            _horizontalFocus = new HorizontalFocus(this);
            _verticalFocus = new VerticalFocus(this);
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Clears all drag state and repaints so that any range markers drawn by Paint disappear.
        /// </summary>
        private void CancelAction()
        {
            _action = FocusAction.None;
            _actionStart = null;
            _actionCurrent = null;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            _parent.Invalidate();
        }

        public override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);

            // Any other button aborts a drag already in progress instead of starting a new one.
            if (e.Button == MouseButtons.Left)
            {
                if (OrientationFocus.IsSizeChangePos(e.Location))
                {
                    _action = FocusAction.ChangeWidth;
                    // The width at press time is stored so that each move computes the new width
                    // from this base, not from the previous move's result.
                    _baseWidth = _axisScale.Width;
                    System.Windows.Forms.Cursor.Current = OrientationFocus.WidthChangeCursor;
                }
                else
                {
                    _action = FocusAction.ChangeScale;
                }

                _actionStart = e.Location;
                // Cleared so that a stale point from an earlier drag cannot be used before the
                // first move.
                _actionCurrent = null;
            }
            else
            {
                CancelAction();
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);

            if (_action == FocusAction.ChangeWidth && _actionStart != null)
            {
                _actionCurrent = e.Location;

                // The mouse delta is added for TopOrLeft and subtracted otherwise, so dragging
                // toward the plot grows the scale. For example, with a base of 50 and a press at
                // 100, moving to 120 gives 70 for TopOrLeft and 30 for BottomOrRight.
                int sum = _baseWidth;
                int prev = OrientationFocus.GetWidthValue(_actionStart.Value);
                int current = OrientationFocus.GetWidthValue(_actionCurrent.Value);

                switch (_axisScale.Direction)
                {
                    case AxisDirection.TopOrLeft:
                        sum += current - prev;
                        break;

                    default:
                        sum += prev - current;
                        break;
                }

                // The result is passed through RoundingRange with the bounds 1 and 300 before it
                // is assigned.
                _axisScale.Width = sum.RoundingRange(1, 300);
            }
            else if (_action == FocusAction.ChangeScale)
            {
                _actionCurrent = OrientationFocus.RoundingCurrent(e.Location);
                _parent.Invalidate();
            }
        }

        public override void MouseUp(MouseEventArgs e)
        {
            base.MouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                // A release with no move in between leaves _actionCurrent null and the range
                // unchanged.
                if (_action == FocusAction.ChangeScale && _actionStart != null && _actionCurrent != null)
                {
                    int startPos = _parent.GetScalePoint(_actionStart.Value);
                    int endPos = _parent.GetScalePoint(_actionCurrent.Value);
                    // Equal positions would give an empty range, so the current Minimum and
                    // Maximum are left as they are.
                    if (startPos != endPos)
                    {
                        IEnumerable<AxisScale.TickInfo> majors = _axisScale.GetMajorTicks();
                        IEnumerable<AxisScale.TickInfo> minors = _axisScale.GetMinorTicks(majors);
                        IEnumerable<AxisScale.TickInfo> merged = majors.Concat(minors);

                        decimal startValue = 0;
                        // When a major or minor tick lies exactly on the position, its value is
                        // used, so the range can snap to exact tick values; otherwise the value is
                        // converted from the pixel position.
                        AxisScale.TickInfo start = merged.FirstOrDefault(r => (int)r.Point == startPos);
                        if (start != null)
                        {
                            startValue = start.Value;
                        }
                        else
                        {
                            startValue = _axisScale.GetValueOfClient(startPos);
                        }

                        decimal scaleCurrent = 0;
                        AxisScale.TickInfo current = merged.FirstOrDefault(r => (int)r.Point == endPos);
                        if (current != null)
                        {
                            scaleCurrent = current.Value;
                        }
                        else
                        {
                            scaleCurrent = _axisScale.GetValueOfClient(endPos);
                        }

                        // Min and Max let the drag run in either direction. For example, a start
                        // value of 80 and an end value of 20 give Minimum 20 and Maximum 80.
                        _axisScale.Minimum = Math.Min(startValue, scaleCurrent);
                        _axisScale.Maximum = Math.Max(startValue, scaleCurrent);
                    }
                }

                // Any left release ends the drag, including a width change or a range drag that
                // was rejected.
                CancelAction();
            }
        }

        public override void KeyDown(KeyEventArgs e)
        {
            base.KeyDown(e);

            if (e.KeyData == Keys.Escape)
            {
                CancelAction();
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            base.Paint(e);

            // The current point is drawn in red and the start point in blue. Blue is drawn last,
            // so it stays visible when the two lines overlap.
            if (_action == FocusAction.ChangeScale && _actionStart != null && _actionCurrent != null)
            {
                OrientationFocus.DrawScaleChangeBorder(e.Graphics, Pens.Red, _actionCurrent.Value);
                OrientationFocus.DrawScaleChangeBorder(e.Graphics, Pens.Blue, _actionStart.Value);
            }
        }
        #endregion
    }
}
