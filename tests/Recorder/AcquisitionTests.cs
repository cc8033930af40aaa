/*
 * Feeds a simulated device through the Recorder's acquisition path and checks what arrives in the
 * DataMap and the alarm lists. Each test reads an item configuration from XML fragments and
 * initializes AlarmManager with it. It then calls Poll, which starts the PeriodicCommunication
 * singleton, waits for a set number of DataMap.Updated events, stops polling and returns the map.
 * The clock function fixes the device's time, so each channel value can be worked out from the
 * formula in the class comment. The alarm test also empties SummaryManager and puts the summary
 * file back afterwards, since accruals and releases are logged there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using NorroRio.Communication;
using NorroRio.ProjectARC.Recorder;
using NorroRio.ProjectARC.Recorder.Recording;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Recorder
{
    /// <summary>
    /// Device → PeriodicCommunication → DataMapManager → DataMap → AlarmManager, joined as the Recorder's start joins them.
    /// The simulated device reads channel n as 50 + 60·sin(2π(t + 15n)/60) and raises its own alarm at ≥ 90 or ≤ 10.
    /// </summary>
    public class AcquisitionTests
    {
        static EntryDataConfig ReadConfig(string records)
        {
            // The fragments go inside EntryDatas, so several records can be concatenated into one
            // configuration.
            var xml = "<EntryDataConfig><EntryDatas>" + records + "</EntryDatas></EntryDataConfig>";
            return (EntryDataConfig)new XmlSerializer(typeof(EntryDataConfig)).Deserialize(new StringReader(xml));
        }

        static string Record(int index, string parameter, string alarms = "")
        {
            // The parameter text is used as both RecordDataName and Name, and the alarm fragment
            // sits inside the record element.
            return string.Format("<EntryDataConfigRecord><DataIndex>{0}</DataIndex><RecordDataName>{1}</RecordDataName><Name>{1}</Name>{2}</EntryDataConfigRecord>",
                index, parameter, alarms);
        }

        /// <summary>
        /// Starts polling as the start does (after AlarmManager.Initialize), waits for the given number of data map updates, and stops.
        /// </summary>
        static IDictionary<int, DataEntry> Poll(EntryDataConfig config, byte slave, Func<double> clock, int updates, TimeSpan interval)
        {
            var count = 0;
            using (var done = new ManualResetEventSlim())
            {
                // The handler may run on another thread, so the count is increased with
                // Interlocked, and the event is set only when the count reaches exactly the
                // requested number.
                EventHandler handler = (s, e) => { if (Interlocked.Increment(ref count) == updates) done.Set(); };
                // Subscribing before Start keeps the first update from being missed.
                DataMap.Instance.Updated += handler;
                PeriodicCommunication.Instance.Start(new InitializeParams(slave, new SimulatedDevice(1, clock), TimeSpan.Zero, TimeSpan.Zero, interval),
                    config, new DataMapManager(config));
                try
                {
                    Assert.True(PeriodicCommunication.Instance.IsRunning);
                    // Fails the test if the updates do not arrive within five seconds.
                    Assert.True(done.Wait(5000));
                }
                finally
                {
                    // Stop and unsubscribe run even when an assertion fails, so the singleton is
                    // not left polling into the next test.
                    PeriodicCommunication.Instance.Stop();
                    DataMap.Instance.Updated -= handler;
                }
            }
            Assert.False(PeriodicCommunication.Instance.IsRunning);
            return DataMap.Instance.GetDatas();
        }

        [Fact]
        public void PollingTheSimulatedDeviceFillsTheDataMapWithEachItemsValueAndStatus()
        {
            var config = ReadConfig(Record(1, "CH1") + Record(2, "CH2") + Record(4, "CH4"));
            AlarmManager.Instance.Initialize(config);

            // At time 5, channel 1 reads 50 + 60·sin(120°) ≈ 102, channel 2 reads 50 +
            // 60·sin(210°) = 20, and channel 4 reads 50 + 60·sin(390°) = 80; two updates are
            // awaited at a 20 ms interval.
            var datas = Poll(config, 1, () => 5, 2, TimeSpan.FromMilliseconds(20));

            Assert.Equal(102.0, datas[1].Data);
            // 102 is reported as Overrange, while 20 is Normal.
            Assert.Equal(DataStatus.Overrange, datas[1].Status);
            Assert.Equal(20.0, datas[2].Data);
            Assert.Equal(DataStatus.Normal, datas[2].Status);
            Assert.Equal(80.0, datas[4].Data);
            Assert.Equal("80.0", datas[4].ToString(DataFormat.DecimalPoint1));
        }

        [Fact]
        public void LimitAlarmsTurnOnAtTheirLimitDeviceAlarmFollowsTheDeviceAndAccrualAndReleaseAreReported()
        {
            // Alarm 1 is an upper limit at 80, alarm 2 is a lower limit at 20, and alarm 3 follows
            // the device's own alarm parameter named "CH2 Alarm".
            const string alarms =
                "<AlarmConfig1><AlarmMember><Type>UpperLimitAlarm</Type></AlarmMember><AlarmValue>80</AlarmValue></AlarmConfig1>" +
                "<AlarmConfig2><AlarmMember><Type>LowerLimitAlarm</Type></AlarmMember><AlarmValue>20</AlarmValue></AlarmConfig2>" +
                "<AlarmConfig3><AlarmMember><Type>DeviceAlarm</Type><ParameterName>CH2 Alarm</ParameterName></AlarmMember></AlarmConfig3>";
            // The item index is 12 but the parameter is CH2, so the values follow channel 2.
            var config = ReadConfig(Record(12, "CH2", alarms));
            AlarmManager.Instance.Initialize(config);
            var updates = 0;
            EventHandler onUpdate = (s, e) => Interlocked.Increment(ref updates);
            AlarmManager.Instance.Update += onUpdate;
            // The summary log writes its file; it is put back afterwards.
            var summaryPath = DirectoryHierarchy.GetSummaryInfoFilePath();
            var productDirectory = Path.Combine(DirectoryHierarchy.ProgramDataDirectory, AppConfigUtil.ProductName);
            var productDirectoryExisted = Directory.Exists(productDirectory);
            var oldSummary = File.Exists(summaryPath) ? File.ReadAllBytes(summaryPath) : null;
            // Starts the log empty so the records read below come only from this test.
            SummaryManager.Instance.InitializeSummaryInfo(new SummaryInfo(), 5000);
            try
            {
                Func<double, bool[]> pollAt = t =>
                {
                    // Each call waits for one update at the fixed time t and returns item 12's
                    // three alarm states in order.
                    var entry = Poll(config, 1, () => t, 1, TimeSpan.FromSeconds(10))[12];
                    return new[] { entry.Alarm1.Status, entry.Alarm2.Status, entry.Alarm3.Status };
                };
                // True when AlarmManager lists alarm n of item 12 as accrued.
                Func<int, bool> accrual = n => AlarmManager.Instance.AlarmInfoList.Any(i => i.EntryDataIndex == 12 && i.AlarmNumber == n && i.IsAccrual);

                Assert.Equal(new[] { false, true, false }, pollAt(5));    // 20.0: lower limit reached
                Assert.True(accrual(2));
                Assert.Equal(new[] { true, false, false }, pollAt(35));   // 80.0: upper limit reached
                Assert.Equal(new[] { false, false, false }, pollAt(34));  // 74.4: below the upper limit
                Assert.False(accrual(1));
                // One Update per poll so far: the lower alarm turns on at 5, the upper turns on
                // and the lower off at 35, and the upper turns off at 34.
                Assert.Equal(3, updates);

                // Beyond the scale the limit alarms stay empty; the device's own alarm and its kind come through.
                var high = Poll(config, 1, () => 45, 1, TimeSpan.FromSeconds(10))[12];
                // At time 45, channel 2 reads 50 + 60·sin(450°) = 110, which is overrange and
                // above the device's 90, so the limit alarms stay empty and the device alarm is on
                // with kind DeviceH.
                Assert.Equal(DataStatus.Overrange, high.Status);
                Assert.Same(AlarmStatus.Empty, high.Alarm1);
                Assert.True(high.Alarm3.Status);
                Assert.Same(AlarmInfo.DeviceH, high.Alarm3.Info);
                // At time 15 the value is 50 + 60·sin(270°) = -10, so the device alarm stays on
                // but its kind becomes DeviceL.
                Assert.Same(AlarmInfo.DeviceL, Poll(config, 1, () => 15, 1, TimeSpan.FromSeconds(10))[12].Alarm3.Info);
                Assert.True(accrual(3));
                // The count goes from 3 to 4 over the last two polls: the device alarm turned on
                // at 45, and at 15 only its kind changed.
                Assert.Equal(4, updates);

                // Reversed to oldest first, the records are lower accrual, upper accrual, lower
                // release, upper release and device accrual; accruals are logged as Warning and
                // releases as Information.
                var records = SummaryManager.Instance.SummaryRecords.Reverse().ToArray();
                Assert.All(records, r => Assert.Equal(Classification.Alarm, r.Classification));
                Assert.Equal(new[] { EventType.Warning, EventType.Warning, EventType.Information, EventType.Information, EventType.Warning },
                    records.Select(r => r.EventType).ToArray());
                // The content puts the item name and the alarm type's display name into the
                // accrual or release message format.
                Assert.Equal(string.Format(Definition.AlarmAccrualMessageFormat, "CH2 " + AlarmType.LowerLimitAlarm.GetDisplayName()), records[0].Content);
                Assert.Equal(string.Format(Definition.AlarmReleaseMessageFormat, "CH2 " + AlarmType.LowerLimitAlarm.GetDisplayName()), records[2].Content);
            }
            finally
            {
                // Restores shared state as OperationTests.Dispose does: unsubscribe, empty the
                // log, then put back the old file or remove what was created.
                AlarmManager.Instance.Update -= onUpdate;
                SummaryManager.Instance.InitializeSummaryInfo(new SummaryInfo(), 5000);
                if (oldSummary != null) File.WriteAllBytes(summaryPath, oldSummary);
                else if (!productDirectoryExisted) Directory.Delete(productDirectory, true);
                else File.Delete(summaryPath);
            }
        }

        [Fact]
        public void ItemWhosePolledValueIsNullOrNotANumberIsKeptAsNoData()
        {
            var config = ReadConfig(Record(21, "CH1"));
            // Item 22 reads input registers and passes the raw bytes through unchanged as a byte
            // array.
            config.EntryDatas.Add(new EntryDataConfigRecord
            {
                DataIndex = 22,
                RecordData = new ParameterInfo("Raw", 1, DeviceFunction.ReadInputRegisters, typeof(byte[]), (data, primaryDatas) => data),
            });
            AlarmManager.Instance.Initialize(config);

            // The device is slave 1: slave 2 gets no answer, so CH1 converts to null; the raw bytes are no number.
            var datas = Poll(config, 2, () => 5, 1, TimeSpan.FromSeconds(10));

            // A value converted to null gives NoData with NaN as its data, while a value that is
            // no number gives NoData with IsNormal false.
            Assert.Equal(DataStatus.NoData, datas[21].Status);
            Assert.True(double.IsNaN(datas[21].Data));
            Assert.Equal(DataStatus.NoData, datas[22].Status);
            Assert.False(datas[22].IsNormal);
        }
    }
}
