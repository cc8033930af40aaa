/*
 * Checks the binary form of the TUS condition block. A fully filled header with two correction
 * records is serialized, read back from an offset inside a larger byte array and compared field by
 * field. Versions below 2 give a zero-length block and default values. A text or data number too
 * large for its one-byte length makes Serialize throw. The version number passed to
 * GetSerializeSize and Deserialize decides whether the block exists at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRio.ProjectARC.Memory;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Library
{
    public class TusConditionTests
    {
        /// <summary>
        /// Builds a correction record whose ten base temperatures count up from start and whose ten
        /// error temperatures run from -0.5 to 0.5; for example, Correction(255, 900) gives
        /// BaseTemp1 900 and BaseTemp10 909, which the first test reads back.
        /// </summary>
        static TusCorrectionRecord Correction(int number, double start)
        {
            return new TusCorrectionRecord(number, true, 7,
                start, start + 1, start + 2, start + 3, start + 4, start + 5, start + 6, start + 7, start + 8, start + 9,
                -0.5, -0.4, -0.3, -0.2, -0.1, 0.1, 0.2, 0.3, 0.4, 0.5);
        }

        [Fact]
        public void ConditionBlockWithCorrectionsIsSerializedAndReadBack()
        {
            var validate = new DateTime(2026, 12, 14, 9, 30, 0, DateTimeKind.Local);
            // User areas 2 and 4 to 9 are empty strings, so the read-back also covers empty texts
            // between filled ones; data number 255 is the largest that fits, since the last test
            // shows 256 is refused.
            var header = new TusConditionHeader("K型", "第二工場", "品質保証部", "山田", 12.5m, 850m, 5.5m,
                StabilityType.Type_SemiAuto, AfterStabilizationTimerType.RemainingTime, 120m, 15.25m,
                true, false, true, @"C:\Template\tus.xlsx", @"D:\Out", 4, 0.25m, false, 840m,
                validate, validate.AddMinutes(42), true,
                "u1", "", "u3", "", "", "", "", "", "", "最後",
                new List<TusCorrectionRecord> { Correction(1, 800), Correction(255, 900) });
            // OnePointTime is set but not written, so it reads back as null below.
            header.OnePointTime = validate;

            var bytes = header.Serialize();
            // The serialized length must equal the size reported for version 2, the same version
            // passed when reading.
            Assert.Equal(header.GetSerializeSize(2), bytes.Length);

            // Read from inside a larger block.
            var block = new byte[] { 0xAA, 0xBB }.Concat(bytes).ToArray();
            // The second argument is the offset, 2, which skips the two leading bytes 0xAA and
            // 0xBB; the third is the version.
            var read = TusConditionHeader.Deserialize(block, 2, 2);

            Assert.Equal(new[] { "K型", "第二工場", "品質保証部", "山田" }, new[] { read.SensorType, read.FacilityName, read.DepartmentName, read.Practitioner });
            Assert.Equal(new[] { 12.5m, 850m, 5.5m, 120m, 15.25m, 0.25m, 840m },
                new[] { read.Diameter, read.TargetTemperature, read.Tolerance, read.RecordingTime, read.JudgmentTime, read.StabilityDeadZone, read.MemoryTemperature });
            Assert.Equal(StabilityType.Type_SemiAuto, read.StabilityType);
            Assert.Equal(AfterStabilizationTimerType.RemainingTime, read.AfterStabilizationTimerType);
            Assert.Equal(new[] { true, false, true, false, true }, new[] { read.IsAutoOutput, read.IsExcelOutput, read.IsPdfOutput, read.IsAutoDataMemory, read.TusResult });
            Assert.Equal(@"C:\Template\tus.xlsx", read.TemplatePath);
            Assert.Equal(@"D:\Out", read.OutputDirectoryPath);
            Assert.Equal(4, read.StabilityValidateCount);
            Assert.Equal(validate, read.ValidateTime);
            // The DateTimeKind.Local must survive the round trip, not just the ticks.
            Assert.Equal(DateTimeKind.Local, read.ValidateTime.Kind);
            Assert.Equal(validate.AddMinutes(42), read.StabilityTime);
            Assert.Equal("u1", read.UserArea1);
            Assert.Equal("u3", read.UserArea3);
            Assert.Equal("最後", read.UserArea10);
            // The judgement times are not part of the block.
            Assert.Null(read.OnePointTime);

            Assert.Equal(new[] { 1, 255 }, read.TusCorrectionRecords.Select(r => r.DataNumber));
            var last = read.TusCorrectionRecords[1];
            Assert.True(last.IsCorrect);
            Assert.Equal(7, last.CorrectPointsNum);
            Assert.Equal(900, last.BaseTemp1);
            Assert.Equal(909, last.BaseTemp10);
            Assert.Equal(-0.5, last.ErrTemp1);
            Assert.Equal(0.5, last.ErrTemp10);
        }

        [Fact]
        public void VersionsBeforeTwoHaveNoBlockAndReadDefaults()
        {
            var header = new TusConditionHeader();
            Assert.Equal(0, header.GetSerializeSize(1));
            Assert.Equal(0, new TusCorrectionRecord().GetSerializeSize(1));

            // With version 1 nothing is read from the empty array, so each property checked keeps
            // its default: target temperature 100, automatic stability, no correction records, and
            // a base temperature of 99999 on a record.
            var read = TusConditionHeader.Deserialize(new byte[0], 0, 1);
            Assert.Equal(100m, read.TargetTemperature);
            Assert.Equal(StabilityType.Type_Auto, read.StabilityType);
            Assert.Empty(read.TusCorrectionRecords);
            Assert.Equal(99999, TusCorrectionRecord.Deserialize(new byte[0], 0, 1).BaseTemp1);
        }

        [Fact]
        public void FieldsBeyondTheirOneByteLengthAreRefused()
        {
            // 256 characters are one more than a one-byte length can count, so Serialize throws
            // OverflowException instead of writing the text.
            var longText = new TusConditionHeader { UserArea5 = new string('x', 256) };
            Assert.Throws<OverflowException>(() => longText.Serialize());

            var bigNumber = new TusConditionHeader();
            // A data number of 256 also overflows its byte; the exception comes from the header's
            // Serialize, which writes its correction records too.
            bigNumber.TusCorrectionRecords.Add(new TusCorrectionRecord { DataNumber = 256 });
            Assert.Throws<OverflowException>(() => bigNumber.Serialize());
        }
    }
}
