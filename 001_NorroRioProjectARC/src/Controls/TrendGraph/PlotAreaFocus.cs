/*
 * Handles a graph's plot area. It offers a right-click context menu for creating or pasting
 * messages, but only when the graph's ManualEnables includes Message. The menu is built once in
 * the constructor. Each menu item places its message at the menu's own position converted to graph
 * coordinates. CreateMessage adds a new PercentMessageInfo to the graph's Messages, and
 * PasteMessage hands the work to the graph.
 */
using System.Windows.Forms;
using System.Drawing;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class PlotAreaFocus : FocusItem
    {
        protected internal readonly PlotArea _plotArea;

        private ToolStripItem _pasteMessageMenuItem;

        public ContextMenuStrip ContextMenu { get; private set; }

        protected internal PlotAreaFocus(TrendGraph parent, PlotArea plotArea)
            : base(parent)
        {
            this._plotArea = plotArea;

            InitializeContextMenu();
        }

        private void InitializeContextMenu()
        {
            this.ContextMenu = new ContextMenuStrip();

            // The menu opens at the click point, so converting its screen location back to client
            // coordinates places the message where the user right-clicked.
            this.ContextMenu.Add(Resources.
                TrendGraph_PlotAreaFocus_ContextMeu_CreateMessagre, (sender, e) => CreateMessage(_parent.PointToClient(ContextMenu.Bounds.Location)));

            this._pasteMessageMenuItem = this.ContextMenu.Add(Resources.
                TrendGraph_PlotAreaFocus_ContextMeu_PasteMessagre, Keys.V | Keys.Control, (sender, e) => PasteMessage(_parent.PointToClient(ContextMenu.Bounds.Location)));
        }

        public void CreateMessage(Point location)
        {
            PercentMessageInfo message = new PercentMessageInfo();

            this._parent.Messages.Add(message);

            message.Text = Resources.TrendGraph_PlotAreaFocus_NewMessage;
            message.SetLocation(location);
        }

        public void PasteMessage(Point location)
        {
            this._parent.PasteMessage(location);
        }

        public override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);

            // Base handling always runs first. The menu appears only for the right button with
            // message editing enabled.
            if (e.Button == MouseButtons.Right && _parent.ManualEnables.HasFlag(ManualEnables.Message))
            {
                // Paste is enabled only when the buffer holds a MessageInfo or a subclass of it.
                // An empty buffer gives false.
                this._pasteMessageMenuItem.Enabled = LocalClipboard.CoppyBuffer is MessageInfo;

                this.ContextMenu.Show(_parent.PointToScreen(e.Location));
            }
        }
    }
}
