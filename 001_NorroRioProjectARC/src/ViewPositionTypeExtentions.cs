/*
 * Maps each of the five ViewPositionType members (None, Top, Bottom, Left and Right) to a
 * localized display name from resources.
 */
using System.ComponentModel;

namespace NorroRio.ProjectARC
{
    public static class ViewPositionTypeExtentions
    {
        public static string GetDisplayName(this ViewPositionType type)
        {
            switch (type)
            {
                case ViewPositionType.None:
                    return Properties.Resources.ViewPositionType_None;
                case ViewPositionType.Top:
                    return Properties.Resources.ViewPositionType_Top;
                case ViewPositionType.Bottom:
                    return Properties.Resources.ViewPositionType_Bottom;
                case ViewPositionType.Left:
                    return Properties.Resources.ViewPositionType_Left;
                case ViewPositionType.Right:
                    return Properties.Resources.ViewPositionType_Right;
                default:
                    // Any value outside those five, such as an undefined number cast to the enum,
                    // ends here with the parameter name, value and type.
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
