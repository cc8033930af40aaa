/*
 * Holds one group's data-recording settings: the folder and base name for files, the recording
 * interval as a value and a unit, the recording mode with a daily start and end time, and how
 * files are split and suffixed. The constructor gives every setting a default. GetInterval turns
 * the interval value and unit into a TimeSpan.
 */
using System;
using System.IO;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// データメモリ設定（グループ毎）
    /// </summary>
    public class DataMemoryConfigRecord
    {
        /// <summary>
        /// 既定値で初期化する
        /// </summary>
        public DataMemoryConfigRecord()
        {
            // DateTimePicker accepts no value before 1753, so every time starts from today.
            DirectoryName = Path.Combine(DirectoryHierarchy.MyDocumentsDirectory, AppConfigUtil.ProductName);
            FileName = "Data";
            IntervalValue = 1;
            IntervalUnit = IntervalUnitType.Second;
            MemoryMode = MemoryMode.Manual;
            // Example: the default recording window runs from 08:00 to 17:00.
            MemoryStartTime = DateTime.Today.AddHours(8);
            MemoryEndTime = DateTime.Today.AddHours(17);
            FileSplitType = FileSplitType.None;
            // Subtracting (day - 1) days gives the first of the current month; e.g. on the 15th it
            // subtracts 14 days.
            MonthSetDateTime = DateTime.Today.AddDays(1 - DateTime.Today.Day);
            EveryDaySetDateTime = DateTime.Today;
            SuffixType = SuffixType.SequenceNumber;
        }

        /// <summary>保存先フォルダ</summary>
        public string DirectoryName { get; set; }

        /// <summary>ファイル名（拡張子・接尾辞なし）</summary>
        public string FileName { get; set; }

        /// <summary>記録間隔の値</summary>
        public int IntervalValue { get; set; }

        /// <summary>記録間隔の単位</summary>
        public IntervalUnitType IntervalUnit { get; set; }

        /// <summary>記録モード</summary>
        public MemoryMode MemoryMode { get; set; }

        /// <summary>時刻指定の開始時刻（時刻部分を使う）</summary>
        public DateTime MemoryStartTime { get; set; }

        /// <summary>時刻指定の終了時刻（時刻部分を使う）</summary>
        public DateTime MemoryEndTime { get; set; }

        /// <summary>ファイル分割種別</summary>
        public FileSplitType FileSplitType { get; set; }

        /// <summary>毎月分割する日時（日と時刻部分を使う）</summary>
        public DateTime MonthSetDateTime { get; set; }

        /// <summary>毎日分割する時刻（時刻部分を使う）</summary>
        public DateTime EveryDaySetDateTime { get; set; }

        /// <summary>分割ファイル名の接尾辞</summary>
        public SuffixType SuffixType { get; set; }

        /// <summary>
        /// 記録間隔を取得する
        /// </summary>
        public TimeSpan GetInterval()
        {
            // IntervalValue is used as it stands, so 0 gives a zero span and a negative value
            // gives a negative span.
            switch (IntervalUnit)
            {
                case IntervalUnitType.Date:
                    // Date means whole days, e.g. value 2 gives two days.
                    return TimeSpan.FromDays(IntervalValue);
                case IntervalUnitType.Hour:
                    return TimeSpan.FromHours(IntervalValue);
                case IntervalUnitType.Minute:
                    return TimeSpan.FromMinutes(IntervalValue);
                default:
                    // Second, and any other unit, falls back to seconds, so the defaults (1,
                    // Second) give one second.
                    return TimeSpan.FromSeconds(IntervalValue);
            }
        }
    }
}
