/*
 * Maps each Classification value to a display string from the project resources, and decides
 * whether that classification is available under a given license. Both methods switch over the
 * same ten members and throw InvalidEnumArgumentException for any other value, so a new member has
 * to be added to both switches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using NorroRio.ProjectARC.License;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC
{
    public static class ClassificationExtentions
    {
        /// <summary>
        /// Each case returns the Resources property of the same name. There is no fallback text, so
        /// an unlisted value throws instead of showing a default label.
        /// </summary>
        public static string GetDisplayName(this Classification type)
        {
            switch (type)
            {
                case Classification.OS:
                    return Resources.Classification_OS;
                case Classification.Application:
                    return Resources.Classification_Application;
                case Classification.Record:
                    return Resources.Classification_Record;
                case Classification.Communicate:
                    return Resources.Classification_Communicate;
                case Classification.Alarm:
                    return Resources.Classification_Alarm;
                case Classification.Trend:
                    return Resources.Classification_Trend;
                case Classification.List:
                    return Resources.Classification_List;
                case Classification.Memory:
                    return Resources.Classification_Memory;
                case Classification.Summary:
                    return Resources.Classification_Summary;
                case Classification.AutoCollection:
                    return Resources.Classification_AutoCollection;
                default:
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        /// <summary>
        /// Nine classifications are enabled regardless of license. Only AutoCollection is gated, by
        /// license.Operation.EnabledAutoDownloadFtp, and the license argument is read only on that
        /// branch.
        /// </summary>
        public static Boolean GetLicenseEnabled(this Classification type, LicenseInfo license)
        {
            switch (type)
            {
                case Classification.OS:
                case Classification.Application:
                case Classification.Record:
                case Classification.Communicate:
                case Classification.Alarm:
                case Classification.Trend:
                case Classification.List:
                case Classification.Memory:
                case Classification.Summary:
                    return true;
                case Classification.AutoCollection:
                    return license.Operation.EnabledAutoDownloadFtp;
                default:
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
