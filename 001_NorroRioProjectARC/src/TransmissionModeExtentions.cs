/*
 * Maps each TransmissionMode value to its localized display text from the resources.
 */
using System.ComponentModel;
using NorroRio.ProjectARC.Properties;
namespace NorroRio.ProjectARC
{
    public static class TransmissionModeExtentions
    {
        public static string GetDisplayName(this TransmissionMode transmissionMode)
        {
            switch (transmissionMode)
            {
                case TransmissionMode.RTU:
                    return Resources.TransmissionMode_RTU;
                case TransmissionMode.ASCII:
                    return Resources.TransmissionMode_ASCII;
                default:
                    // Any other value, such as an undefined cast integer, throws
                    // InvalidEnumArgumentException carrying the parameter name, the numeric value
                    // and the enum type.
                    throw new InvalidEnumArgumentException("transmissionMode", (int)transmissionMode, transmissionMode.GetType());
            }
        }
    }
}
