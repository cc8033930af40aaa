/*
 * Represents a message anchored at a percentage along the graph's scale, from 0 to 100. When
 * drawn, the percentage becomes a scale position through the orientation painter. SetLocation
 * turns a placed point back into a percentage and brings it into range before storing it. A
 * changed Value raises ValueChanged and then the shared non-layout notification.
 */
using System;
using System.ComponentModel;
using NorroRio.Extensions;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class PercentMessageInfo : MessageInfo
    {
        private const float DefaultValue = 0F;
        private float _value;

        public override MessageType Type { get { return MessageType.Percent; } }

        [DefaultValue(PercentMessageInfo.DefaultValue)]
        public float Value
        {
            get { return _value; }
            set
            {
                // Out-of-range values, as judged by IsRanged with bounds 0 and 100, throw before
                // anything is stored.
                if (value.IsRanged(0F, 100F) == false) throw new ArgumentOutOfRangeException("value", value, Resources.TrendGraph_Message_PercentMessageInfo_SpecifyRangeOf0To100);
                if (_value != value)
                {
                    _value = value;
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged(EventArgs e)
        {
            var changed = this.ValueChanged;
            if (changed != null) changed(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        public PercentMessageInfo()
        { }

        public override MessageInfo CreateClone()
        {
            var info = new PercentMessageInfo();
            // The base class copies its properties first, and the override then adds Value.
            ApplyProperty(info);
            return info;
        }

        protected override void ApplyProperty(MessageInfo messageInfo)
        {
            base.ApplyProperty(messageInfo);
            var info = messageInfo as PercentMessageInfo;
            // When the target is not a PercentMessageInfo, only the base properties are copied.
            if (info != null) info.Value = Value;
        }

        protected override float GetPointOfScale()
        {
            int scaleLength = OrientationPainter.GetScaleLength();
            // Example: a scale length of 400 and a Value of 33.3 give 133.2, truncated to 133
            // before conversion to an absolute point.
            int scalePoint = (int)((scaleLength / 100F) * Value);
            return OrientationPainter.GetAbsoluteScalePoint(scalePoint);
        }

        public override void SetLocation(System.Drawing.Point location)
        {
            // The base class records the location before the percentage is derived from it.
            base.SetLocation(location);
            var scalePoint = Parent.GetScalePoint(location);
            float scaleLength = OrientationPainter.GetScaleLength();
            // Equivalent to 100 × relative ÷ length: a relative point of 100 on a length of 400
            // gives 25. A relative point of 0 makes length/0 positive infinity for a positive
            // length, so the result is 0.
            var value = 100F / (scaleLength / OrientationPainter.GetRelativeScalePoint(scalePoint));
            // RoundingRange with bounds 0 and 100 is applied first, because the setter throws for
            // values outside that range.
            Value = value.RoundingRange(0F, 100F);
        }
    }
}
