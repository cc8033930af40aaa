/*
 * Holds the TUS messages of one TrendGraph together with the display settings they share: font,
 * back colour, fore colour and visibility. Adding, replacing, removing or clearing items sets or
 * clears each item's Collection back-reference and hooks or unhooks its PropertyChanged handler.
 * As a result, a change to any held item or to a shared setting surfaces as this collection's
 * internal PropertyChanged event. Draw passes the same time offset to each message in list order.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// TUS가 포함되는 메세지 데이터 모음 입니다.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TusMessageCollection : ObservableCollection<TusMessageInfo>
    {
        #region Fields (8)

        /// <summary>
        /// 해당 TUS가 포함되는 메세지 데이터 모음에 대한 부모
        /// </summary>
        internal readonly TrendGraph Parent;
        /// <summary>
        /// Starts from the parsed default, so it matches the DefaultValue attribute on BackColor
        /// and the designer treats it as unchanged.
        /// </summary>
        private Color _backColor = DefaultBackColor;
        private Font _font;
        private Color _foreColor = DefaultForeColor;
        private bool _visible = DefaultVisible;

        /// <summary>
        /// The Color converter reads four parts as alpha, red, green and blue, so alpha 0 makes the
        /// default back colour fully transparent white. The same text feeds the DefaultValue
        /// attribute.
        /// </summary>
        protected const string DefaultBackColorText = "0, 255, 255, 255";
        /// <summary>
        /// The Color converter reads three parts as red, green and blue with full alpha, giving
        /// opaque black.
        /// </summary>
        protected const string DefaultForeColorText = "0, 0, 0";
        private const bool DefaultVisible = true;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// TusMessageCollection class의 새 인스턴스로 초기화 합니다.
        /// </summary>
        /// <param name="parent">해당 TUS가 포함되는 메세지 데이터 모음에 대한 부모</param>
        public TusMessageCollection(TrendGraph parent)
        {
            this.Parent = parent;
        }

        #endregion Constructors

        #region Properties (8)

        public Font Font
        {
            // While no font is set, this falls back to the parent graph's font, so with a null
            // parent the getter throws.
            get { return _font ?? Parent.Font; }
            set
            {
                if (_font != value)
                {
                    _font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Designer hooks found by name: the font is saved only when set on this collection.
        /// ResetFont returns to inheriting the parent font without raising FontChanged.
        /// </summary>
        protected internal virtual bool ShouldSerializeFont()
        {
            return (_font != null);
        }

        protected internal virtual void ResetFont()
        {
            _font = null;
        }

        protected static Color DefaultBackColor
        {
            // Runs the type converter on every access rather than caching the result.
            get { return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(DefaultBackColorText); }
        }

        [DefaultValue(typeof(Color), DefaultBackColorText)]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    this._backColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        protected static Color DefaultForeColor
        {
            get { return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(DefaultForeColorText); }
        }

        [DefaultValue(typeof(Color), DefaultForeColorText)]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if(_foreColor != value)
                {
                    this._foreColor = value;
                    OnForeColorChanged(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(DefaultVisible)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if(_visible != value)
                {
                    this._visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        #endregion Properties

        #region Methods (11)

        // Internal Methods (1) 

        /// <summary>
        /// 해당 TUS를 그립니다.
        /// </summary>
        /// <param name="g">GDI+ 그림판</param>
        /// <param name="offsetSecconds">화면의 첫번째 시간 (End - Scale)</param>
        internal void Draw(Graphics g, int offsetSecconds)
        {
            // Drawn in list order, so later messages paint over earlier ones where they overlap.
            foreach (var message in this)
            {
                message.Draw(g, offsetSecconds);
            }
        }

        // Protected Methods (3) 

        protected override void SetItem(int index, TusMessageInfo item)
        {
            // Unhooks the message being replaced before the base call overwrites it, so it stops
            // reporting to this collection.
            var message = this[index];
            if (message != null)
            {
                message.Collection = null;
                message.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(Message_PropertyChanged);
            }
            base.SetItem(index, item);
            // Hooked after the base call, so CollectionChanged handlers raised inside that call
            // see the item before its Collection is set.
            item.Collection = this;
            item.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(Message_PropertyChanged);
        }

        protected override void InsertItem(int index, TusMessageInfo item)
        {
            // As in SetItem, the base call raises CollectionChanged before the back-reference and
            // handler are attached.
            base.InsertItem(index, item);
            item.Collection = this;
            item.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(Message_PropertyChanged);
        }

        protected override void RemoveItem(int index)
        {
            // Read before the base removal, because afterwards the index points at a different
            // item or is out of range.
            var message = this[index];
            if (message != null)
            {
                message.Collection = null;
                message.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(Message_PropertyChanged);
            }
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Detaches every item before the base clear; without this, removed items would keep
            // pointing at this collection and its handler.
            foreach (var message in this)
            {
                if (message != null)
                {
                    message.Collection = null;
                    message.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(Message_PropertyChanged);
                }
            }
            base.ClearItems();
        }

        public event EventHandler FontChanged;

        protected virtual void OnFontChanged(EventArgs e)
        {
            // Raises the specific event first, then the general PropertyChanged; the other three
            // change methods follow the same order.
            if (FontChanged != null) FontChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        public event EventHandler BackColorChanged;

        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null) BackColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        public event EventHandler ForeColorChanged;

        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null) ForeColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        public event EventHandler VisibleChanged;

        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null) VisibleChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private void Message_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards any item change as a new event from this collection, so listeners see the
            // collection as the sender rather than the item.
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }

        #endregion Methods
    }
}
