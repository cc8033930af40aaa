/*
 * Writes a small memory file by hand, the serialized header followed by three records, and reads
 * it back with MemoryFile.Read. The test checks that the interval, channel names, units, formats,
 * frame count, times, values, statuses, alarms and alarm text survive. It then counts the records
 * in the file and loads the same bytes again into the read object.
 */
using System;
using System.IO;
using System.Linq;
using NorroRio.ProjectARC.Memory;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Library
{
    public class MemoryFileTests
    {
        [Fact]
        public void WrittenRecordsReadBackWithHeaderValuesStatusesAndAlarms()
        {
            var dataHeader = new DataHeader(new[]
            {
                new DataHeaderRecord(1, "温度", "℃", DataFormat.DecimalPoint1),
                new DataHeaderRecord(2, "Pressure", "kPa", DataFormat.IntegerNumber),
            });
            // The second GroupHeader argument comes back as DataFrameCount 2, matching the two
            // channels.
            var file = new MemoryFile(TimeSpan.FromSeconds(5), new GroupHeader(64, 2), dataHeader);
            var t0 = new DateTime(2026, 12, 14, 6, 0, 0);
            var path = Path.GetTempFileName();
            try
            {
                // The stream is closed at the end of the using block, so every byte is on disk
                // before Read opens the file.
                using (var stream = File.Create(path))
                {
                    var header = file.SerielizeHeader();
                    stream.Write(header, 0, header.Length);
                    for (var i = 0; i < 3; i++)
                    {
                        // Record i is at t0 + 5i seconds, with channel 1 holding 20.5 + i and
                        // channel 2 holding -i with Overrange and alarms 1 and 4.
                        file.WriteRecord(stream, new MemoryRecord(t0.AddSeconds(5 * i), new[]
                        {
                            new MemoryData(1, 20.5 + i, DataStatus.Normal, MemoryDataAlarm.None),
                            new MemoryData(2, -i, DataStatus.Overrange, MemoryDataAlarm.Alarm1 | MemoryDataAlarm.Alarm4, "H", "", "", "DEV"),
                        }));
                    }
                }

                var read = MemoryFile.Read(path);
                Assert.Equal(TimeSpan.FromSeconds(5), read.Interval);
                Assert.Equal(new[] { "温度", "Pressure" }, read.Header.Data.Records.Select(r => r.Name));
                Assert.Equal("℃", read.Header.Data.Records[0].Unit);
                Assert.Equal(DataFormat.IntegerNumber, read.Header.Data.Records[1].Format);
                Assert.Equal(2, read.Header.Group.DataFrameCount);
                Assert.Equal(3, read.Records.Count);
                // The last record is i = 2: time t0 + 10 s, values 20.5 + 2 = 22.5 and -2.
                var last = read.Records[2];
                Assert.Equal(t0.AddSeconds(10), last.Time);
                Assert.Equal(22.5, last.Datas[0].Data);
                Assert.Equal(DataStatus.Normal, last.Datas[0].Status);
                Assert.Equal(-2, last.Datas[1].Data);
                Assert.Equal(DataStatus.Overrange, last.Datas[1].Status);
                Assert.Equal(MemoryDataAlarm.Alarm1 | MemoryDataAlarm.Alarm4, last.Datas[1].Alarm);
                // The fourth text argument, "DEV", comes back as Alarm4Type.
                Assert.Equal("DEV", last.Datas[1].Alarm4Type);

                // GetRecordCount counts the records; LoadRecoeds appends the records again.
                Assert.Equal(3m, MemoryFile.GetRecordCount(path));
                read.LoadRecoeds(File.ReadAllBytes(path));
                Assert.Equal(6, read.Records.Count);
            }
            finally
            {
                // The temporary file is removed even when an assertion fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadingAMissingFileThrowsFileNotFound()
        {
            Assert.Throws<FileNotFoundException>(() => MemoryFile.Read(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zil")));
        }
    }
}
