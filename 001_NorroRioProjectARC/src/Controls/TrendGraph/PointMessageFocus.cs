/*
 * Focus wrapper for a point message. It exposes the base's message as PointMessageInfo and moves
 * it by adding the increment, which may be negative, to Message.Point.
 */
using System.Diagnostics.Contracts;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 横位置メッセージが保持するの情報
    /// </summary>
    public class PointMessageFocus : MessageFocus
    {
        protected internal PointMessageInfo Message { get { return (PointMessageInfo)_message; } }

        public PointMessageFocus(TrendGraph parent, PointMessageInfo message)
            : base(parent, message)
        {
        }

        public override void IncrementScale(int increment)
        {
            Message.Point += increment;
        }
    }
}
