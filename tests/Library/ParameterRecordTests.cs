/*
 * Tests ParameterRecord: parsing of its comma-separated lines, and conversion between the raw
 * integer and the value scaled by the decimal places. It also tests range checks and replacement
 * checks, and records that take their decimal places, limits or status from other records. Other
 * tests cover the device-data baseline behind IsEdited and how the record's text is chosen.
 * ParseAndLink resolves reference codes into instances for the linked tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeldaVia.Common;
using TeldaVia.Common.Parameter;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Library
{
    public class ParameterRecordTests
    {
        /// <summary>
        /// Parses the lines and links each record to the records its reference codes name.
        /// </summary>
        static Dictionary<int, ParameterRecord> ParseAndLink(params string[] lines)
        {
            // ToDictionary throws on a duplicate reference code. Every referenced code must also
            // be among the lines, or the indexer below throws.
            var records = lines.Select(ParameterRecord.Parse).ToDictionary(r => r.ReferenceCode);
            foreach (var record in records.Values)
            {
                // Linking happens only after all lines are parsed, so the order of the lines does
                // not matter.
                if (record.DecimalReference.HasValue) record.DecimalInstance = records[record.DecimalReference.Value];
                if (record.MaximumReference.HasValue) record.MaximumInstance = records[record.MaximumReference.Value];
                if (record.MinimumReference.HasValue) record.MinimumInstance = records[record.MinimumReference.Value];
                if (record.StatusReference.HasValue) record.StatusInstance = records[record.StatusReference.Value];
            }
            return records;
        }

        [Fact]
        public void ParsedLineGivesCodesDefaultAndLimitsAndChecksValuesWithDecimalPlaces()
        {
            // The fields are: reference 12, read 3, write 4, default 25.5, minimum −10, maximum
            // 100 and one decimal place.
            var record = ParameterRecord.Parse("12,3,4,25.5,,-10,,100,,1,");

            Assert.Equal(12, record.ReferenceCode);
            Assert.Equal((byte)3, record.ReadCode);
            Assert.Equal((byte)4, record.WriteCode);
            Assert.Equal(1, record.DecimalPlace);
            Assert.True(record.AllowValidate);
            Assert.Equal(-10, record.Minimum);
            Assert.Equal(100, record.Maximum);
            // The raw value is 25.5 × 10¹ = 255.
            Assert.Equal(255, record.GetValue());
            Assert.Equal(25.5, record.Value);
            Assert.Equal("PARAM_12", record.DataName);

            // Extra places are cut off, not rounded.
            record.SetValue(-9.87, 1);
            // −9.87 at one place becomes −98.7, which is cut to −98. Read back at one place that
            // is −9.8, and at two places −0.98.
            Assert.Equal(-98, record.GetValue());
            Assert.Equal(-9.8, record.GetValue(1));
            Assert.Equal(-0.98, record.GetValue(2));
            Assert.Equal("-9.8", record.ToString());
            record.Validate();
            // The maximum itself passes, so the range includes its ends.
            record.Validate(100.0);

            var ex = Assert.Throws<InvalidOperationException>(() => record.Validate(100.5));
            // The message contains the value and both limits.
            Assert.Equal("100.5이(가) -10과(와) 100 사이의 값이 아닙니다.", ex.Message);
        }

        [Fact]
        public void ParseRulesForFieldsLimitsAndSigns()
        {
            // Fewer than eleven fields gives null rather than an error.
            Assert.Null(ParameterRecord.Parse("1,2,3"));
            Assert.Throws<FormatException>(() => ParameterRecord.Parse("x,,,,,,,,,,"));
            // A read code of 256 does not fit in a byte.
            Assert.Throws<OverflowException>(() => ParameterRecord.Parse("1,256,,,,,,,,,"));

            // Without both limits nothing is validated and there is no default.
            var free = ParameterRecord.Parse("5,,,,,0,,,,,");
            Assert.Null(free.ReadCode);
            Assert.False(free.AllowValidate);
            Assert.Empty(free.DefaultData);
            // With no limits, even 1e9 passes.
            free.Validate(1e9);

            // A negative default makes the bytes signed; otherwise they read unsigned.
            var signed = ParameterRecord.Parse("6,,,-1,,,,,,,");
            Assert.True(signed.AllowMinus);
            Assert.Equal(-1, signed.GetValue());
            var unsigned = ParameterRecord.Parse("7,,,0,,,,,,,");
            Assert.False(unsigned.AllowMinus);
            unsigned.SetValue(-1.0, 0);
            // −1 stored unsigned reads back as 65535, which is two bytes with every bit set.
            Assert.Equal(65535, unsigned.GetValue());

            // The file's numbers take a dot whatever the culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so this checks that parsing does not
            // follow the thread culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var record = ParameterRecord.Parse("8,,,25.5,,-10.5,,100.5,,1,");
                Assert.Equal(25.5, record.Value);
                Assert.Equal(-10.5, record.Minimum);
                Assert.Equal(100.5, record.Maximum);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LimitsAndDecimalPlacesFollowTheParametersTheyReference()
        {
            // Record 10 takes its minimum from record 3, its maximum from record 2 and its decimal
            // places from record 1.
            var records = ParseAndLink(
                "1,,,1,,,,,,,",
                "2,,,800,,,,,,,",
                "3,,,0,,,,,,,",
                "10,,,25.5,3,0,2,100,1,1,");
            var decimals = records[1];
            var maximum = records[2];
            var minimum = records[3];
            var target = records[10];
            var raised = new List<string>();
            target.MaximumChanged += (s, e) => raised.Add("max " + e.Value.ReferenceCode);
            target.MinimumChanged += (s, e) => raised.Add("min " + e.Value.ReferenceCode);
            target.DecimalPlaceChanged += (s, e) => raised.Add("places " + ((ParameterRecord)s).DecimalPlace + "->" + e.Value.DigitValue);
            target.ValueChanged += (s, e) => raised.Add("value " + target.GetValue());

            // The referenced raw value becomes the limit at this record's places, and the value is
            // brought within it.
            maximum.SetValue("80");
            // The raw 80 at one place gives 8.0, and the value 25.5 is lowered to it.
            Assert.Equal(8.0, target.Maximum);
            Assert.Equal(8.0, target.Value);
            Assert.Throws<InvalidOperationException>(() => target.Validate(8.1));

            minimum.SetValue("90");
            // The raw 90 gives 9.0, and the value is raised to it even though this is above the
            // earlier maximum of 8.0.
            Assert.Equal(9.0, target.Minimum);
            Assert.Equal(9.0, target.Value);

            // New places rescale the raw value and limits without changing them.
            decimals.SetValue("2");
            Assert.Equal(2, target.DecimalPlace);
            // At two places the same raw values read 0.9 and 0.8.
            Assert.Equal(0.9, target.Value);
            Assert.Equal(0.8, target.Maximum);

            // "places 1->2" shows that the event fires before the record's own DecimalPlace
            // changes.
            Assert.Equal(new[] { "max 2", "value 80", "min 3", "value 90", "places 1->2", "value 90" }, raised);
        }

        [Fact]
        public void ValidatingHandlerReplacesTheRangeCheckAndStatusParameterRaisesItsEvent()
        {
            // Record 20 has a default of 5, limits 0 to 10 and status record 4.
            var records = ParseAndLink("4,,,0,,,,,,,", "20,,,5,,0,,10,,,4");
            var target = records[20];
            object checkedValue = null;
            target.Validating += (s, e) => { checkedValue = e.Value; if ((double)e.Value > 1) e.Error = new ArgumentException("too big"); };

            // The handler's error is thrown; the default limits 0..10 are not used.
            Assert.Equal("too big", Assert.Throws<ArgumentException>(() => target.Validate(2.0)).Message);
            Assert.Equal(2.0, checkedValue);
            // −5 lies below the minimum of 0 but passes, because only the handler checks.
            target.Validate(-5.0);

            target.AllowValidate = false;
            target.Validate(99.0);
            // With AllowValidate false, the handler is not called, so the last checked value stays
            // −5.
            Assert.Equal(-5.0, checkedValue);

            ParameterRecord status = null;
            target.StatusChanged += (s, e) => status = e.Value;
            // Writing bytes to the status record raises StatusChanged on record 20 with that
            // record.
            records[4].SetData(new byte[] { 1, 0 });
            Assert.Same(records[4], status);
        }

        [Fact]
        public void DeviceDataSetsTheBaselineThatEditsAndResetsAreMeasuredFrom()
        {
            var record = ParameterRecord.Parse("30,,,7,,,,,,,");
            var changes = 0;
            record.ValueChanged += (s, e) => changes++;

            // A dictionary without code 30 changes nothing and raises no event.
            record.SetParameter(new Dictionary<int, IParameter> { { 31, ParameterRecord.Parse("31,,,9,,,,,,,") } });
            Assert.Equal(0, changes);
            record.SetParameter(new Dictionary<int, IParameter> { { 30, ParameterRecord.Parse("30,,,9,,,,,,,") } });
            // Matching data sets the value and makes it the baseline, so the record is not edited.
            Assert.Equal(9, record.GetValue());
            Assert.False(record.IsEdited);

            record.SetValue("3");
            Assert.True(record.IsEdited);
            record.ResetValue();
            // Reset goes back to the parsed default of 7, not to the device value 9, so the record
            // stays edited.
            Assert.Equal(7, record.GetValue());
            Assert.True(record.IsEdited);
            record.ResetValue();
            // The count is three: one for the device data, one for the edit and one for the first
            // reset. The second reset changes nothing.
            Assert.Equal(3, changes);

            // The same bytes again still reset the baseline after an edit.
            record.SetData(new byte[] { 7, 0 });
            Assert.False(record.IsEdited);
            Assert.Equal(4, changes);
            record.SetData(new byte[] { 7, 0 });
            // A second identical write raises no event.
            Assert.Equal(4, changes);
        }

        [Fact]
        public void NumbersOfAnyTypeAreWrittenAndReadAndTextThatIsNoNumberGivesZero()
        {
            var record = ParameterRecord.Parse("50,,,0,,,,,,,");
            record.SetValue(80);
            Assert.Equal(80, record.GetValue());
            record.DigitValue = 300;
            Assert.Equal(300.0, record.GetValue<double>());
            record.SetValue(1.5m, 1);
            // 1.5 at one place gives the raw value 15.
            Assert.Equal(15, record.GetValue());
            record.SetValue("abc");
            Assert.Equal(0, record.GetValue());
        }

        [Fact]
        public void TextComesFromTheConverterThenTheDataMapThenTheNumber()
        {
            // The default 1.26 at two places is the raw value 126.
            var record = ParameterRecord.Parse("40,,,1.26,,,,,,2,");
            Assert.Equal("1.26", record.ToString());
            // F1 rounds 1.26 to 1.3.
            Assert.Equal("1.3", record.ToString("F1"));

            // The map is keyed by raw bytes, low byte first (126, 0), and it wins over the format
            // string.
            record.DataMap = new Dictionary<byte[], string> { { new byte[] { 126, 0 }, "ON" } };
            Assert.Equal("ON", record.ToString("F1"));

            // The converter wins over both the data map and the number.
            record.ToStringConverter = r => "#" + r.DigitValue;
            Assert.Equal("#126", record.ToString());
        }
    }
}
