/*
 * Renders a tree view whose nodes carry a three-state check value, drawing each node's check box,
 * expand button, dotted connector lines, background and text itself. The constructor hooks the
 * draw and check events. On each draw the node handler builds the check box rectangle, positions
 * the expand button from it, then passes both to the line painter before filling the background
 * and writing the text. A click cycles the clicked node's state, pushes it to the children,
 * recomputes the parent, and triggers a full repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;


namespace NorroRio.ProjectARC.Controls.ThreeStateTreeView
{
    public class ThreeTreeView : TreeView
    {
        /// <summary>
        /// Window message number for erasing the background; the message filter below drops it.
        /// </summary>
        private const int WM_ERASEBKGRD = 0x0014;
        public ThreeTreeView()
        {
            // Double buffering, together with the dropped erase message, keeps rows from being
            // cleared before the owner drawing paints them.
            DoubleBuffered = true;
            DrawNode += ThreeTreeView_DrawNode;
            BeforeCheck += ThreeTreeView_BeforeCheck;
            AfterCheck += ThreeTreeView_AfterCheck;
        }

        /// <summary>
        /// Erase-background messages are swallowed, and only messages addressed to this control's
        /// own handle reach the base handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {

            if (m.HWnd == Handle && m.Msg != WM_ERASEBKGRD)
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Maps the node's CheckState onto the matching visual-style check box; any other value
        /// falls back to the unchecked look set on the first line.
        /// </summary>
        void DrawCheckBox(ThreeTreeNode node, Graphics graphics, Point location)
        {
            var checkboxState = CheckBoxState.UncheckedNormal;
            if (node.Checked == CheckState.Checked)
                checkboxState = CheckBoxState.CheckedNormal;
            else if (node.Checked == CheckState.Unchecked)
                checkboxState = CheckBoxState.UncheckedNormal;
            else if (node.Checked == CheckState.Indeterminate)
                checkboxState = CheckBoxState.MixedNormal;

            CheckBoxRenderer.DrawCheckBox(graphics, location, checkboxState);

        }

        /// <summary>
        /// Nodes with IsChangedConfig are drawn in a bold copy of their font and in red, overriding
        /// the brush chosen from the selection state.
        /// </summary>
        void DrawText(ThreeTreeNode node, Graphics graphics, Brush brush)
        {
            var font = node.NodeFont != null ? node.NodeFont : this.Font;
            Brush brsh = brush;
            if (node.IsChangedConfig)
            {
                font = new Font(font, FontStyle.Bold);
                brsh = Brushes.Red;
            }

            var textSize = graphics.MeasureString(node.Text, font);
            // Centres the text vertically in the row; for example a 16-pixel row and 13-pixel text
            // give an offset of 1.5.
            var h = (node.Bounds.Height - textSize.Height) / 2;
            var point = (PointF)node.Bounds.Location;
            point.Y += h;
            point.X += 1;
            graphics.DrawString(node.Text, font, brsh, point);
        }

        /// <summary>
        /// Uses the themed open or closed glyph when visual styles define it, otherwise draws a
        /// gray box with a minus sign that becomes a plus when the node is collapsed.
        /// </summary>
        void DrawExpandButton(ThreeTreeNode node, Graphics graphics, Rectangle rectangle)
        {



            var glyph = node.IsExpanded ? VisualStyleElement.TreeView.Glyph.Opened : VisualStyleElement.TreeView.Glyph.Closed;
            if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(glyph))
            {
                new VisualStyleRenderer(glyph).DrawBackground(graphics, rectangle);
            }
            else
                using (Pen borderPen = new Pen(Color.Gray, 1))
                using (Pen signPen = new Pen(Color.Black, 1))
                {
                    // Shrinks the box by one pixel so its right and bottom borders stay inside the
                    // given rectangle.
                    Rectangle theRectangle = new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width - 1, rectangle.Height - 1);
                    graphics.DrawRectangle(borderPen, theRectangle);
                    
                    // horizontal line
                    graphics.DrawLine(
                        signPen,
                        new Point(theRectangle.Left + 2, theRectangle.Top + theRectangle.Height / 2),
                        new Point(theRectangle.Right - 2, theRectangle.Top + theRectangle.Height / 2)
                        );
                    // vertical line
                    if (!node.IsExpanded)
                    {
                        graphics.DrawLine(
                            signPen,
                            new Point(theRectangle.Left + theRectangle.Width / 2, theRectangle.Top + 2),
                            new Point(theRectangle.Left + theRectangle.Width / 2, theRectangle.Bottom - 2));
                    }
                }
        }

        /// <summary>
        /// Draws dotted connectors to the left of the check box. Nodes with children start the
        /// horizontal line at the expand button's right edge and draw vertical stubs only above and
        /// below the button. Leaf nodes start it at the button's centre column.
        /// </summary>
        void DrawLine(ThreeTreeNode node, Graphics graphics, Rectangle bounds, Rectangle checkBoxRectangle, Rectangle expandButtonRectangle)
        {



            using (Pen dashedLinePen = new Pen(Color.DimGray))
            {
                dashedLinePen.DashStyle = DashStyle.Dot;
                // Column of the vertical connector, the horizontal centre of the expand button;
                // dashTopY is the row's vertical middle.
                var dashStartX = expandButtonRectangle.Left + expandButtonRectangle.Width / 2;
                var dashTopY = bounds.Top + bounds.Height / 2;

                if (node.Nodes.Count > 0)
                {
                    // Paint line to child check box
                    graphics.DrawLine(dashedLinePen, new Point(expandButtonRectangle.Right, dashTopY),
                        new Point(node.Bounds.Left - checkBoxRectangle.Width, dashTopY));

                    // Paint line to parent in vertical way
                    if (node.PrevNode != null)
                    {
                        graphics.DrawLine(dashedLinePen,
                            new Point(dashStartX, expandButtonRectangle.Top),
                            new Point(dashStartX, bounds.Top));
                    }
                    // Paint line to next
                    if (node.NextNode != null)
                    {
                        graphics.DrawLine(dashedLinePen,
                            new Point(dashStartX, expandButtonRectangle.Bottom),
                            new Point(dashStartX, bounds.Bottom));
                    }

                    // Paint line between parent and others 
                    if (node.Level > 0)
                    {
                        // For each ancestor level that still has a following sibling, a vertical
                        // line is carried through this row so the ancestor's branch stays
                        // continuous.
                        for (int i = 0; i < node.Level; i++)
                        {
                            // Evaluate whether parent has next node or not
                            if (ValidateParentNextNode(node, i + 1))
                            {
                                // Example: text at x = 60, a 16-pixel check box and i = 0 give 60
                                // - 16 - 19 - 10 = 15. Each higher level moves 19 pixels further
                                // left.
                                var distance = node.Bounds.Left - checkBoxRectangle.Width - 19 * (i + 1) - 10;
                                graphics.DrawLine(dashedLinePen,
                                    new Point(distance, bounds.Top + 1),
                                    new Point(distance, bounds.Bottom + 1));
                            }
                        }
                    }
                }
                // Noexpandable node
                else
                {
                    // Paint line to child check box
                    graphics.DrawLine(dashedLinePen, new Point(dashStartX, dashTopY),
                        new Point(node.Bounds.Left - checkBoxRectangle.Width, dashTopY));

                    // Paint line to parent in vertical way
                    if (node.PrevNode != null || node.Level > 0)
                    {
                        graphics.DrawLine(dashedLinePen,
                                     new Point(dashStartX, dashTopY),
                                     new Point(dashStartX, bounds.Top));
                    }
                    // Paint line to next
                    if (node.NextNode != null)
                    {
                        graphics.DrawLine(dashedLinePen,
                                       new Point(dashStartX, dashTopY),
                                       new Point(dashStartX, bounds.Bottom));
                    }

                    // Paint line between parent and others 
                    if (node.Level > 0)
                    {
                        for (int i = 0; i < node.Level; i++)
                        {
                            // Evaluate whether parent has next node or not
                            if (ValidateParentNextNode(node, i + 1))
                            {
                                var distance = node.Bounds.Left - checkBoxRectangle.Width - 19 * (i + 1) - 10;
                                graphics.DrawLine(dashedLinePen,
                                    new Point(distance, bounds.Top + 1),
                                    new Point(distance, bounds.Bottom + 1));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Evaluate the node whether is next node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        bool ValidateParentNextNode(TreeNode node, int level)
        {
            var currentNode = node;
            bool returnValue = false;
            for (int i = 0; i < level; i++)
            {
                currentNode = currentNode.Parent;

                if (currentNode == null)
                {
                    break;
                }
            }
            if (currentNode != null && currentNode.NextNode != null)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Paints the row background before the text. A selected node gets the highlight colour
        /// plus a focus rectangle. Other nodes use their own back colour or, if that is empty, the
        /// control's.
        /// </summary>
        void DrawFocus(ThreeTreeNode node, Graphics graphics, Rectangle bounds, TreeNodeStates state)
        {

            if (state.HasFlag(TreeNodeStates.Selected))
            {
                // Widens the highlight by 7 percent; a 100-pixel-wide label gets a 107-pixel bar.
                var rectangle = new Rectangle(node.Bounds.Left, node.Bounds.Top, (int)(node.Bounds.Width * 1.07), node.Bounds.Height);
                graphics.FillRectangle(SystemBrushes.Highlight, rectangle);
                ControlPaint.DrawFocusRectangle(graphics, rectangle);
            }
            else
            {
                var bColor = node.BackColor.IsEmpty ? this.BackColor : node.BackColor;
                // System colours use the shared system brush, while other colours get a temporary
                // brush that is disposed after the fill.
                if (bColor.IsSystemColor)
                    graphics.FillRectangle(SystemBrushes.FromSystemColor(bColor), node.Bounds);
                else
                    using (var backBrush = new SolidBrush(bColor))
                        graphics.FillRectangle(backBrush, node.Bounds);
            }
        }


        /// <summary>
        /// Selected nodes get white text; others use their fore colour, or the control's when the
        /// node's is empty.
        /// </summary>
        Brush GetBrush(ThreeTreeNode node, TreeNodeStates state)
        {
            Brush brush;
            if (state.HasFlag(TreeNodeStates.Selected))
            {
                brush = Brushes.White;
            }
            else
            {
                var clr = node.ForeColor.IsEmpty ? this.ForeColor : node.ForeColor;
                brush = clr.IsSystemColor ? SystemBrushes.FromSystemColor(clr) : new SolidBrush(clr);
            }
            return brush;
        }
        void ThreeTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Rows with empty bounds, such as hidden nodes, and nodes that are not ThreeTreeNode
            // are skipped entirely.
            if (!e.Node.Bounds.IsEmpty && e.Node is ThreeTreeNode)
            {
                var node = e.Node as ThreeTreeNode;

                // The check box, expand button and lines are drawn only in OwnerDrawAll mode; in
                // other modes only the background and text below are painted.
                if (this.DrawMode == TreeViewDrawMode.OwnerDrawAll)
                {
                    // Without check boxes this rectangle has zero size, so the expand button is
                    // placed directly from the text's left edge minus one row height.
                    var checkboxRectangle = new Rectangle(e.Node.Bounds.Left - e.Bounds.Height, e.Bounds.Top, 0, 0);
                    if (this.CheckBoxes)
                    {
                        //draw checkbox
                        // The check box is a square as tall as the row and sits just left of the
                        // text. For example, with a 16-pixel row and text starting at x = 60, it
                        // covers 44 to 60.
                        checkboxRectangle = new Rectangle(e.Node.Bounds.Left - e.Bounds.Height, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height);
                        // Example: a 16-pixel row with the check box at x = 44 puts the expand
                        // button at x = 28, 4 pixels below the row top, 11 by 11 pixels.
                        DrawCheckBox(node, e.Graphics, checkboxRectangle.Location);
                    }
                    //draw expandButtons
                    var expandButtonRectangle = new Rectangle(checkboxRectangle.Left - checkboxRectangle.Width, e.Bounds.Top + 4,
                        e.Bounds.Height - 5, e.Bounds.Height - 5);
                    // Only nodes with children get an expand button, but its rectangle is still
                    // passed to the line painter for leaves.
                    if (node.Nodes.Count > 0)
                        DrawExpandButton(node, e.Graphics, expandButtonRectangle);

                    // Draw vertical and horizontal lines
                    DrawLine(node, e.Graphics, e.Bounds, checkboxRectangle, expandButtonRectangle);
                }

                var brush = GetBrush(node, e.State);
                // The background is filled before the text is drawn so the fill does not cover it.
                DrawFocus(node, e.Graphics, e.Bounds, e.State);
                DrawText(node, e.Graphics, brush);
            }
        }

        /// <summary>
        /// Cycles the node's three-state value: Checked becomes Unchecked, while Unchecked and
        /// Indeterminate both become Checked. The new value is applied to all children, and then
        /// the parent's state is recomputed.
        /// </summary>
        void ThreeTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            var node = e.Node as ThreeTreeNode;
            if (node != null)
            {
                switch (node.Checked)
                {
                    case CheckState.Checked:
                        node.Checked = CheckState.Unchecked;
                        node.SetChildState(CheckState.Unchecked);
                        break;
                    case CheckState.Unchecked:
                        node.Checked = CheckState.Checked;
                        node.SetChildState(CheckState.Checked);
                        break;
                    case CheckState.Indeterminate:
                        node.Checked = CheckState.Checked;
                        node.SetChildState(CheckState.Checked);
                        break;
                    default:
                        // Any CheckState outside the three handled values throws before the parent
                        // is touched.
                        throw new ArgumentOutOfRangeException();
                }
                node.AutoSetParentState();
            }
        }

        void ThreeTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Repaints the whole control, because one click can change the boxes of children and
            // ancestors in other rows.
            Invalidate(false);
        }
    }
}
