/*
 * A graph message anchored to a value on a named scale axis. ScaleName selects the axis from
 * Parent.AxisScales and Value is the position on it. Drawing converts Value to a pixel through
 * that axis, and SetLocation converts a client location back into Value. Each setter fires only on
 * a real change, raising its own event and then PropertyChanged. Without a matching axis the
 * message is not drawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 縦位置のﾒｯｾｰｼﾞ情報
    /// </summary>
    public class ScaleMessageInfo : MessageInfo
    {
        private const String DefaultScaleName = "";

        private const Double DefaultValue = 0;

        [DefaultValue(DefaultScaleName)]
        public String ScaleName
        {
            get
            {
                return _scaleName;
            }
            set
            {
                if (_scaleName != value)
                {
                    _scaleName = value;
                    OnScaleNameChanged(EventArgs.Empty);
                }
            }
        }
        private String _scaleName = DefaultScaleName;

        public event EventHandler ScaleNameChanged;
        protected virtual void OnScaleNameChanged(EventArgs e)
        {
            if (ScaleNameChanged != null)
                ScaleNameChanged(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        [DefaultValue(DefaultValue)]
        public Double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // This is plain inequality on Double, so assigning NaN always counts as a change,
                // since NaN never equals itself.
                if (_value != value)
                {
                    _value = value;
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }
        private Double _value;

        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        public override MessageType Type
        {
            get { return MessageType.Scale; }
        }

        public ScaleMessageInfo()
        {
           
        }

        /// <summary>
        /// The clone is filled through the property setters, so it raises its own change events
        /// while being populated.
        /// </summary>
        public override MessageInfo CreateClone()
        {
            var clone = new ScaleMessageInfo();
            ApplyProperty(clone);
            return clone;
        }

        /// <summary>
        /// Base properties are copied first. The two scale fields are copied only when the target
        /// is also a ScaleMessageInfo; otherwise they are skipped without error.
        /// </summary>
        protected override void ApplyProperty(MessageInfo messageInfo)
        {
            base.ApplyProperty(messageInfo);
            var check = messageInfo as ScaleMessageInfo;
            if (check != null)
            {
                check.ScaleName = this.ScaleName;
                check.Value = this.Value;
            }
        }

        internal AxisScale GetAxisScale()
        {
            // A null or empty name returns null without searching. If several axes share the name
            // the first one wins, and no match also yields null.
            if (!String.IsNullOrEmpty(ScaleName))
            {
                return Parent.AxisScales.FirstOrDefault(r => r.Name == ScaleName);
            }
            return null;
        }

        internal protected override Boolean CanDraw()
        {
            var can = base.CanDraw();
            if (can)
            {
                // A base refusal stands; otherwise the message additionally needs an axis that
                // resolves by name.
                return GetAxisScale() != null;
            }
            return can;
        }

        protected override float GetPointOfScale()
        {
            var axis = GetAxisScale();
            if (axis != null)
                return axis.GetPoint(Value);
            // Falls back to 0 when no axis resolves.
            return 0;
        }

        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            var axis = GetAxisScale();
            if (axis != null)
            {
                // The base location is stored first, then only the scale-direction coordinate from
                // Parent.GetScalePoint is turned into a value. With no axis, Value keeps its old
                // number.
                int scaleLocation = Parent.GetScalePoint(location);
                Value = (Double)(axis.GetValueOfClient(scaleLocation));
            }
        }
    }
}
