/*
 * An observable list of Cursor objects. It overrides the insert, replace, remove and clear hooks
 * so that each member's Collection back-reference and PropertyChanged subscription match its
 * membership. Any property change in a member is raised again as this collection's own
 * PropertyChanged. Add(name) rejects a name already present in Parent, then builds the cursor from
 * Parent.Parent. Draw hands the graphics and offset to each cursor in list order.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System;
using NorroRio.ProjectARC.Properties;


namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class CursorCollection : ObservableCollection<Cursor>
    {
        internal readonly Cursors Parent;

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        public CursorCollection(Cursors parent)
        {
            Parent = parent;
        }

        internal void Draw(Graphics g, int offsetSecconds)
        {
            foreach (var cursor in this)
            {
                cursor.Draw(g, offsetSecconds);
            }
        }

        public Cursor Add(string name)
        {
            // The duplicate-name check runs over Parent, not over this list alone.
            if (Parent.Any(r => r.Name == name))
            {
                throw new ArgumentException(Resources.TrendGraph_CursorCollection_SamNameCursorAlreadyExists, "name");
            }

            var cursor = new Cursor(Parent.Parent, name);

            // This goes through InsertItem, which links the new cursor and subscribes to it.
            this.Add(cursor);

            return cursor;
        }

        protected override void SetItem(int index, Cursor item)
        {

            // The old item is unlinked before the replacement is stored and linked. A null
            // replacement throws NullReferenceException when it is linked.
            var oldItem = this[index];

            if (oldItem != null)
            {
                oldItem.Collection = null;
                oldItem.PropertyChanged -= Cursor_PropertyChanged;
            }

            base.SetItem(index, item);

            item.Collection = this;
            item.PropertyChanged += Cursor_PropertyChanged;
        }

        protected override void InsertItem(int index, Cursor item)
        {
            base.InsertItem(index, item);

            item.Collection = this;
            item.PropertyChanged += Cursor_PropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            var oldItem = this[index];

            if (oldItem != null)
            {
                oldItem.Collection = null;
                oldItem.PropertyChanged -= Cursor_PropertyChanged;
            }

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Items are unlinked first, because once the base clears the list they can no longer
            // be reached.
            foreach (var oldItem in this)
            {
                if (oldItem != null)
                {
                    oldItem.Collection = null;
                    oldItem.PropertyChanged -= Cursor_PropertyChanged;
                }
            }

            base.ClearItems();
        }

        private void Cursor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each member change produces one event with this collection as sender. The member's
            // own arguments are not passed on.
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
    }
}
