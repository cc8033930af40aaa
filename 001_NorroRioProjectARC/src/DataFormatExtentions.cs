/*
 * Maps each DataFormat member to two resource strings: a display name and a format string. Both
 * methods handle the same nine members. Any other value, including an undefined number cast to
 * DataFormat, falls out of the switch and throws.
 */
using System.ComponentModel;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using NorroRio.ProjectARC.Extentions;

namespace NorroRio.ProjectARC
{
    public static class DataFormatExtentions
    {
        /// <summary>
        /// A new DataFormat member needs a case here and in GetFormat, or both methods throw for
        /// it.
        /// </summary>
        public static string GetDisplayName(this DataFormat dataFormat)
        {
            switch(dataFormat)
            {
                case DataFormat.IntegerNumber: return Properties.Resources.DataFormat_IntegerNumber_Display;
                case DataFormat.DecimalPoint1: return Properties.Resources.DataFormat_DecimalPoint1_Display;
                case DataFormat.DecimalPoint2: return Properties.Resources.DataFormat_DecimalPoint2_Display;
                case DataFormat.DecimalPoint3: return Properties.Resources.DataFormat_DecimalPoint3_Display;
                case DataFormat.DecimalPoint4: return Properties.Resources.DataFormat_DecimalPoint4_Display;
                case DataFormat.Exponential: return Properties.Resources.DataFormat_Exponential_Display;
                case DataFormat.Exponential1: return Properties.Resources.DataFormat_Exponential1_Display;
                case DataFormat.Exponential2: return Properties.Resources.DataFormat_Exponential2_Display;
                case DataFormat.Exponential3: return Properties.Resources.DataFormat_Exponential3_Display;
            }
            // Reached only when no case returned; the exception carries the parameter name, the
            // numeric value and the enum type.
            throw new InvalidEnumArgumentException("dataFormat", (int)dataFormat, dataFormat.GetType());
        }

        /// <summary>
        /// Returns the format string resource for the member, following the same cases as
        /// GetDisplayName.
        /// </summary>
        public static string GetFormat(this DataFormat dataFormat)
        {
            switch (dataFormat)
            {
                case DataFormat.IntegerNumber: return Properties.Resources.DataFormat_IntegerNumber_Format;
                case DataFormat.DecimalPoint1: return Properties.Resources.DataFormat_DecimalPoint1_Format;
                case DataFormat.DecimalPoint2: return Properties.Resources.DataFormat_DecimalPoint2_Format;
                case DataFormat.DecimalPoint3: return Properties.Resources.DataFormat_DecimalPoint3_Format;
                case DataFormat.DecimalPoint4: return Properties.Resources.DataFormat_DecimalPoint4_Format;
                case DataFormat.Exponential: return Properties.Resources.DataFormat_Exponential_Format;
                case DataFormat.Exponential1: return Properties.Resources.DataFormat_Exponential1_Format;
                case DataFormat.Exponential2: return Properties.Resources.DataFormat_Exponential2_Format;
                case DataFormat.Exponential3: return Properties.Resources.DataFormat_Exponential3_Format;
            }
            // Same fall-through rule as GetDisplayName: every value without a case throws
            // InvalidEnumArgumentException.
            throw new InvalidEnumArgumentException("dataFormat", (int)dataFormat, dataFormat.GetType());
        }
    }
}
