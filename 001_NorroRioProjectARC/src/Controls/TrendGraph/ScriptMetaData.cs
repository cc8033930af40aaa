/*
 * Draws polylines over the trend graph's plot area, one per ScriptData. Each point pairs a time
 * with a scale given as a percentage of the plot's scale-direction length. Orientation-specific
 * geometry goes to one of two painters, chosen on every access from Parent.Orientation, so the
 * same drawing loop serves horizontal and vertical graphs. Parent, AxisTime and PlotArea are all
 * reached through Collection, which must be assigned before drawing. Visibility changes raise
 * VisibleChanged and then PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Properties;
using Graphics = System.Drawing.Graphics;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 傷の情報
    /// </summary>
    public class ScriptMetaData
    {
        /// <summary>
        /// Maps abstract scale and time coordinates onto screen axes for one orientation.
        /// </summary>
        private interface IOrientationPainter
        {
            void TranslateTransform(System.Drawing.Graphics g, float offset);
            PointF CreatePoint(float scalePoint, float timePoint);
            float GetAbsoluteScalePoint(float point);
            int GetAbsoluteTimePoint(int point);
            int GetScaleLength();
        }

        private class VerticalPainter : IOrientationPainter
        {
            private readonly ScriptMetaData _metaData;

            public VerticalPainter(ScriptMetaData metaData)
            {
                _metaData = metaData;
            }

            public void TranslateTransform(System.Drawing.Graphics g, float offset)
            {
                g.TranslateTransform(0, offset);
            }

            public PointF CreatePoint(float scalePoint, float timePoint)
            {
                return new PointF(scalePoint, timePoint);
            }

            /// <summary>
            /// In vertical mode the scale runs leftward from the plot's right edge, taken from
            /// GetBounds.
            /// </summary>
            public float GetAbsoluteScalePoint(float point)
            {
                return _metaData.PlotArea.GetBounds().Right - point;
            }

            public int GetAbsoluteTimePoint(int point)
            {
                return _metaData.PlotArea.GetBounds().Top + point;
            }

            public int GetScaleLength()
            {
                return _metaData.PlotArea.GetContaintsBounds().Width;
            }
        }

        private class HorizontalPainter : IOrientationPainter
        {
            private readonly ScriptMetaData _metaData;

            public HorizontalPainter(ScriptMetaData metaData)
            {
                _metaData = metaData;
            }

            public void TranslateTransform(System.Drawing.Graphics g, float offset)
            {
                g.TranslateTransform(offset, 0);
            }

            public System.Drawing.PointF CreatePoint(float scalePoint, float timePoint)
            {
                // Time becomes x and scale becomes y, the reverse of the vertical painter.
                return new PointF(timePoint, scalePoint);
            }

            public float GetAbsoluteScalePoint(float point)
            {
                // In horizontal mode the scale runs upward from the bottom of the contents bounds.
                // For example, a length of 50 with Bottom 300 gives y 250.
                return _metaData.PlotArea.GetContaintsBounds().Bottom - point;
            }

            public int GetAbsoluteTimePoint(int point)
            {
                return _metaData.PlotArea.GetContaintsBounds().Right - point;
            }

            public int GetScaleLength()
            {
                return _metaData.PlotArea.GetContaintsBounds().Height;
            }
        }

        private const bool DefaultVisible = true;

        private readonly HorizontalPainter _horizontalPainter;
        private readonly VerticalPainter _verticalPainter;

        [DefaultValue(DefaultVisible)]
        public Boolean Visible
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
        private Boolean _visible = DefaultVisible;

        public event EventHandler VisibleChanged;
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        public ScriptData[] Datas { get; private set; }

        internal ScriptMetaDataCollection Collection { get; set; }

        protected TrendGraph Parent
        {
            get
            {
                if (Collection == null)
                    return null;
                return Collection.Parent;
            }
        }
        protected AxisTime AxisTime { get { return Parent.AxisTime; } }
        protected PlotArea PlotArea { get { return Parent.PlotArea; } }

        private IOrientationPainter OrientationPainter
        {
            get
            {
                // This is evaluated on every access, so a change of Parent.Orientation takes
                // effect at the next draw. Any orientation other than the two listed throws
                // NotSupportedException.
                switch (Parent.Orientation)
                {
                    case System.Windows.Forms.Orientation.Horizontal:
                        return _horizontalPainter;
                    case System.Windows.Forms.Orientation.Vertical:
                        return _verticalPainter;
                    default:
                        throw new NotSupportedException(Resources.Shared_NotSupportedOrientation);
                }
            }
        }

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        public ScriptMetaData(IEnumerable<ScriptData> datas)
        {
            _horizontalPainter = new HorizontalPainter(this);
            _verticalPainter = new VerticalPainter(this);
            
            // The sequence is materialised once, so later changes to the source do not affect
            // drawing. A null sequence throws here.
            Datas = datas.ToArray();

        }

        protected Rectangle GetCanvasBounds()
        {
            return PlotArea.GetBounds();
        }

        /// <summary>
        /// Both the collection's and this item's Visible must be true, and an invalid plot
        /// rectangle skips drawing. The offset is converted by AxisTime.GetOffset into a shift
        /// along the time axis.
        /// </summary>
        public void Draw(Graphics g, int offset)
        {
            if (!Collection.Visible || !Visible)
                return;
            var bounds = GetCanvasBounds();
            if (bounds.IsInvalid())
                return;
            // The container isolates the clip and translation set below. EndContainer in finally
            // restores the caller's Graphics state even if drawing throws.
            var state = g.BeginContainer();
            try
            {
                g.SetClip((RectangleF)bounds.ToClipBounds());
                OrientationPainter.TranslateTransform(g, AxisTime.GetOffset(offset));
                Draw(g);
            }
            finally
            {
                g.EndContainer(state);
            }
        }

        protected virtual void Draw(Graphics g)
        {
            foreach (var item in Datas)
            {
                // prev is reset for each ScriptData so separate series are never joined. A series
                // with a single point draws nothing.
                PointF? prev = null;
                // One pen is created per series and disposed when that series is finished.
                using (var pen = new Pen(item.Color, item.Width))
                {
                    foreach (var info in item.Scripts)
                    {
                        var point = AxisTime.GetPointToClient(info.Time);
                        // Scale is a percentage: with a scale length of 200 and info.Scale 25, the
                        // length is 50 pixels from the painter's baseline.
                        var length = OrientationPainter.GetScaleLength() / 100.0f * info.Scale;
                        var scale = OrientationPainter.GetAbsoluteScalePoint(length);
                        var draw = OrientationPainter.CreatePoint(scale, point);
                        
                        if (prev != null)
                        {
                            g.DrawLine(pen, prev.Value, draw);
                        }
                        prev = draw;
                    }
                }
            }
        }
    }
}
