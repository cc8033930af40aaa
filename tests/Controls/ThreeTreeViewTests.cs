/*
 * Checks the three-state tree. A node's state passes down to every descendant and up to its
 * ancestors, each of which becomes Checked, Unchecked or Indeterminate from its children. Changed
 * nodes are drawn in red. The first test toggles the base TreeNode.Checked bool, which
 * ThreeTreeNode hides with a CheckState property of the same name. The second test calls the state
 * methods directly, without a view.
 */
using System.Drawing;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.ThreeStateTreeView;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class ThreeTreeViewTests
    {
        [Fact]
        public void ClickingABoxPassesItsStateToChildrenAndParents()
        {
            var a1 = new ThreeTreeNode("a1");
            var a2 = new ThreeTreeNode("a2");
            var a = new ThreeTreeNode("A", new TreeNode[] { a1, a2 });
            var b = new ThreeTreeNode("B");
            var root = new ThreeTreeNode("root", new TreeNode[] { a, b });
            using (var form = new Form())
            {
                var tree = new ThreeTreeView { Dock = DockStyle.Fill, CheckBoxes = true, DrawMode = TreeViewDrawMode.OwnerDrawAll };
                tree.Nodes.Add(root);
                form.Controls.Add(tree);
                form.Show();
                root.ExpandAll();
                Application.DoEvents();

                ((TreeNode)a1).Checked = !((TreeNode)a1).Checked;
                Assert.Equal(CheckState.Unchecked, a1.Checked);
                Assert.Equal(CheckState.Indeterminate, a.Checked);
                Assert.Equal(CheckState.Indeterminate, root.Checked);

                ((TreeNode)a).Checked = !((TreeNode)a).Checked;
                Assert.Equal(CheckState.Checked, a1.Checked);
                Assert.Equal(CheckState.Checked, root.Checked);

                ((TreeNode)root).Checked = !((TreeNode)root).Checked;
                Assert.Equal(new[] { CheckState.Unchecked, CheckState.Unchecked, CheckState.Unchecked, CheckState.Unchecked },
                    new[] { a.Checked, a1.Checked, a2.Checked, b.Checked });
            }
        }

        [Fact]
        public void ParentStateComesFromTheLeavesAndSkipsPlainNodes()
        {
            var leafOff = new ThreeTreeNode("off") { Checked = CheckState.Unchecked };
            var inner = new ThreeTreeNode("inner", new TreeNode[] { leafOff }) { Checked = CheckState.Checked };
            var parent = new ThreeTreeNode("parent", new TreeNode[] { inner, new TreeNode("plain") });

            // A node with no children has nothing to derive a state from, so the result is null.
            Assert.Null(leafOff.ValidateCheckState());
            // inner is itself Checked, but its only leaf is Unchecked and the plain TreeNode is
            // skipped. parent therefore derives Unchecked from the leaf.
            Assert.Equal(CheckState.Unchecked, parent.ValidateCheckState());

            // SetChildState pushes Checked down through inner to the leaf.
            parent.SetChildState(CheckState.Checked);
            Assert.Equal(CheckState.Checked, leafOff.Checked);
            leafOff.Checked = CheckState.Indeterminate;
            // AutoSetParentState carries the leaf's Indeterminate up through both of its
            // ancestors.
            leafOff.AutoSetParentState();
            Assert.Equal(CheckState.Indeterminate, inner.Checked);
            Assert.Equal(CheckState.Indeterminate, parent.Checked);
        }

        [Fact]
        public void ChangedNodesAreDrawnInRed()
        {
            using (var form = new Form { ClientSize = new Size(200, 120) })
            {
                var tree = new ThreeTreeView { Dock = DockStyle.Fill, CheckBoxes = true, DrawMode = TreeViewDrawMode.OwnerDrawAll };
                tree.Nodes.Add(new ThreeTreeNode("changed") { IsChangedConfig = true });
                form.Controls.Add(tree);
                form.Show();
                Application.DoEvents();
                using (var bitmap = new Bitmap(tree.Width, tree.Height))
                {
                    tree.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                    var red = 0;
                    for (var x = 0; x < bitmap.Width; x++)
                        for (var y = 0; y < bitmap.Height; y++)
                            if (bitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()) red++;
                    // Counts exact red pixels in the control's own rendering. More than 10 shows
                    // that red was drawn for the changed node.
                    Assert.True(red > 10);
                }
            }
        }
    }
}
