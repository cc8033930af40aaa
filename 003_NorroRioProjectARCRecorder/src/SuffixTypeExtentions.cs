/*
 * Maps each SuffixType value to its display text from the resources and to the name of one split
 * data file. The file name joins the base name, either a sequence number or the file's start time
 * in a format picked by the type, and the Zil extension from Definition.
 */
using System;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// 接尾辞種別の拡張クラス
    /// </summary>
    public static class SuffixTypeExtentions
    {
        /// <summary>
        /// 表示名取得
        /// </summary>
        /// <param name="suffixType">接尾辞種別</param>
        /// <returns>表示名</returns>
        public static string GetDisplayName(this SuffixType suffixType)
        {
            // Each defined value has its own resource string.
            switch (suffixType)
            {
                case SuffixType.SequenceNumber:
                    return Properties.Resources.SuffixType_SequenceNumber;
                case SuffixType.Minute:
                    return Properties.Resources.SuffixType_Minute;
                case SuffixType.Hour:
                    return Properties.Resources.SuffixType_Hour;
                case SuffixType.Day:
                    return Properties.Resources.SuffixType_Day;
                case SuffixType.Month:
                    return Properties.Resources.SuffixType_Month;
                // Any value outside the five defined members, e.g. (SuffixType)7, throws rather
                // than returning a name.
                default:
                    throw new InvalidEnumArgumentException(nameof(suffixType), (int)suffixType, suffixType.GetType());
            }
        }

        /// <summary>
        /// ファイル名取得（例: "name_202403151430.zil"、連番は "name_12.zil"）
        /// </summary>
        /// <param name="suffixType">接尾辞種別</param>
        /// <param name="fileName">拡張子なしのファイル名</param>
        /// <param name="time">ファイルを始めた時刻</param>
        /// <param name="number">連番</param>
        /// <returns>拡張子付きのファイル名</returns>
        public static string GetFileName(this SuffixType suffixType, string fileName, DateTime time, int number)
        {
            // SequenceNumber uses only number and ignores time; every time-based type ignores
            // number.
            switch (suffixType)
            {
                case SuffixType.SequenceNumber:
                    // A separate format from the time-based cases, since the suffix is an integer
                    // and not formatted time text.
                    return string.Format(Definition.SequenceNumberFileFormat, fileName, number, Definition.ZilFileExtension);
                case SuffixType.Minute:
                    // All four time-based cases share DateTimeFileFormat and differ only in the
                    // time format string, so files started within the same minute, hour, day or
                    // month respectively get the same name.
                    return string.Format(Definition.DateTimeFileFormat, fileName, time.ToString(Definition.DateTimeMinuteFormat), Definition.ZilFileExtension);
                case SuffixType.Hour:
                    return string.Format(Definition.DateTimeFileFormat, fileName, time.ToString(Definition.DateTimeHourFormat), Definition.ZilFileExtension);
                case SuffixType.Day:
                    return string.Format(Definition.DateTimeFileFormat, fileName, time.ToString(Definition.DateTimeDayFormat), Definition.ZilFileExtension);
                case SuffixType.Month:
                    return string.Format(Definition.DateTimeFileFormat, fileName, time.ToString(Definition.DateTimeMonthFormat), Definition.ZilFileExtension);
                // Same check as GetDisplayName, so an undefined value never yields a file name.
                default:
                    throw new InvalidEnumArgumentException(nameof(suffixType), (int)suffixType, suffixType.GetType());
            }
        }
    }
}
