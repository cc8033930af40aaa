/*
 * A message tied to a series of the parent graph by name. It draws only when that series exists
 * and has an axis scale, and its anchor sits at 95% of the scale axis length. Cloning copies the
 * base settings and then the series name.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class TusSeriesMessageInfo : TusMessageInfo
    {
        #region Fields

        private const string DefaultSeriesName = "";
        /// <summary>
        /// An empty or null name matches no series, so CanDraw returns false.
        /// </summary>
        private string _seriesName = DefaultSeriesName;
        #endregion

        #region Properties

        public override TusMessageType Type { get { return TusMessageType.Series; } }

        [DefaultValue(DefaultSeriesName)]
        public string SeriesName
        {
            get { return _seriesName; }
            set
            {
                if (_seriesName != value)
                {
                    _seriesName = value;
                    OnSeriesNameChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler SeriesNameChanged;
        protected virtual void OnSeriesNameChanged(EventArgs e)
        {
            if (SeriesNameChanged != null)
                SeriesNameChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region Constructors

        public TusSeriesMessageInfo(TrendGraph parent)
            : base(parent)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The clone keeps only the name, so it binds to whichever series of the new parent carries
        /// that name.
        /// </summary>
        public override TusMessageInfo CreateClone(TrendGraph parent)
        {
            TusSeriesMessageInfo messageInfo = new TusSeriesMessageInfo(parent);

            ApplyProperty(messageInfo);

            return messageInfo;
        }

        protected override void ApplyProperty(TusMessageInfo messageInfo)
        {
            base.ApplyProperty(messageInfo);

            // Targets of another type receive only the base settings.
            TusSeriesMessageInfo seriesMessange = messageInfo as TusSeriesMessageInfo;
            if (seriesMessange != null)
            {
                seriesMessange.SeriesName = SeriesName;
            }
        }

        /// <summary>
        /// Returns the first series whose name equals SeriesName by ordinal, case-sensitive
        /// comparison, or null when the name is empty or unmatched.
        /// </summary>
        private Series GetSeries()
        {
            if (!string.IsNullOrEmpty(SeriesName))
                return Parent.Series.FirstOrDefault(r => r.Name == SeriesName);

            return null;
        }

        /// <summary>
        /// Requires both a matching series and its axis scale, on top of the base check.
        /// </summary>
        protected internal override bool CanDraw()
        {
            bool can = base.CanDraw();
            if (can)
            {
                Series series = GetSeries();
                if (series != null && series.GetAxisScale() != null)
                    return true;

                return false;
            }

            return can;
        }

        /// <summary>
        /// Takes 95% of the scale length, truncated to int, from the axis origin. Example: a
        /// horizontal canvas of height 200 with Bottom 400 gives 190, so the result is 210, 5%
        /// below the top. A height of 199 truncates 189.05 to 189.
        /// </summary>
        protected override float GetPointOfScale()
        {
            // 스케일 사이즈에 95%오프셋 처리한 포인트
            int absoluteScalePoint = (int)((float)OrientationPainter.GetScaleLength() / 100 * 95);

            return OrientationPainter.GetAbsoluteScalePoint(absoluteScalePoint);
        }
        #endregion
    }
}
