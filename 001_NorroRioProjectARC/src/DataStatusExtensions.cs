/*
 * Turns a data status into the text shown for a reading. Normal status gives the formatted number,
 * Empty gives nothing, and each error status gives a fixed short English label. Unlisted values
 * throw.
 */
using System;
using System.ComponentModel;

namespace NorroRio.ProjectARC
{
    public static class DataStatusExtensions
    {
        public static string ToDisplay(this DataStatus status)
        {
            // Passes NaN and an empty format, so a Normal status yields the current culture's text
            // for NaN.
            return ToDisplay(status, Double.NaN, string.Empty);
        }

        public static string ToDisplay(this DataStatus status, double data, string format)
        {
            switch (status)
            {
                // Only Normal uses the data and format: 12.5 with "F2" gives "12.50" in a culture
                // that uses a period, and an empty format falls back to general formatting.
                case DataStatus.Normal: return data.ToString(format);
                case DataStatus.Empty: return string.Empty;
                case DataStatus.CommError: return "Comm Error";
                case DataStatus.Invalid: return "Invalid";
                case DataStatus.InputUnitError: return "Input Error";
                case DataStatus.Burnout: return "Burn";
                case DataStatus.Overrange: return "Over.R";
                case DataStatus.Underrange: return "Under.R";
                case DataStatus.RJError: return "RJ Error";
                case DataStatus.CalcError: return "Calc Error";
                case DataStatus.Etc: return "Error Etc";
                case DataStatus.NoData: return "NoData";
                case DataStatus.BinaryOver: return "Bin Over";
                case DataStatus.AdError_CalibrateError: return "A/D, Calibrate";
                case DataStatus.FbError: return "FB Error";
                case DataStatus.Unknown: return "Unknown";
                default: throw new InvalidEnumArgumentException("status", (byte)status, status.GetType());
            }
        }
    }
}
