/*
 * Drives the Recorder's status window through its private play and stop handlers and checks the
 * data-memory files that group 1's worker writes into the temp folder. Each test saves the group's
 * memory settings with WriteMemoryConfig before StartProgram, because the start loads them. Files
 * are read back with MemoryFile.Read and compared with the data-map values, the file-naming split
 * rules and the set-time window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NorroRio.ProjectARC.Memory;
using NorroRio.ProjectARC.Recorder;
using NorroRio.ProjectARC.Recorder.Recording;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Recorder
{
    public class DataMemoryRecordingTests : RecorderTestBase
    {
        /// <summary>
        /// Group 1's worker, fetched from the manager's singleton on every read, so each Status
        /// check sees the live state.
        /// </summary>
        DataMemoryWorker Worker
        {
            get { return DataStorageThreadManager.Instance.GetDataMemoryWorker(1); }
        }

        /// <summary>
        /// Selects row 1 before invoking the private play handler through Call, because the handler
        /// records the group of the selected row.
        /// </summary>
        void Play()
        {
            SelectRow(1);
            Call(Form, "PlayToolButton_Click", null, EventArgs.Empty);
        }

        void Stop()
        {
            Call(Form, "StopToolButton_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void StartedGroup_WritesItsItemsAndTheDataMapValuesAtEachInterval()
        {
            WriteMemoryConfig(1);
            StartProgram();
            // SetDataMap ends the polling before writing, so these two fixed entries stay in the
            // map for every sample the worker takes.
            SetDataMap(new Dictionary<int, DataEntry>
            {
                { 1, DataEntry.Create(85, DataStatus.Normal, AlarmStatus.Create(true, AlarmInfo.ComputerH), AlarmStatus.Empty, AlarmStatus.Empty, AlarmStatus.Empty) },
                { 2, DataEntry.Create(34.5, DataStatus.Normal, AlarmStatus.Empty, AlarmStatus.Empty, AlarmStatus.Empty, AlarmStatus.Empty) },
            });

            Play();
            // With the 1 s interval read back below, a 1.3 s run is expected to hold exactly two
            // samples, one second apart.
            Thread.Sleep(1300);
            Stop();

            var file = MemoryFile.Read(Path.Combine(TempDirectory, "rec.zil"));
            Assert.Equal(TimeSpan.FromSeconds(1), file.Interval);
            Assert.Equal(new[] { 1, 2 }, file.Header.Data.Records.Select(r => r.Number));
            Assert.Equal(new[] { "CH1", "CH2" }, file.Header.Data.Records.Select(r => r.Name));
            Assert.Equal(2, file.Records.Count);
            Assert.Equal(TimeSpan.FromSeconds(1), file.Records[1].Time - file.Records[0].Time);
            foreach (var record in file.Records)
            {
                // Item 1 has its first alarm set with ComputerH, which is stored as Alarm1 of the
                // upper limit type; item 2's empty alarms give None.
                Assert.Equal(new[] { 85, 34.5 }, record.Datas.Select(r => r.Data));
                Assert.Equal(DataStatus.Normal, record.Datas[1].Status);
                Assert.Equal(MemoryDataAlarm.Alarm1, record.Datas[0].Alarm);
                Assert.Equal(MemoryDataAlarm.None, record.Datas[1].Alarm);
                Assert.Equal(AlarmType.UpperLimitAlarm.GetDisplayName(), record.Datas[0].Alarm1Type);
            }
        }

        [Fact]
        public void SplitAtStart_NamesFilesBySuffix()
        {
            // Splitting at start begins a file on each play, and the sequence-number suffix names
            // the first two rec_1 and rec_2.
            WriteMemoryConfig(1, r => { r.FileSplitType = FileSplitType.Start; r.SuffixType = SuffixType.SequenceNumber; });
            StartProgram();

            Play();
            Stop();
            Play();
            Stop();
            ((EntryGroupConfigRecord)Grid.GetUserData(1, 1)).DataMemoryConfigRecord.SuffixType = SuffixType.Day;
            // The suffix was changed to Day on the row's config object in place, so this play
            // names its file by today's date as yyyyMMdd.
            Play();
            Stop();

            var names = Directory.GetFiles(TempDirectory).Select(Path.GetFileName).OrderBy(r => r, StringComparer.Ordinal);
            Assert.Equal(new[] { "rec_1.zil", "rec_2.zil", "rec_" + DateTime.Now.ToString("yyyyMMdd") + ".zil" }, names);
        }

        [Fact]
        public void EveryDaySplit_BeginsANewFileAtTheSetTime()
        {
            var split = DateTime.Now.AddSeconds(1.5);
            WriteMemoryConfig(1, r => { r.FileSplitType = FileSplitType.EveryDay; r.EveryDaySetDateTime = split; });
            StartProgram();

            Play();
            // PumpUntil gives up after its default 5 s without failing, so a missing second file
            // only shows when it is read below.
            PumpUntil(() => File.Exists(Path.Combine(TempDirectory, "rec_2.zil")));
            Stop();

            Assert.All(MemoryFile.Read(Path.Combine(TempDirectory, "rec_1.zil")).Records, r => Assert.True(r.Time < split));
            Assert.All(MemoryFile.Read(Path.Combine(TempDirectory, "rec_2.zil")).Records, r => Assert.True(r.Time >= split));
        }

        [Fact]
        public void SetTimeMode_WaitsForTheStartTimeAndEndsAtTheEndTime()
        {
            var now = DateTime.Now;
            WriteMemoryConfig(1, r => { r.MemoryMode = MemoryMode.SetTime; r.MemoryStartTime = now.AddSeconds(1); r.MemoryEndTime = now.AddSeconds(2.5); });
            StartProgram();

            Play();
            // Right after play the worker is waiting for the start time and has created no file
            // yet.
            Assert.Equal(DataMemoryStatus.Waiting, Worker.Status);
            Assert.Empty(Directory.GetFiles(TempDirectory));
            // Pumping lets the worker's reports reach the form through the synchronization context
            // that the base class installs.
            PumpUntil(() => Worker.Status == DataMemoryStatus.Recording);
            Assert.Equal(DataMemoryStatus.Recording, Worker.Status);
            PumpUntil(() => Worker.Status == DataMemoryStatus.Stop);

            Assert.Equal(DataMemoryStatus.Stop.GetDisplayName(), Grid.GetUserData(1, 3));
            var records = MemoryFile.Read(Path.Combine(TempDirectory, "rec.zil")).Records;
            Assert.NotEmpty(records);
            Assert.All(records, r => Assert.InRange(r.Time, now.AddSeconds(1), now.AddSeconds(2.5)));
            // The single recording leaves two Memory summary entries, the same count that a manual
            // play and stop leaves.
            Assert.Equal(2, SummaryManager.Instance.SummaryRecords.Count(r => r.Classification == Classification.Memory));
        }
    }
}
