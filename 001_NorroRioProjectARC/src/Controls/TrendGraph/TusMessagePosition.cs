/*
 * Holds a label's scale and time offsets and its layout. Each has its own change event, plus a
 * shared internal PropertyChanged that TusMessageInfo forwards. The defaults are zero offsets and
 * TopCenter; IsDefault tests for them and Reset restores them. The three-argument constructor goes
 * through the setters, so Layout validation applies, but no handlers are attached yet.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// Offset and layout for placing a label relative to its anchor point. The setters below
    /// store the value and raise change events when it changes.
    /// </summary>
    public class TusMessagePosition
    {
        #region #Constrctors

        public TusMessagePosition()
        {
        }

        public TusMessagePosition(float offsetScale, float offsetTime, TusLayoutPosition layout)
        {
            OffsetScale = offsetScale;
            OffsetTime = offsetTime;
            Layout = layout;
        }

        #endregion

        #region #OffsetScale
        /// <summary>
        /// OffsetScale is added along the scale axis, and OffsetTime along the time axis, to the
        /// anchor's client coordinates.
        /// </summary>
        private const float DefaultOffsetScale = 0;
        private float _offsetScale;

        [DefaultValue(DefaultOffsetScale)]
        public float OffsetScale
        {
            get { return _offsetScale; }
            set
            {
                // An exact float comparison; assigning NaN raises the events every time, since NaN
                // never equals itself.
                if (_offsetScale != value)
                {
                    _offsetScale = value;
                    OnOffsetScaleChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler OffsetScaleChanged;
        protected virtual void OnOffsetScaleChanged(EventArgs e)
        {
            if (OffsetScaleChanged != null)
                OffsetScaleChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region #OffsetTime
        private const float DefaultOffsetTime = 0;
        private float _offsetTime;

        [DefaultValue(DefaultOffsetTime)]
        public float OffsetTime
        {
            get { return _offsetTime; }
            set
            {
                if (_offsetTime != value)
                {
                    _offsetTime = value;
                    OnOffsetTimeChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler OffsetTimeChanged;
        protected virtual void OnOffsetTimeChanged(EventArgs e)
        {
            if (OffsetTimeChanged != null)
                OffsetTimeChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region #Layout

        private const TusLayoutPosition DefaultLayout = TusLayoutPosition.TopCenter;
        /// <summary>
        /// Starts equal to DefaultLayout, so a new instance is IsDefault.
        /// </summary>
        private TusLayoutPosition _layout = TusLayoutPosition.TopCenter;

        [DefaultValue(DefaultLayout)]
        public TusLayoutPosition Layout
        {
            get { return _layout; }
            set
            {
                // Rejects values outside the eight declared members, such as a cast of 8, with
                // InvalidEnumArgumentException before anything is stored.
                if (!Enum.IsDefined(value.GetType(), value))
                    throw new InvalidEnumArgumentException("value", (int) value, value.GetType());

                if (_layout != value)
                {
                    _layout = value;
                    OnLayoutChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler LayoutChanged;
        protected virtual void OnLayoutChanged(EventArgs e)
        {
            if (LayoutChanged != null)
                LayoutChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
       #endregion

        #region IsDefault

        [Browsable(false)]
        internal virtual bool IsDefault
        {
            get
            {
                // An exact comparison of all three values; any nonzero offset makes the designer
                // serialize the position.
                return OffsetScale == DefaultOffsetScale
                    && OffsetTime == DefaultOffsetTime
                    && Layout == DefaultLayout;
            }
        }

        #endregion

        #region #HasOffset

        /// <summary>
        /// Ignores Layout; true when either offset is nonzero.
        /// </summary>
        [Browsable(false)]
        internal bool HasOffset { get { return OffsetScale != DefaultOffsetScale || OffsetTime != DefaultOffsetTime; } }

        /// <summary>
        /// Reset restores the values through the setters, which raise change events for any value
        /// that changes.
        /// </summary>
        internal virtual void Reset()
        {
            OffsetScale = DefaultOffsetScale;
            OffsetTime = DefaultOffsetTime;
            Layout = DefaultLayout;
        }
        #endregion

        #region #PropertyChanged

        /// <summary>
        /// The TusMessageInfo constructor subscribes to this event and re-raises it as the
        /// message's own PropertyChanged.
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion
    }
}
