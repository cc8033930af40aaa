/*
 * Records one group's latest data map values into data memory files on a background thread,
 * writing one record per interval. Start runs on the UI thread: it sets the status, creates a
 * fresh stop event and launches Run. Run may first wait for a time-of-day start. It then loops,
 * choosing or splitting files through OpenFile and GetNextSplit and writing a record built by
 * CreateRecord. Status changes from the recording thread go through Post to the
 * SynchronizationContext captured in Start. Stop sets the event, joins the thread and then sets
 * Stop itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NorroRio.ProjectARC.Memory;
using NorroRio.ProjectARC.Recorder.Recording;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// グループのデータをデータメモリファイルに記録する（グループ毎に一つ）
    /// </summary>
    public class DataMemoryWorker
    {
        /// <summary> 記録するグループ </summary>
        EntryGroupConfigRecord _group;

        /// <summary> 記録スレッド </summary>
        Thread _thread;

        /// <summary> 今回の記録の停止要求（記録毎に新しい） </summary>
        ManualResetEvent _stopEvent;

        /// <summary> 状態変更を通知する UI スレッド </summary>
        SynchronizationContext _context;

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="group">記録するグループ</param>
        public DataMemoryWorker(EntryGroupConfigRecord group)
        {
            _group = group;
            // Status starts at Stop, so the first Start call passes its guard.
            Status = DataMemoryStatus.Stop;
        }

        /// <summary> データメモリ状態 </summary>
        public DataMemoryStatus Status { get; private set; }

        /// <summary> 状態変更（UI スレッドで通知） </summary>
        public event EventHandler<DataMemoryStatusChangedEventArgs> StatusChanged;

        /// <summary> 記録開始前（設定の反映と保存に使う） </summary>
        public event EventHandler BeforeStart;

        /// <summary>
        /// 記録を開始する（UI スレッドから呼ぶ）
        /// </summary>
        /// <param name="owner">呼び出し元の画面</param>
        /// <param name="record">記録するグループ</param>
        public void Start(IWin32Window owner, EntryGroupConfigRecord record)
        {
            // Start is ignored unless the worker is stopped, so a second call while Waiting or
            // Recording cannot launch a second thread.
            if (Status != DataMemoryStatus.Stop) return;

            // The configuration is taken from the record only after handlers have run, so settings
            // they apply are used by this run.
            BeforeStart?.Invoke(this, EventArgs.Empty);
            _group = record;
            // Captured so Post can hand status changes back to the thread that called Start; if
            // there is no current context, Post runs its callbacks directly on the recording
            // thread.
            _context = SynchronizationContext.Current;
            var config = record.DataMemoryConfigRecord;
            // Each run gets its own event, and Run and Post keep a reference to it. This lets a
            // queued callback tell whether it belongs to the current run after _stopEvent has been
            // replaced.
            var stopEvent = _stopEvent = new ManualResetEvent(false);
            // Set before the thread starts. SetTime mode begins as Waiting and Run posts Recording
            // once the start time is reached; Manual mode records at once.
            SetStatus(config.MemoryMode == MemoryMode.SetTime ? DataMemoryStatus.Waiting : DataMemoryStatus.Recording);
            AddSummary(EventType.Information, Definition.SuccessStartMessageFormat);

            // A background thread cannot keep the process alive. Values are passed as arguments,
            // not read from fields that a later Start may overwrite.
            _thread = new Thread(() => Run(record, config, stopEvent)) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>
        /// 記録を停止する（UI スレッドから呼ぶ）
        /// </summary>
        /// <param name="owner">呼び出し元の画面</param>
        public void Stop(IWin32Window owner)
        {
            // When already stopped there is nothing to do; this also covers workers that never
            // started, whose _stopEvent and _thread are still null.
            if (Status == DataMemoryStatus.Stop) return;

            // Signals the wait in Run and blocks until the thread ends, so no record is written
            // after Stop returns.
            _stopEvent.Set();
            _thread.Join();
            // Set here after the join; a Stop already posted by Run is then dropped by the Status
            // check in Post's callback.
            SetStatus(DataMemoryStatus.Stop);
            AddSummary(EventType.Information, Definition.SuccessStopMessageFormat);
        }

        /// <summary>
        /// 記録処理（記録スレッド）。時刻指定では開始時刻まで待ち、終了時刻で終わる。
        /// </summary>
        private void Run(EntryGroupConfigRecord group, DataMemoryConfigRecord config, ManualResetEvent stopEvent)
        {
            // Any exception, such as a failed file write, ends recording with an error summary and
            // a posted Stop.
            try
            {
                // MaxValue means no end time, so Manual mode loops until a stop request.
                DateTime end = DateTime.MaxValue;
                if (config.MemoryMode == MemoryMode.SetTime)
                {
                    // Only the time of day counts: the next start..end span that has not ended yet.
                    DateTime start = DateTime.Today + config.MemoryStartTime.TimeOfDay;
                    end = DateTime.Today + config.MemoryEndTime.TimeOfDay;
                    // An end at or before the start spans midnight: start 22:00 and end 06:00 give
                    // today 22:00 to tomorrow 06:00.
                    if (end <= start) end = end.AddDays(1);
                    // If today's span is already over, the next day's span is used. For example,
                    // at 23:00 with 08:00 to 17:00, recording waits until 08:00 tomorrow. If now
                    // lies inside the span, Wait returns at once.
                    if (DateTime.Now >= end)
                    {
                        start = start.AddDays(1);
                        end = end.AddDays(1);
                    }
                    // A stop request during the wait returns without posting anything; Stop sets
                    // the status itself.
                    if (Wait(stopEvent, start)) return;
                    // Moves Waiting to Recording on the UI side, with no summary message.
                    Post(stopEvent, DataMemoryStatus.Recording, null);
                }

                var interval = config.GetInterval();
                // The file layout, including the frame size, is fixed once per run from the
                // group's items and the interval.
                var file = CreateMemoryFile(group, interval);
                string path = null;
                DateTime nextSplit = DateTime.MaxValue;
                // Later record times step from this first time, not from when a write ended, so a
                // slow write does not shift the schedule; it only shortens the next wait.
                DateTime next = DateTime.Now;
                while (true)
                {
                    // A file is chosen on the first pass and whenever a record time reaches the
                    // split time; the next split is computed from that record time.
                    if (path == null || next >= nextSplit)
                    {
                        path = OpenFile(config, file, next);
                        nextSplit = GetNextSplit(config, next);
                    }
                    // The file is opened and closed for each record, and FileShare.Read lets
                    // others read it meanwhile. FileMode.Open needs the file that OpenFile
                    // created.
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.Read))
                    {
                        file.WriteRecord(stream, CreateRecord(group, next));
                    }

                    next += interval;
                    // Waits until the next record time, but no later than the end. With a
                    // 10-minute interval, an end of 17:00 and a last record at 16:55, next is
                    // 17:05; the wait ends at 17:00 and the loop breaks without writing.
                    if (Wait(stopEvent, next < end ? next : end)) return;
                    if (next >= end) break;
                }
                // The normal end in SetTime mode is posted so the UI shows Stop and the stop
                // message.
                Post(stopEvent, DataMemoryStatus.Stop, Definition.SuccessStopMessageFormat);
            }
            catch (Exception ex)
            {
                // The error message is logged under the group name; the posted Stop then adds the
                // usual stop message as well.
                SummaryManager.Instance.AddRecord(EventType.Error, Classification.Memory, group.GroupName, ex.Message);
                Post(stopEvent, DataMemoryStatus.Stop, Definition.SuccessStopMessageFormat);
            }
        }

        /// <summary>
        /// 指定時刻まで待つ（ミリ秒は切り上げ、早く終わらない）。停止要求があれば true。
        /// </summary>
        private static bool Wait(WaitHandle stopEvent, DateTime until)
        {
            // Rounding up turns 0.3 ms into 1 ms, so the thread never wakes before the target. A
            // target already past waits 0 and only checks the event.
            var milliseconds = Math.Ceiling((until - DateTime.Now).TotalMilliseconds);
            return stopEvent.WaitOne(milliseconds > 0 ? (int)milliseconds : 0);
        }

        /// <summary>
        /// 記録スレッドからの状態変更を UI スレッドに渡す。停止や次の記録で古くなった変更は捨てる。
        /// </summary>
        private void Post(ManualResetEvent stopEvent, DataMemoryStatus to, string summaryFormat)
        {
            SendOrPostCallback callback = state =>
            {
                // Runs when the callback executes. A change from an older run, whose event is no
                // longer _stopEvent, or one arriving after Stop is dropped, so a late Recording
                // cannot override Stop.
                if (stopEvent != _stopEvent || Status == DataMemoryStatus.Stop) return;
                SetStatus(to);
                if (summaryFormat != null) AddSummary(EventType.Information, summaryFormat);
            };
            // Without a captured context, the callback and any StatusChanged handlers run on the
            // recording thread.
            if (_context != null)
            {
                _context.Post(callback, null);
            }
            else
            {
                callback(null);
            }
        }

        /// <summary>
        /// 状態を変えて通知する
        /// </summary>
        private void SetStatus(DataMemoryStatus status)
        {
            var old = Status;
            Status = status;
            // Raised synchronously with the old and new values; it fires even when the status does
            // not change.
            StatusChanged?.Invoke(this, new DataMemoryStatusChangedEventArgs(old, status));
        }

        /// <summary>
        /// 概要記録に追加する
        /// </summary>
        private void AddSummary(EventType eventType, string format)
        {
            // The format receives the worker's display name as argument {0}.
            SummaryManager.Instance.AddRecord(eventType, Classification.Memory, _group.GroupName,
                string.Format(format, Properties.Resources.DataMemoryWorker_Name));
        }

        /// <summary>
        /// グループの項目を定義したデータメモリファイルを作る
        /// </summary>
        private static MemoryFile CreateMemoryFile(EntryGroupConfigRecord group, TimeSpan interval)
        {
            // Null names and units are stored as empty strings.
            var dataHeader = new DataHeader(group.EntryDatas.Select(r =>
                new DataHeaderRecord(r.DataIndex, r.Name ?? string.Empty, r.Unit ?? string.Empty, r.DataFormat)));
            // A record of this group has the same size every time: its alarm labels never change.
            var frameSize = CreateRecord(group, DateTime.Now, new Dictionary<int, DataEntry>()).GetSerializeSize();
            // The group header holds that frame size and the item count.
            return new MemoryFile(interval, new GroupHeader(frameSize, dataHeader.Records.Length), dataHeader);
        }

        /// <summary>
        /// 書き込むファイルを決める。無ければヘッダーを書いて作る、有れば追記する。
        /// </summary>
        private static string OpenFile(DataMemoryConfigRecord config, MemoryFile file, DateTime time)
        {
            // Creates the folder when missing; an existing folder is left as it is.
            Directory.CreateDirectory(config.DirectoryName);
            string path;
            if (config.FileSplitType == FileSplitType.None)
            {
                // Without splitting, one fixed name is used, so every run writes into the same
                // file.
                path = Path.Combine(config.DirectoryName, config.FileName + Definition.ZilFileExtension);
            }
            else
            {
                // For SequenceNumber suffixes the loop tries 1, 2, 3 and so on until no file has
                // that name; with files for 1 and 2 present it picks 3. Other suffix types build
                // one name from the time, and an existing file with that name is reused.
                int number = 1;
                do
                {
                    path = Path.Combine(config.DirectoryName, config.SuffixType.GetFileName(config.FileName, time, number++));
                } while (config.SuffixType == SuffixType.SequenceNumber && File.Exists(path));
            }

            // Only a new file gets the header; an existing file keeps the header it already has.
            if (!File.Exists(path))
            {
                File.WriteAllBytes(path, file.SerielizeHeader());
            }
            return path;
        }

        /// <summary>
        /// 次にファイルを分ける時刻（分けない場合は DateTime.MaxValue）
        /// </summary>
        private static DateTime GetNextSplit(DataMemoryConfigRecord config, DateTime from)
        {
            // Start and None both fall to the default MaxValue, so the file chosen at run start is
            // kept for the whole run.
            switch (config.FileSplitType)
            {
                case FileSplitType.EveryDay:
                    var day = from.Date + config.EveryDaySetDateTime.TimeOfDay;
                    // The split must be later than from. With a split time of 00:00, a record at
                    // 15:30 gives 00:00 the next day, and a record at exactly 00:00 also gives the
                    // next day.
                    return day > from ? day : day.AddDays(1);
                case FileSplitType.OnceMonth:
                    var month = GetMonthSplit(config.MonthSetDateTime, from.Year, from.Month);
                    // If this month's split is not later than from, next month's is used;
                    // AddMonths carries December over into January of the next year.
                    return month > from ? month : GetMonthSplit(config.MonthSetDateTime, from.AddMonths(1).Year, from.AddMonths(1).Month);
                default:
                    return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// その月の分割日時（日が月末を越える場合は月末）
        /// </summary>
        private static DateTime GetMonthSplit(DateTime set, int year, int month)
        {
            // Day 31 becomes day 30 in a 30-day month and day 28 in a non-leap February; the time
            // of day is kept.
            return new DateTime(year, month, Math.Min(set.Day, DateTime.DaysInMonth(year, month))) + set.TimeOfDay;
        }

        /// <summary>
        /// データマップの最新値から記録を作る
        /// </summary>
        private static MemoryRecord CreateRecord(EntryGroupConfigRecord group, DateTime time)
        {
            // DataMap returns a copy, so the record reads one consistent set of values.
            return CreateRecord(group, time, DataMap.Instance.GetDatas());
        }

        /// <summary>
        /// 記録を作る。値の無い項目は NoData。
        /// </summary>
        private static MemoryRecord CreateRecord(EntryGroupConfigRecord group, DateTime time, IDictionary<int, DataEntry> datas)
        {
            return new MemoryRecord(time, group.EntryDatas.Select(r =>
            {
                DataEntry entry;
                // Items with no value in the map yet are recorded with a NoData entry.
                if (!datas.TryGetValue(r.DataIndex, out entry)) entry = DataEntry.GetInstance(DataStatus.NoData);
                // Each active alarm sets its own flag; alarms 1 and 3 active give Alarm1 | Alarm3.
                var alarm = (entry.Alarm1.Status ? MemoryDataAlarm.Alarm1 : MemoryDataAlarm.None)
                    | (entry.Alarm2.Status ? MemoryDataAlarm.Alarm2 : MemoryDataAlarm.None)
                    | (entry.Alarm3.Status ? MemoryDataAlarm.Alarm3 : MemoryDataAlarm.None)
                    | (entry.Alarm4.Status ? MemoryDataAlarm.Alarm4 : MemoryDataAlarm.None);
                // Labels come from the item's configuration, not from the entry, so they are the
                // same in every record.
                return new MemoryData(r.DataIndex, entry.Data, entry.Status, alarm,
                    GetAlarmLabel(r.AlarmConfig1), GetAlarmLabel(r.AlarmConfig2), GetAlarmLabel(r.AlarmConfig3), GetAlarmLabel(r.AlarmConfig4));
            }).ToArray());
        }

        /// <summary>
        /// 警報種別の表示名（警報なしは空）
        /// </summary>
        private static string GetAlarmLabel(AlarmConfig config)
        {
            // Non gives an empty label; any other type gives its display name.
            return config.AlarmMember.Type == AlarmType.Non ? string.Empty : config.AlarmMember.Type.GetDisplayName();
        }
    }
}
