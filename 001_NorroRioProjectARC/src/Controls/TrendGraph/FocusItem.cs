using System;
using System.Windows.Forms;
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// TrendGraph 上でフォーカスされる項目
    /// </summary>
    public abstract class FocusItem
        : IDisposable
    {
        /// <summary>
        /// 親
        /// </summary>
        protected internal readonly TrendGraph _parent;

        /// <summary>
        /// FocusItem
        /// </summary>
        /// <param name="parent">親</param>
        protected internal FocusItem(TrendGraph parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// 指定した TrendGraph の 項目オブジェクト を作成します
        /// </summary>
        /// <param name="trendGraph">TrendGraph</param>
        /// <returns>項目オブジェクト</returns>
        internal static FocusItem CreateEmpty(TrendGraph trendGraph)
        {
            // An empty focus stands in for "nothing focused", so callers always get an object to
            // forward events to instead of null.
            return new EmptyFocus(trendGraph);
        }

        /// <summary>
        /// 指定した TrendGraph の 項目オブジェクト を作成します
        /// </summary>
        /// <param name="trendGraph">TrendGraph</param>
        /// <param name="hitInfo">マウスの操作から取得された情報</param>
        /// <returns>項目オブジェクト</returns>
        internal static FocusItem FromHitInfo(TrendGraph trendGraph, HitInfo hitInfo)
        {
            if (hitInfo != null)
            {
                // The hit object is cast to the type its element kind implies; a mismatch between
                // kind and object throws an InvalidCastException.
                switch (hitInfo.Elements)
                {
                    case HitInfo.HitElements.AxisScale: return new AxisScaleFocus(trendGraph, (AxisScale)hitInfo.Object);
                    case HitInfo.HitElements.AxisTime: return new AxisTimeFocus(trendGraph, (AxisTime)hitInfo.Object);
                    case HitInfo.HitElements.PlotArea: return new PlotAreaFocus(trendGraph, (PlotArea)hitInfo.Object);
                    case HitInfo.HitElements.Message:
                        // A message hit whose object is not a MessageInfo, or whose type is not
                        // handled, falls through to an empty focus instead of throwing.
                        var messageInfo = hitInfo.Object as MessageInfo;
                        if (messageInfo != null)
                        {
                            switch (messageInfo.Type)
                            {
                                case MessageType.Series: return new SeriesMessageFocus(trendGraph, (SeriesMessageInfo)messageInfo);
                                case MessageType.Scale: return new ScaleMessageFocus(trendGraph, (ScaleMessageInfo)messageInfo);
                                case MessageType.Point: return new PointMessageFocus(trendGraph, (PointMessageInfo)messageInfo);
                                case MessageType.Percent: return new PercentMessageFocus(trendGraph, (PercentMessageInfo)messageInfo);
                            }
                        }
                        break;
                    case HitInfo.HitElements.Cursor: return new CursorFocus(trendGraph, (Cursor)hitInfo.Object);
                }
            }
            // A null hit, an unhandled element kind, or an unmatched message type all end in an
            // empty focus.
            return CreateEmpty(trendGraph);
        }

        /// <summary>
        /// 束縛を解除します
        /// </summary>
        public void Leave()
        {
            // The parent graph owns the current focus, so leaving is delegated to it rather than
            // handled here.
            _parent.LeaveFocus();
        }

        /// <summary>
        /// Paint
        /// </summary>
        /// <param name="e">ペイントイベント引数</param>
        public virtual void Paint(PaintEventArgs e)
        {
        }

        /// <summary>
        /// KeyUp
        /// </summary>
        public virtual void KeyUp(KeyEventArgs e)
        {
        }

        /// <summary>
        /// KeyDown
        /// </summary>
        public virtual void KeyDown(KeyEventArgs e)
        {
        }

        /// <summary>
        /// MouseUp
        /// </summary>
        public virtual void MouseUp(MouseEventArgs e)
        {
        }

        /// <summary>
        /// MouseDown 
        /// </summary>
        public virtual void MouseDown(MouseEventArgs e)
        {
        }

        /// <summary>
        /// MouseMove
        /// </summary>
        public virtual void MouseMove(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Click
        /// </summary>
        public virtual void Click(EventArgs e)
        {
        }

        /// <summary>
        /// DoubleClick
        /// </summary>
        public virtual void DoubleClick(EventArgs e)
        {
        }

        /// <summary>
        /// マウスが Click したと DataView に伝えるかどうか
        /// </summary>
        public virtual bool CancelClick
        { get { return false; } }

        /// <summary>
        /// マウスが Click したと DataView に伝えるかどうか
        /// </summary>
        public virtual bool CancelMouseClick
        { get { return false; } }

        /// <summary>
        /// マウスが DoubleClick したと DataView に伝えるかどうか
        /// </summary>
        public virtual bool CancelDoubleClick
        { get { return false; } }

        /// <summary>
        /// 項目オブジェクト に紐付いた TrendGraph または その子供のオブジェクトを
        /// 全て破棄します
        /// </summary>
        public virtual void Dispose()
        { }
    }
}
