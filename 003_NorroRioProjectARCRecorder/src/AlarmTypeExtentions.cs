/*
 * Turns an AlarmType value into its display text from the resource strings, so the shown text
 * comes from resources rather than from the enum name.
 */
using System.ComponentModel;
using NorroRio.ProjectARC.Recorder.Properties;
 
namespace NorroRio.ProjectARC.Recorder
{
    public static class AlarmTypeExtentions
    {
        public static string GetDisplayName(this AlarmType alarmType)
        {
            switch (alarmType)
            {
                case AlarmType.Non:
                    return Resources.AlarmType_None;
 
                case AlarmType.UpperLimitAlarm:
                    return Resources.AlarmType_ComputerAlarmUpper;
 
                case AlarmType.LowerLimitAlarm:
                    return Resources.AlarmType_ComputerAlarmLower;
 
                case AlarmType.DeviceAlarm:
                    return Resources.AlarmType_DeviceAlarm;
 
                // Any value outside the four listed cases, such as an integer cast to AlarmType,
                // throws instead of returning some text.
                default:
                    throw new InvalidEnumArgumentException("alarmType", (int)alarmType, typeof(AlarmType));
            }
        }
    }
}
