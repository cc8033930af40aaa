/*
 * Handles edits to a percent marker's text. Only scale increments change anything: they move the
 * message's percent value by an amount proportional to the scale length and pass it through
 * RoundingRange with bounds 0 and 100. Time, context-menu and double-click input are ignored.
 */
using System;
using System.Windows.Forms;

using NorroRio.Extensions;
using NorroRio.ProjectARC.Controls;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class PercentMarkerTextFocus : MessageFocus
    {
        #region Constructors (1)

        public PercentMarkerTextFocus(TrendGraph parent, PercentMessageInfo message) : base(parent, message) { }

        #endregion Constructors

        #region Properties (1)

        protected internal PercentMessageInfo Message { get { return (_message as PercentMessageInfo); } }

        #endregion Properties

        #region Methods (5)

        // Public Methods (5) 

        public override void IncrementScale(int increment)
        {
            var scaleLength = _message.OrientationPainter.GetScaleLength();
            // Turns the increment into a percent of the scale length; for example, an increment of
            // 10 on a length of 400 gives 2.5. A length of 0 makes this float division yield
            // infinity rather than throw.
            var offset = increment * 100f / scaleLength;
            var val = Message.Value + offset;
            Message.Value = val.RoundingRange(0f, 100f);
        }

        /// <summary>
        /// Time input leaves this marker unchanged.
        /// </summary>
        public override void OffsetTime(int offset)
        {
        }

        public override void IncrementTime(int increment)
        {
        }

        public override void ShowContext(System.Windows.Forms.MouseEventArgs e)
        {
        }

        public override void DoubleClick(EventArgs e)
        {
        }

        #endregion Methods
    }
}
