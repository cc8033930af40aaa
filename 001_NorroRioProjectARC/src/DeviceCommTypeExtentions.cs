/*
 * Converts a DeviceCommType to a fixed index 0 to 3 in the order Non, Serial, USB, Ethernet,
 * regardless of the enum's underlying values; any other value throws InvalidEnumArgumentException.
 */
using System.ComponentModel;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using System.Drawing.Design;

namespace NorroRio.ProjectARC
{
    public static class DeviceCommTypeExtentions
    {
        public static int GetTypeIndex(this DeviceCommType deviceCommType)
        {
            switch (deviceCommType)
            {
                case DeviceCommType.Non: return 0;
                case DeviceCommType.Serial: return 1;
                case DeviceCommType.USB: return 2;
                case DeviceCommType.Ethernet: return 3;
                default: throw new InvalidEnumArgumentException("deviceCommType", (int)deviceCommType, deviceCommType.GetType());
            }
        }
    }
}
