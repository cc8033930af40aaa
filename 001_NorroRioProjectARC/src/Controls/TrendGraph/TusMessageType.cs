/*
 * Names the message kinds and maps each one to a resource display string and to a new instance
 * bound to a graph.
 */
using System.ComponentModel;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum TusMessageType
    {
        Series
    }

    public static class TusMessageTypeExtensions
    {
        /// <summary>
        /// Unknown values throw InvalidEnumArgumentException; a new kind needs a case in both
        /// switches here.
        /// </summary>
        public static string ToDisplay(this TusMessageType type)
        {
            switch (type)
            {
                case TusMessageType.Series:
                    return Resources.TrendGraph_MessageType_Series_Display;
                default:
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        /// <summary>
        /// The new instance has default settings; the Type property on the instance maps back to
        /// this value.
        /// </summary>
        public static TusMessageInfo Create(this TusMessageType type, TrendGraph parent)
        {
            switch (type)
            {
                case TusMessageType.Series:
                    return new TusSeriesMessageInfo(parent);
                default:
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
