/*
 * Adds an integer priority to a marker description. Like the base color, the priority keeps a
 * per-instance default, so designer serialization writes it only when it differs. Setting a
 * different priority raises PriorityChanged and then the shared non-layout property notification.
 */
using System;
using System.Drawing;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class AlarmMarkerInfo : MarkerInfo
    {
        /// <summary>
        /// Set once in the constructor. ShouldSerializePriority and ResetPriority compare against
        /// it, not against a constant.
        /// </summary>
        private readonly int DefaultPriority;

        private int _priority;
        /// <summary>
        /// 優先度を取得または設定します。
        /// </summary>
        public int Priority
        {
            get { return _priority; }
            set
            {
                if (_priority != value)
                {
                    _priority = value;
                    OnPriorityChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Red and priority 0 become this instance's defaults for serialization and reset.
        /// </summary>
        public AlarmMarkerInfo()
            : this(Color.Red, 0)
        { }

        internal AlarmMarkerInfo(Color defaultColor, int defaultPriority)
            : base(defaultColor)
        {
            DefaultPriority = defaultPriority;
            _priority = defaultPriority;
        }

        protected internal virtual bool ShouldSerializePriority()
        {
            return Priority != DefaultPriority;
        }

        protected internal virtual void ResetPriority()
        {
            Priority = DefaultPriority;
        }

        public event EventHandler PriorityChanged;
        protected virtual void OnPriorityChanged(EventArgs e)
        {
            var changed = this.PriorityChanged;
            // Subscribers to PriorityChanged run before the internal PropertyChanged listeners,
            // and the change is reported as not affecting layout.
            if (changed != null) changed(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
    }
}
