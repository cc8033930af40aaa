/*
 * Maps each EventType value to its localized display text and its icon, both read from the project
 * resources. Any other value, such as an undefined number cast to the enum, raises
 * InvalidEnumArgumentException.
 */
namespace NorroRio.ProjectARC
{
    using System.Drawing;
    using System.Resources;
    using System.ComponentModel;
    using NorroRio.ProjectARC.Properties;

    public static class EventTypeExtentions
    {
        public static string GetDisplayName(this EventType type)
        {
            switch (type)
            {
                case EventType.Information:
                    return Resources.EventType_InformationText;

                case EventType.Warning:
                    return Resources.EventType_WarningText;

                case EventType.Error:
                    return Resources.EventType_ErrorText;

                default:
                    // Passes the raw integer and the enum type, so the exception reports the
                    // unknown value; for example, (EventType)7 reports 7.
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        public static Bitmap GetImage(this EventType type)
        {
            switch (type)
            {
                case EventType.Information:
                    return Resources.Information;

                case EventType.Warning:
                    return Resources.Warning;

                case EventType.Error:
                    return Resources.Error;

                default:
                    // This follows the same rule as GetDisplayName, so both methods accept exactly
                    // the same three values.
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
