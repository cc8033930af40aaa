/*
 * Gives the display text for a StopBits value. One and Two come from resource strings, while None
 * and OnePointFive use their enum names. Any other value throws InvalidEnumArgumentException.
 */
using System.ComponentModel;
using System.IO.Ports;

namespace NorroRio.ProjectARC.Extentions
{
    public static class StopBitsExtentions
    {
        public static string GetDisplayName(this StopBits stopBits)
        {
            switch (stopBits)
            {
                case StopBits.None:
                    return StopBits.None.ToString();
                case StopBits.One:
                    return Properties.Resources.StopBits_One;
                case StopBits.OnePointFive:
                    return StopBits.OnePointFive.ToString();
                case StopBits.Two:
                    return Properties.Resources.StopBits_Two;
                default:
                    throw new InvalidEnumArgumentException("stopBits", (int)stopBits, stopBits.GetType());
            }
        }
    }
}
