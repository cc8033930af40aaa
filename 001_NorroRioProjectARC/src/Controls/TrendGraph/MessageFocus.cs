/*
 * Lets the user select one message on a trend graph and then move, edit, copy, cut, delete or
 * re-edit it by mouse, keyboard or context menu. A left-button press records a drag start point,
 * mouse moves update a second point and repaint a moving outline, and the release turns the pixel
 * distance into scale and time steps through the parent graph before clearing both points. Arrow
 * keys go through an orientation strategy chosen from the parent's current orientation, which maps
 * each arrow to a time or scale step. Text is edited in place with a temporary text box or in a
 * property dialog whose result replaces the message in its collection.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using NorroRio.ProjectARC.Properties;

#endregion

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public abstract class MessageFocus : FocusItem
    {
        #region Protected Field

        /// <summary>
        /// The message that every move, edit and clipboard action applies to; subclasses use it in
        /// their IncrementScale.
        /// </summary>
        protected MessageInfo _message;

        #endregion

        #region Private Field

        /// <summary>
        /// Both strategies are built once; OrientationFocus picks between them on each access, so a
        /// change of the parent's orientation takes effect at once.
        /// </summary>
        private readonly HorizontalFocus _horizontalFocus;
        private readonly VerticalFocus _verticalFocus;
        /// <summary>
        /// Point.Empty means no drag is in progress; MouseDown sets both points together and
        /// MoveCancel clears both.
        /// </summary>
        private Point _dragStartPoint = Point.Empty;
        /// <summary>
        /// Latest pointer position during a drag; Paint uses its distance from the start point to
        /// shift the drag outline.
        /// </summary>
        private Point _dragMovePoint = Point.Empty;

        #endregion

        #region Constructor

        protected internal MessageFocus(TrendGraph parent, MessageInfo message)
            : base(parent)
        {
            _message = message;
            _horizontalFocus = new HorizontalFocus(this);
            _verticalFocus = new VerticalFocus(this);
            // The menu is built here, so ContextMenu is set for the whole life of the item until
            // Dispose.
            InitializeContextMenu();
        }

        #endregion Constructor

        #region Private Methods

        private void InitializeContextMenu()
        {
            ContextMenu = new ContextMenuStrip();

            // Items appear in the order Edit, Cut, Copy, Delete, Property, with separators between
            // groups, and each one calls the public method of the same action.
            ContextMenu.Add(Resources.TrendGraph_MessageFocus_ContextMeu_Edit, (sender, e) => ShowEditor());

            ContextMenu.Items.Add(new ToolStripSeparator());
            ContextMenu.Add(Resources.TrendGraph_MessageFocus_ContextMeu_Cut, Keys.X | Keys.Control,
                            (sender, e) => CutMessage());
            ContextMenu.Add(Resources.TrendGraph_MessageFocus_ContextMeu_Copy, Keys.C | Keys.Control,
                            (sender, e) => CopyMessage());

            ContextMenu.Items.Add(new ToolStripSeparator());
            ContextMenu.Add(Resources.TrendGraph_MessageFocus_ContextMeu_Delete, Keys.Delete,
                            (sender, e) => DeleteMessage());
            ContextMenu.Items.Add(new ToolStripSeparator());
            ContextMenu.Add(Resources.TrendGraph_MessageFocus_ContextMeu_Property, (sender, e) => ShowProperty());
        }

        #endregion

        #region Properties

        public ContextMenuStrip ContextMenu { get; private set; }
        protected internal IOrientationFocus OrientationFocus
        {
            get
            {
                // Any orientation other than horizontal or vertical throws NotSupportedException.
                switch (_parent.Orientation)
                {
                    case Orientation.Horizontal:
                        return _horizontalFocus;
                    case Orientation.Vertical:
                        return _verticalFocus;
                    default:
                        throw new NotSupportedException(Resources.Shared_NotSupportedOrientation);
                }
            }
        }

        #endregion

        #region Public Methods

        public abstract void IncrementScale(int increment);

        public virtual void OffsetScale(int offset)
        {
            // By default a drag offset is applied exactly like that many keyboard steps.
            IncrementScale(offset);
        }

        public virtual void IncrementTime(int increment)
        {
            // The step count is turned into a time amount by the parent's time axis and added to
            // the message time; negative steps move it back.
            _message.Time += _parent.AxisTime.GetOffsetTime(increment);
        }

        public virtual void OffsetTime(int offset)
        {
            IncrementTime(offset);
        }

        public void Move(int scaleOffset, int timeOffset)
        {
            // The scale offset is applied before the time offset.
            OffsetScale(scaleOffset);
            OffsetTime(timeOffset);
        }

        public void MoveCancel()
        {
            _dragStartPoint = Point.Empty;
            _dragMovePoint = Point.Empty;
            // The repaint removes the drag outline, since Paint draws it only while the start
            // point is set.
            _parent.Invalidate();
        }

        public void ShowEditor()
        {
            // IsEditing stays true until the Validating handler below resets it.
            _message.IsEditing = true;

            var textBox = new TextBox();
            textBox.Text = _message.Text;
            textBox.Font = _message.Font;
            textBox.MaxLength = 256;

            Rectangle messageBounds = _message.GetBounds();

            // Sizes the box to its text, with a single space as the minimum so an empty box keeps
            // some size, and sets its bottom on the message bottom, centred horizontally. For
            // message bounds Left 100, Top 50, Width 40, Height 20 and a measured 60x18 text, the
            // box gets width 65, height 25, top 50-25+20=45 and left 100-(65-40)/2=88.
            Action setSize = () =>
                             {
                                 var nullWidth = TextRenderer.MeasureText(" ", textBox.Font);
                                 var textWidth = TextRenderer.MeasureText(textBox.Text, textBox.Font);
                                 int width = Math.Max(nullWidth.Width, textWidth.Width) + 5;
                                 int height = Math.Max(nullWidth.Height, textWidth.Height) + 7;
                                 int top = messageBounds.Top - height + messageBounds.Height;
                                 int left = messageBounds.Left - (width - messageBounds.Width)/2;
                                 textBox.SetBounds(left, top, width, height);
                             };

            textBox.TextChanged += (sender, e) => setSize();
            textBox.KeyDown += (sender, e) =>
                               {
                                   // Return moves focus to the graph; the text box then loses
                                   // focus, which in WinForms raises Validating and commits the
                                   // edit.
                                   if (e.KeyData == Keys.Return)
                                   {
                                       _parent.Focus();
                                   }
                               };

            textBox.Validating += (sender, e) =>
                                  {
                                      // Empty or whitespace-only text keeps the old message text,
                                      // but the box is still removed and disposed.
                                      if (!string.IsNullOrWhiteSpace(textBox.Text))
                                      {
                                          _message.Text = textBox.Text;
                                      }
                                      _parent.Controls.Remove(textBox);
                                      textBox.Dispose();
                                      textBox = null;
                                      _message.IsEditing = false;
                                      _parent.ReDraw();
                                  };

            // Called directly because the TextChanged handler was attached after the initial text
            // was set and did not run for it.
            setSize();

            _parent.Controls.Add(textBox);
            textBox.Focus();
            textBox.SelectAll();

            _parent.LeaveFocus();
            _parent.ReDraw();
        }

        public void DeleteMessage()
        {
            // The message is taken out of its owning collection before the item leaves.
            _message.Collection.Remove(_message);
            Leave();
        }

        public void CutMessage()
        {
            // The copy happens first so the clipboard holds a clone before the message is removed.
            CopyMessage();
            DeleteMessage();
        }

        public void CopyMessage()
        {
            // A clone is stored rather than the message itself.
            LocalClipboard.CoppyBuffer = _message.CreateClone();
        }

        public void ShowProperty()
        {
            // The dialog is disposed when the block ends; on any result other than OK nothing
            // changes.
            using (var editor = new MessageEditorDialog(_message))
            {
                DialogResult result = editor.ShowDialog(_parent);

                if (result == DialogResult.OK)
                {
                    MessageInfo message = editor.CreateMessage();
                    // The new message goes into the same index, so its place in the collection
                    // order is kept.
                    int index = _message.Collection.IndexOf(_message);
                    _message.Collection[index] = message;
                    _parent.LeaveFocus();
                }
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            base.Paint(e);

            if (_message.CanDraw())
            {
                Rectangle bounds = _message.GetBounds();
                // The outline grows by 1 pixel up and left and by 3 in size; bounds (10,10,20,20)
                // become (9,9,23,23).
                bounds.X -= 1;
                bounds.Y -= 1;
                bounds.Width += 3;
                bounds.Height += 3;
                ControlPaint.DrawFocusRectangle(e.Graphics, bounds);

                if (!_dragStartPoint.IsEmpty)
                {
                    Rectangle dragBounds = _message.GetBounds();
                    // Shifts the outline by the pointer's travel: start (50,50) and move (60,45)
                    // give X += 10 and Y -= 5, so the outline follows the pointer.
                    dragBounds.X -= _dragStartPoint.X - _dragMovePoint.X;
                    dragBounds.Y -= _dragStartPoint.Y - _dragMovePoint.Y;
                    ControlPaint.DrawFocusRectangle(e.Graphics, dragBounds);
                }
            }
        }

        public override void KeyDown(KeyEventArgs e)
        {
            base.KeyDown(e);

            // Delete asks for confirmation first, while Ctrl+X and Shift+Delete cut without
            // asking.
            if (e.KeyData == Keys.Delete)
            {
                DialogResult result = MessageBox.Show(_parent,
                                                      Resources.
                                                          TrendGraph_MessageFocus_MessageBox_ConfirmDelete,
                                                      AppConfigUtil.Title, MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Asterisk);
                if (result == DialogResult.Yes)
                {
                    DeleteMessage();
                }
            }
            else if (e.KeyData == (Keys.X | Keys.Control) || e.KeyData == (Keys.Delete | Keys.Shift))
            {
                CutMessage();
            }
            else if (e.KeyData == Keys.Left)
            {
                // Each arrow key is mapped to a time or scale step by the strategy for the current
                // orientation.
                OrientationFocus.DoLeft();
            }
            else if (e.KeyData == Keys.Right)
            {
                OrientationFocus.DoRight();
            }
            else if (e.KeyData == Keys.Up)
            {
                OrientationFocus.DoUp();
            }
            else if (e.KeyData == Keys.Down)
            {
                OrientationFocus.DoDown();
            }
            else if (!_dragStartPoint.IsEmpty && e.KeyData == Keys.Escape)
            {
                MoveCancel();
            }
        }

        public override void MouseUp(MouseEventArgs e)
        {
            base.MouseUp(e);

            if (!_dragStartPoint.IsEmpty)
            {
                int offsetX = e.X - _dragStartPoint.X;
                // Y is taken as start minus current, so moving the pointer up gives a positive
                // value; start (100,200) and release (130,180) give offset (30,20).
                int offsetY = _dragStartPoint.Y - e.Y;
                var offset = new Point(offsetX, offsetY);
                // The parent converts the pixel offset into scale and time step counts.
                int scaleOffset = _parent.GetScalePoint(offset);
                int timeOffset = _parent.GetTimePoint(offset);
                Move(scaleOffset, timeOffset);
                MoveCancel();
            }
        }

        public override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);

            // Any button other than left cancels a drag in progress; the right button also opens
            // the menu.
            if (e.Button == MouseButtons.Left)
            {
                _dragStartPoint = e.Location;
                _dragMovePoint = e.Location;
            }
            else
            {
                MoveCancel();
            }

            if (e.Button == MouseButtons.Right)
            {
                ShowContext(e);
            }
        }

        public virtual void ShowContext(MouseEventArgs e)
        {
            // The mouse location is in the graph's client coordinates and is converted to screen
            // coordinates for the menu.
            ContextMenu.Show(_parent.PointToScreen(e.Location));
        }

        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);

            // The outline is only updated while the left button is held.
            if (e.Button == MouseButtons.Left)
            {
                _dragMovePoint = e.Location;
                _parent.Invalidate();
            }
        }

        public override void DoubleClick(EventArgs e)
        {
            base.DoubleClick(e);
            ShowEditor();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The menu belongs to this item, so it is disposed here along with it.
            ContextMenu.Dispose();
            ContextMenu = null;
        }

        #endregion Public Methods

        #region Classes

        /// <summary>
        /// Maps arrow keys to time or scale steps for one graph orientation;
        /// GetIncrementScaleOffset gives the sign of a scale increment for that orientation.
        /// </summary>
        protected internal interface IOrientationFocus
        {
            void DoLeft();
            void DoRight();
            void DoUp();
            void DoDown();
            int GetIncrementScaleOffset(int increment);
        }

        /// <summary>
        /// Horizontal layout: left and right step time, up and down step scale.
        /// </summary>
        private class HorizontalFocus : IOrientationFocus
        {
            #region Fields

            private MessageFocus _focus;

            #endregion

            #region Constructors

            public HorizontalFocus(MessageFocus focus)
            {
                _focus = focus;
            }

            #endregion

            #region Overrides of OrientationFocus

            public void DoLeft()
            {
                _focus.IncrementTime(-1);
            }

            public void DoRight()
            {
                _focus.IncrementTime(+1);
            }

            public void DoUp()
            {
                _focus.IncrementScale(1);
            }

            public void DoDown()
            {
                _focus.IncrementScale(-1);
            }

            public int GetIncrementScaleOffset(int increment)
            {
                // Reverses the sign, so 3 becomes -3.
                return -increment;
            }

            #endregion
        }

        /// <summary>
        /// Vertical layout: left and right step scale, up and down step time.
        /// </summary>
        private class VerticalFocus : IOrientationFocus
        {
            #region Fields

            private MessageFocus _focus;

            #endregion

            #region Constructors

            public VerticalFocus(MessageFocus focus)
            {
                _focus = focus;
            }

            #endregion

            #region Overrides of OrientationFocus

            public void DoLeft()
            {
                _focus.IncrementScale(-1);
            }

            public void DoRight()
            {
                _focus.IncrementScale(+1);
            }

            public void DoUp()
            {
                _focus.IncrementTime(+1);
            }

            public void DoDown()
            {
                _focus.IncrementTime(-1);
            }

            public int GetIncrementScaleOffset(int increment)
            {
                // Keeps the sign unchanged, so 3 stays 3.
                return increment;
            }

            #endregion
        }

        #endregion
    }
}
