/*
 * Gives each of the five DeviceType members its localized display name from resources; any other
 * value, such as an undefined number cast to DeviceType, throws InvalidEnumArgumentException.
 */
using System.ComponentModel;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using System.Drawing.Design;

namespace NorroRio.ProjectARC
{
    public static class DeviceTypeExtentions
    {
        /// <summary>
        /// A new DeviceType member needs its own case and resource string here, otherwise
        /// displaying it throws.
        /// </summary>
        public static string GetDisplayName(this DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Controller:
                    return Properties.Resources.DeviceType_Controller;
                case DeviceType.ProgrambleController:
                    return Properties.Resources.DeviceType_ProgrambleController;
                case DeviceType.Recorder:
                    return Properties.Resources.DeviceType_Recorder;
                case DeviceType.Thyristor:
                    return Properties.Resources.DeviceType_Thyristor;
                case DeviceType.Instrumentation:
                    return Properties.Resources.DeviceType_Instrumentation;
                default:
                    throw new InvalidEnumArgumentException("deviceType", (int)deviceType, deviceType.GetType());
            }
        }
    }
}
