/*
 * Checks the converters: CsBitConverter reading numbers, characters and text in big, little or
 * host byte order with a shared default order, and TwinType splitting a two-byte code into a high
 * and a low value and building it again. It also covers decimal and string byte conversions,
 * decimal Pow, and the enum display extensions, which are found by reflection across the library
 * and each checked for unique names and a refusal of undefined values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using NorroRio.ProjectARC.Extentions;
using NorroRio.ProjectARC.Memory;
using Xunit;
using Endianness = NorroRio.ProjectARC.CsBitConverter.Endianness;

namespace NorroRio.ProjectARC.Tests.Library
{
    public class ConverterTests
    {
        [Fact]
        public void BitConverterReadsBigLittleAndLocalEndianValues()
        {
            var bytes = new byte[] { 0xFF, 0x00, 0x00, 0x01, 0x02 };
            // From offset 1 the bytes are 00 00 01 02: big-endian gives 0x0102 = 258,
            // little-endian gives 0x02010000.
            Assert.Equal(258, CsBitConverter.ToInt32(bytes, 1, Endianness.Big));
            Assert.Equal(0x02010000, CsBitConverter.ToInt32(bytes, 1, Endianness.Little));
            Assert.Equal(BitConverter.ToInt32(bytes, 1), CsBitConverter.ToInt32(bytes, 1, Endianness.Local));
            // FF 00 read big-endian is 0xFF00, which as a signed short is -256.
            Assert.Equal((short)-256, CsBitConverter.ToInt16(bytes, 0, Endianness.Big));
            Assert.Equal((ushort)0x0102, CsBitConverter.ToUInt16(bytes, 3, Endianness.Big));
            // Little-endian puts the 01 at byte 5 into bits 40 to 47 and the FF into the lowest
            // byte, giving 0x100000000FF.
            Assert.Equal(0x100000000FFUL, CsBitConverter.ToUInt64(new byte[] { 0xFF, 0, 0, 0, 0, 1, 0, 0 }, 0, Endianness.Little));

            // BitConverter gives host order, so reversing it makes a big-endian copy on a
            // little-endian host.
            var big = BitConverter.GetBytes(-12.75).Reverse().ToArray();
            Assert.Equal(-12.75, CsBitConverter.ToDouble(big, 0, Endianness.Big));
            Assert.Equal(1.5f, CsBitConverter.ToSingle(BitConverter.GetBytes(1.5f).Reverse().ToArray(), 0, Endianness.Big));
            Assert.Equal('A', CsBitConverter.ToChar(new byte[] { 0x00, 0x41 }, 0, Endianness.Big));
            Assert.True(CsBitConverter.ToBoolean(bytes, 0, Endianness.Big));

            // The whole range is turned round, text included.
            Assert.Equal("02-01-00", CsBitConverter.ToString(bytes, 2, 3, Endianness.Big));
            Assert.Equal("CBA", CsBitConverter.ToString(Encoding.ASCII.GetBytes("ABC"), 0, 3, Encoding.ASCII, Endianness.Big));
        }

        [Fact]
        public void SharedEndianIsUsedByShortCallsAndRefusesUndefinedValues()
        {
            // Endian is static and shared with every other caller, so the old value is put back in
            // finally even when an assertion fails.
            var old = CsBitConverter.Endian;
            try
            {
                CsBitConverter.Endian = Endianness.Big;
                Assert.Equal(1, CsBitConverter.ToInt32(new byte[] { 0, 0, 0, 1 }, 0));
                Assert.Throws<InvalidEnumArgumentException>(() => CsBitConverter.Endian = (Endianness)7);
                Assert.Equal(Endianness.Big, CsBitConverter.Endian);
            }
            finally
            {
                CsBitConverter.Endian = old;
            }
            // Three bytes are too few for an Int32, and ThrowsAny accepts any ArgumentException
            // subtype.
            Assert.ThrowsAny<ArgumentException>(() => CsBitConverter.ToInt32(new byte[] { 1, 2, 3 }, 0, Endianness.Big));
        }

        [Fact]
        public void TwinTypeSplitsATwoByteCodeAndBuildsItAgain()
        {
            // By default the second byte is the high value; GetCode writes the low value first.
            var twin = new TwinType<int, DataStatus>(new byte[] { 0x06, 0x03 }, b => b * 10, b => (DataStatus)b);
            // The second byte 0x03 is the high value, 3 * 10 = 30, and the first byte 0x06 goes
            // through the low converter to DataStatus.
            Assert.Equal(30, twin.HiParam);
            Assert.Equal(DataStatus.Overrange, twin.LowParam);
            // The inverse converters give 30 / 10 = 3 and 6, written low first, so the original
            // bytes come back.
            Assert.Equal(new byte[] { 0x06, 0x03 }, twin.GetCode(h => (byte)(h / 10), l => (byte)l));

            var little = new TwinType<byte, byte>(new byte[] { 0x06, 0x03 }, true, b => b, b => b);
            Assert.Equal(6, little.HiParam);

            Assert.Equal("30 : Overrange", twin.ToString());
            // A null high converter still prints 30, while the low converter turns Overrange into
            // its short display text.
            Assert.Equal("[30/Over.R]", twin.ToDisplayString("[{0}/{1}]", null, l => l.ToDisplay()));
            // lowConverter is a public field, and ToString uses it once set, printing the raw enum
            // number 6.
            twin.lowConverter = l => ((int)l).ToString();
            Assert.Equal("30 : 6", twin.ToString());

            Assert.Throws<ArgumentOutOfRangeException>(() => new TwinType<byte, byte>(new byte[] { 1, 2, 3 }, b => b, b => b));
        }

        [Fact]
        public void DecimalsGoToSixteenBytesAndBackAndPowMultipliesOrDivides()
        {
            var bytes = (-1234.5678m).ToBinary();
            Assert.Equal(16, bytes.Length);
            var back = bytes.ToDecimal();
            Assert.Equal(-1234.5678m, back);
            // Decimal equality ignores scale, so the string check is what shows the scale of 4
            // survived the round trip.
            Assert.Equal("-1234.5678", back.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(79228162514264337593543950335m, decimal.MaxValue.ToBinary().ToDecimal());
            Assert.Throws<ArgumentOutOfRangeException>(() => new byte[15].ToDecimal());

            Assert.Equal(1000m, 10m.Pow(3));
            Assert.Equal(0.25m, 2m.Pow(-2));
            Assert.Equal(1m, 7m.Pow(0));
            // A fractional exponent is cut to its integer part: 2.9 becomes 2, so the result is 2
            // * 2 = 4. A negative exponent divides, so 0 to the -1 divides by zero.
            Assert.Equal(4m, 2m.Pow(2.9m));
            Assert.Throws<DivideByZeroException>(() => 0m.Pow(-1));
        }

        [Fact]
        public void StringsGoToFixedLengthBytesAndBack()
        {
            // Two bytes a character for Japanese text in the resource encoding.
            Assert.Equal(4, "温度".ToASCII().Length);
            var padded = "ABC".ToASCII(5);
            // Padding to 5 yields six bytes, the text followed by zeros, while a shorter length
            // cuts the text to two bytes.
            Assert.Equal(new byte[] { 0x41, 0x42, 0x43, 0, 0, 0 }, padded);
            Assert.Equal(new byte[] { 0x41, 0x42 }, "ABC".ToASCII(2));
            // Reading back drops the zero padding but keeps spaces, as the round trip of " 温度 "
            // shows.
            Assert.Equal("ABC", padded.FromASCII());
            Assert.Equal(" 温度 ", " 温度 ".ToASCII(8).FromASCII());

            // The two extra zero bytes form a zero character that FromUnicode drops.
            Assert.Equal("T1", "T1".ToUnicode().Concat(new byte[] { 0, 0 }).ToArray().FromUnicode());
            using (var font = new Font(FontFamily.GenericSansSerif, 9.5f))
            {
                Assert.Contains("9.5", StringExtentions.FontToString(font));
            }
        }

        [Fact]
        public void EveryEnumDisplayExtensionNamesEachValueAndRefusesUndefinedOnes()
        {
            // Static classes show up in reflection as abstract and sealed, and only one-parameter
            // enum methods are taken, so ToDisplay(value, format) is left out.
            var methods = typeof(EventType).Assembly.GetTypes()
                .Where(t => t.IsAbstract && t.IsSealed)
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => (m.Name == "GetDisplayName" || m.Name == "ToDisplay" || m.Name == "GetDisplay")
                    && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsEnum)
                .ToList();
            Assert.True(methods.Count >= 20, string.Join(", ", methods.Select(m => m.DeclaringType.Name)));

            foreach (var method in methods)
            {
                var type = method.GetParameters()[0].ParameterType;
                var values = Enum.GetValues(type).Cast<object>().ToList();
                var names = values.Select(v => (string)method.Invoke(null, new[] { v })).ToList();
                Assert.All(names, n => Assert.NotNull(n));
                Assert.Equal(names.Count, names.Distinct().Count());

                // The first number from 0 to 299 that names no value of the enum is passed in, and
                // reflection wraps the thrown exception in TargetInvocationException.
                var undefined = Enumerable.Range(0, 300).First(i => !Enum.IsDefined(type, Enum.ToObject(type, i)));
                var ex = Assert.Throws<TargetInvocationException>(() => method.Invoke(null, new[] { Enum.ToObject(type, undefined) }));
                Assert.IsType<InvalidEnumArgumentException>(ex.InnerException);
            }

            // OnePointFive and Mark come back as their enum names, while the other values checked
            // have their own text.
            Assert.Equal("OnePointFive", StopBits.OnePointFive.GetDisplayName());
            Assert.Equal("1ビット", StopBits.One.GetDisplayName());
            Assert.Equal("Mark", Parity.Mark.GetDisplayName());
            Assert.Equal("縦", System.Windows.Forms.Orientation.Vertical.GetDisplayName());
            Assert.Equal("半自動", StabilityType.Type_SemiAuto.GetDisplayName());
            Assert.Equal("℃", Unit.C_Unit.GetDisplayName());
            Assert.Equal(string.Empty, Unit.None.GetDisplayName());
            Assert.Equal("Fixed 2", DataFormat.DecimalPoint2.GetDisplayName());
            Assert.Equal("F2", DataFormat.DecimalPoint2.GetFormat());
            // Normal prints the value in the given format, 1.234 as 1.2, while Burnout prints the
            // status text instead.
            Assert.Equal("1.2", DataStatus.Normal.ToDisplay(1.234, "F1"));
            Assert.Equal("Burn", DataStatus.Burnout.ToDisplay(1.234, "F1"));
            Assert.Equal(new[] { 5, 9, 15 }, new[] { MarkerSizeType.Small, MarkerSizeType.Normal, MarkerSizeType.Large }.Select(m => m.GetValue()));
            Assert.Equal(new[] { 1, 3, 5 }, new[] { SeriesThickness.Slim, SeriesThickness.Normal, SeriesThickness.Heavy }.Select(m => m.GetValue()));
        }
    }
}
