/*
 * Gives the display text for a serial-port Parity value. Even, None and Odd come from resource
 * strings, while Mark and Space use their enum names. Any other value, such as one cast from an
 * int, throws InvalidEnumArgumentException.
 */
using System.ComponentModel;
using System.IO.Ports;

namespace NorroRio.ProjectARC.Extentions
{
    public static class ParityExtentions
    {
        public static string GetDisplayName(this Parity parity)
        {
            switch (parity)
            {
                case Parity.Even:
                    return Properties.Resources.Parity_Even;
                case Parity.Mark:
                    return Parity.Mark.ToString();
                case Parity.None:
                    return Properties.Resources.Parity_None;
                case Parity.Odd:
                    return Properties.Resources.Parity_Odd;
                case Parity.Space:
                    return Parity.Space.ToString();
                default:
                    throw new InvalidEnumArgumentException("parity", (int)parity, parity.GetType());
            }
        }
    }
}
