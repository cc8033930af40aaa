/*
 * Extension helpers that create a ToolStripMenuItem with text and a Click handler, append it to a
 * ContextMenuStrip's Items and return it. The shortcut overload sets ShortcutKeys after the item
 * is added.
 */
using System;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls.TrendGraph {
    static class ContextMenuStripExtensions {
        public static ToolStripMenuItem Add(this ContextMenuStrip context, string text, Keys shortcut, EventHandler onClick) {
            var item = context.Add(text, onClick);
            item.ShortcutKeys = shortcut;

            return item;
        }

        public static ToolStripMenuItem Add(this ContextMenuStrip context, string text, EventHandler onClick) {
            var item = new ToolStripMenuItem();
            item.Text = text;
            item.Click += onClick;
            context.Items.Add(item);

            return item;
        }
    }
}
