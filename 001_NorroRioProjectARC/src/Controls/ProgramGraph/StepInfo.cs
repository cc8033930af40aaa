/*
 * Holds one program step as a decimal value plus an hour and a minute, and raises ValueChanged
 * after any property is set. The setters raise the event even when the new value equals the old
 * one. The constructors assign the fields directly, so constructing an instance raises nothing.
 */
using System;

namespace NorroRio.ProjectARC.Controls.ProgramGraph
{
    public class StepInfo
    {
        public event EventHandler ValueChanged;
        public void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
        private decimal _value;
        public decimal Value
        {
            get { return _value; }
            set { _value = value; OnValueChanged(new EventArgs()); }
        }
        private Int16 _hour;
        public Int16 Hour
        {
            get { return _hour; }
            set { _hour = value; OnValueChanged(new EventArgs()); }
        }
        private Int16 _minite;
        public Int16 Minite
        {
            get { return _minite; }
            set { _minite = value; OnValueChanged(new EventArgs()); }
        }
        public StepInfo() : this(0, 0, 0) { }
        public StepInfo(decimal svValue,Int16 hour,Int16 minite)
        {
            _value = svValue;
            _hour = hour;
            _minite = minite;
        }
    }
}
