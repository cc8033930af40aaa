/*
 * Converts a decimal to and from a 16-byte array, and raises a decimal to an integer power. The
 * byte form is the four integers of decimal.GetBits in their order: the low, middle and high parts
 * of the 96-bit number, then the flags. Each is in BitConverter's byte order, so ToDecimal on the
 * same kind of machine rebuilds the value that ToBinary wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorroRio.ProjectARC.Extentions
{
    public static class DecimalExtentions
    {
        public static byte[] ToBinary(this decimal dec)
        {
            List<byte> buffer = new List<byte>();
            var decints = decimal.GetBits(dec);

            buffer.AddRange(BitConverter.GetBytes(decints[0]));
            buffer.AddRange(BitConverter.GetBytes(decints[1]));
            buffer.AddRange(BitConverter.GetBytes(decints[2]));
            buffer.AddRange(BitConverter.GetBytes(decints[3]));

            return buffer.ToArray();
        }

        public static decimal ToDecimal(this byte[] binary)
        {
            // Any length other than 16 throws before any bytes are read.
            if (binary.Length != 16)
            {
                throw new ArgumentOutOfRangeException("binary", binary.Length, Properties.Resources.Extentions_DecimalExtentions_NotBinaryOfDecimal + System.Environment.NewLine + Properties.Resources.Extentions_DecimalExtentions_PleaseCheckSize);
            }

            int lo  = BitConverter.ToInt32(binary, 0);
            int mid = BitConverter.ToInt32(binary, 4);
            int hi  = BitConverter.ToInt32(binary, 8);
            int flags = BitConverter.ToInt32(binary, 12);

            //符号
            bool isNegative = ((flags & 0x80000000) == 0x80000000);
            //小数点位置
            var digitsByte = new  byte();
            // The sign is bit 31 of flags and the scale is bits 16 to 23. The shift moves the
            // scale to the low bits. The eight masked additions below each add one bit's own
            // weight, so their sum equals scaleBits & 0xFF. For -1.5 the flags are 0x80010000,
            // which gives a scale of 1 and isNegative true.
            var scaleBits = flags >> 16;

            //0bit
            var lowestBit = 1;
            var mask = lowestBit <<  0;
            digitsByte += (byte)(scaleBits & mask);

            //1bit
            mask = lowestBit <<  1;
            digitsByte += (byte)(scaleBits & mask);

            //2bit
            mask = lowestBit <<  2;
            digitsByte += (byte)(scaleBits & mask);

            //3bit
            mask = lowestBit <<  3;
            digitsByte += (byte)(scaleBits & mask);

            //4bit
            mask = lowestBit <<  4;
            digitsByte += (byte)(scaleBits & mask);

            //5bit
            mask = lowestBit <<  5;
            digitsByte += (byte)(scaleBits & mask);

            //6bit
            mask = lowestBit <<  6;
            digitsByte += (byte)(scaleBits & mask);

            //7bit
            mask = lowestBit <<  7;
            digitsByte += (byte)(scaleBits & mask);

            // The decimal constructor throws ArgumentOutOfRangeException when the scale is above
            // 28.
            return new decimal(lo, mid, hi, isNegative, digitsByte);
        }

        public static decimal Pow(this decimal value, decimal pow)
        {
            // decimal.ToInt32 drops any fraction toward zero, so 2.7 is used as 2. It throws
            // OverflowException for values beyond the int range.
            return Pow(value, decimal.ToInt32(pow));
        }
        public static decimal Pow(this decimal value, int pow)
        {
            // Starts at 1, so an exponent of 0 gives 1 for every base, including 0.
            decimal newValue = 1;
            for ( int i = 0; i < Math.Abs(pow); i++)
            {
                // A negative exponent divides repeatedly: 2 to the power -2 is 1 / 2 / 2 = 0.25. A
                // base of 0 with a negative exponent throws DivideByZeroException.
                if (pow >= 0) newValue *= value; else newValue /= value;
            }
            return newValue;
        }

    }
}
