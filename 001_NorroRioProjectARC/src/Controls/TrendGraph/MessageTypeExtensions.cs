/*
 * Maps each message type to its localized display text and to a new message object of the matching
 * subclass. Both switches handle Series, Scale, Point and Percent. Any other value, including a
 * number cast into the enum, throws InvalidEnumArgumentException.
 */
using System.ComponentModel;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class MessageTypeExtensions
    {
        public static string ToDisplay(this MessageType type)
        {
            switch (type)
            {
                case MessageType.Series: return Resources.TrendGraph_MessageType_Series_Display;
                case MessageType.Scale: return Resources.TrendGraph_MessageType_Scale_Display;
                case MessageType.Point: return Resources.TrendGraph_MessageType_Point_Display;
                case MessageType.Percent: return Resources.TrendGraph_MessageType_Percent_Display;
                default: throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        /// <summary>
        /// Each call returns a fresh instance with that subclass's own defaults.
        /// </summary>
        public static MessageInfo Create(this MessageType type)
        {
            switch (type)
            {
                case MessageType.Series: return new SeriesMessageInfo();
                case MessageType.Scale: return new ScaleMessageInfo();
                case MessageType.Point: return new PointMessageInfo();
                case MessageType.Percent: return new PercentMessageInfo();
                default: throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
