/*
 * Gives the two WinForms Orientation values their localized display names from resources; any
 * other value throws InvalidEnumArgumentException.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Extentions
{
    public static class OrientationExtentions
    {
        /// <summary>
        /// Horizontal and Vertical are the only members handled; each has its own resource string.
        /// </summary>
        public static string GetDisplayName(this Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return Properties.Resources.OrientationExtentions_Horizontal;
                case Orientation.Vertical:
                    return Properties.Resources.OrientationExtentions_Vertical;
                default:
                    throw new InvalidEnumArgumentException("orientation", (int)orientation, orientation.GetType());
            }
        }
    }
}
