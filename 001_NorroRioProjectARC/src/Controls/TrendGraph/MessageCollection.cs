/*
 * Holds the messages drawn on a trend graph, along with one font, back colour, fore colour and
 * visibility setting that applies to all of them. Each appearance setter raises its own changed
 * event only when the value really differs, then feeds the internal PropertyChanged event. Adding,
 * replacing, removing or clearing items sets each message's Collection back-reference and
 * subscribes or unsubscribes its PropertyChanged handler, so a change inside any contained message
 * reaches that same event. The expandable converter lets a property grid show these settings as
 * nested properties.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MessageCollection : ObservableCollection<MessageInfo>
    {
        /// <summary>
        /// ColorConverter reads four comma-separated values as alpha, red, green, blue, so the back
        /// colour is fully transparent white; the fore text has three values, read as red, green,
        /// blue, which gives opaque black.
        /// </summary>
        protected const string DefaultBackColorText = "0, 255, 255, 255";
        protected const string DefaultForeColorText = "0, 0, 0";
        private const bool DefaultVisible = true;

        /// <summary>
        /// Supplies the fallback font when no font has been set here.
        /// </summary>
        internal readonly TrendGraph Parent;

        private Font _font;
        public Font Font
        {
            get
            {
                // A null backing field means the font is inherited, so later changes to the
                // parent's font show through until a font is assigned here.
                return _font ?? Parent.Font;
            }
            set
            {
                if (!ReferenceEquals(_font, value))
                {
                    _font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// These follow the WinForms designer pattern: the font is serialized only when set
        /// explicitly, and a reset goes back to inheriting it.
        /// </summary>
        protected internal virtual bool ShouldSerializeFont()
        {
            return _font != null;
        }
        protected internal virtual void ResetFont()
        {
            _font = null;
        }
        public event EventHandler FontChanged;
        protected virtual void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null)
                FontChanged(this, e);
            // Every specific change event is followed by the general PropertyChanged, so a
            // listener on PropertyChanged alone sees all appearance changes.
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private Color _backColor = DefaultBackColor;
        /// <summary>
        /// Parsed again on each read; the field initializer calls it once per instance.
        /// </summary>
        protected static Color DefaultBackColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultBackColorText);
            }
        }
        [DefaultValue(typeof(Color), DefaultBackColorText)]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler BackColorChanged;
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
                BackColorChanged(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private Color _foreColor = DefaultForeColor;
        protected static Color DefaultForeColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultForeColorText);
            }
        }
        [DefaultValue(typeof(Color), DefaultForeColorText)]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    OnForeColorChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler ForeColorChanged;
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
                ForeColorChanged(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private bool _visible = DefaultVisible;
        [DefaultValue(DefaultVisible)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler VisibleChanged;
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// Internal aggregate notification, raised by this collection's own setting changes and by
        /// changes in any contained message.
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        public MessageCollection(TrendGraph parent)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Messages are drawn in list order, so a later message paints over an earlier one where
        /// they overlap.
        /// </summary>
        internal void Draw(Graphics g, int offsetSecconds)
        {
            foreach (var message in this)
            {
                message.Draw(g, offsetSecconds);
            }
        }

        #region IList<MessageInfo> Members
        /// <summary>
        /// The outgoing message is detached before the base replaces it, so it stops pointing at
        /// this collection and stops notifying it.
        /// </summary>
        protected override void SetItem(int index, MessageInfo item)
        {
            var oldMessage = this[index];
            if (oldMessage != null)
            {
                oldMessage.Collection = null;
                oldMessage.PropertyChanged -= Message_PropertyChanged;
            }

            base.SetItem(index, item);
            item.Collection = this;
            item.PropertyChanged += Message_PropertyChanged;
        }

        protected override void InsertItem(int index, MessageInfo item)
        {
            base.InsertItem(index, item);
            item.Collection = this;
            item.PropertyChanged += Message_PropertyChanged;
        }

        /// <summary>
        /// The item is read before the base removal, while it is still in the list at this index.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            if (item != null)
            {
                item.Collection = null;
                item.PropertyChanged -= Message_PropertyChanged;
            }
            base.RemoveItem(index);
        }

        /// <summary>
        /// Every item is unhooked before the base empties the list; after that the items could no
        /// longer be reached.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                if (item != null)
                {
                    item.Collection = null;
                    item.PropertyChanged -= Message_PropertyChanged;
                }
            }
            base.ClearItems();
        }
        #endregion
        /// <summary>
        /// The message's own event args are not forwarded; a new collection-level notification is
        /// raised instead.
        /// </summary>
        private void Message_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
    }
}
