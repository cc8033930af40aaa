using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using NorroRio.ProjectARC.Extentions;

namespace NorroRio.ProjectARC
{
    /// <summary>
    /// System.BitConverter のエンディアンを切り替える
    /// </summary>
    public static class CsBitConverter
    {
        /// <summary>
        /// 現在のエンディアン状態を取得します
        /// </summary>
        public static Endianness Endian
        {
            // The default is Local, meaning bytes are passed through in the machine's own order.
            get { return _endian; }
            set
            {
                // Rejects casts of undefined integers to the enum, so ApplyEndian only ever sees
                // Little, Big or Local.
                if (Enum.IsDefined(value.GetType(), value) == false)
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());

                _endian = value;
            }
        }

        /// <summary>
        /// System.BitConverter.IsLittleEndian とエンディアン状態を参照して、
        /// System.BitConvertera にそのまま引き渡せるバイト配列にして返却します。
        /// </summary>
        /// <param name="value">元の値</param>
        /// <param name="endian">現在のエンディアン状態</param>
        /// <returns>エンディアンを変換した結果</returns>
        private static byte[] ApplyEndian(this IEnumerable<byte> value, Endianness endian)
        {
            // The bytes are reversed only when the requested order differs from the machine's;
            // Local never matches either branch and is always passed through.
            if (BitConverter.IsLittleEndian && endian == Endianness.Big
                || BitConverter.IsLittleEndian == false && endian == Endianness.Little)
            {
                // For example a big-endian 00 01 on a little-endian machine becomes 01 00, which
                // BitConverter reads as 1.
                return value.Reverse().ToArray();
            }
            else
            {
                return value.ToArray();
            }
        }

        #region BitConverter

        #region ToBoolean

        /// <summary>
        /// Returns a bool value converted from one byte at a specified position in a
        /// byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A bool value converted from the byte at position startIndex in value.
        /// </returns>
        public static bool ToBoolean(byte[] value, int startIndex)
        {
            // The one-argument-short overloads all use the shared Endian setting, so changing it
            // affects every later call from any caller.
            return ToBoolean(value, startIndex, Endian);
        }
        /// <summary>
        /// Returns a bool value converted from one byte at a specified position in a
        /// byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A bool value converted from the byte at position startIndex in value.
        /// </returns>
        public static bool ToBoolean(byte[] value, int startIndex, Endianness endian)
        {
            // A single byte has no order, so the endian setting makes no difference here.
            var endianValue = value.RangeOfCount(startIndex, 1).ApplyEndian(endian);
            return BitConverter.ToBoolean(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToChar

        /// <summary>
        /// Returns a char value converted from two bytes at a specified position in a
        /// byte array.
        /// </summary>
        /// <param name="value">
        /// An array.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A char value that consists of two bytes beginning at startIndex.
        /// </returns>
        public static char ToChar(byte[] value, int startIndex)
        { return ToChar(value, startIndex, Endian); }
        /// <summary>
        /// Returns a char value converted from two bytes at a specified position in a
        /// byte array.
        /// </summary>
        /// <param name="value">
        /// An array.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A char value that consists of two bytes beginning at startIndex.
        /// </returns>
        public static char ToChar(byte[] value, int startIndex, Endianness endian)
        {
            // Exactly 2 bytes are taken from startIndex; fewer available bytes make RangeOfCount
            // throw.
            var endianValue = value.RangeOfCount(startIndex, 2).ApplyEndian(endian);
            return BitConverter.ToChar(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToDouble

        /// <summary>
        /// Returns a double-precision floating point number converted from eight bytes
        /// at a specified position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A double precision floating point number formed by eight bytes beginning
        /// at startIndex.
        /// </returns>
        public static double ToDouble(byte[] value, int startIndex)
        { return ToDouble(value, startIndex, Endian); }
        /// <summary>
        /// Returns a double-precision floating point number converted from eight bytes
        /// at a specified position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A double precision floating point number formed by eight bytes beginning
        /// at startIndex.
        /// </returns>
        public static double ToDouble(byte[] value, int startIndex, Endianness endian)
        {
            // The 8 bytes are reversed as a whole, so a double written in the opposite byte order
            // is read back correctly.
            var endianValue = value.RangeOfCount(startIndex, 8).ApplyEndian(endian);
            return BitConverter.ToDouble(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToInt16

        /// <summary>
        /// Returns a 16-bit signed integer converted from two bytes at a specified position
        /// in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A 16-bit signed integer formed by two bytes beginning at startIndex.
        /// </returns>
        public static Int16 ToInt16(byte[] value, int startIndex)
        { return ToInt16(value, startIndex, Endian); }
        /// <summary>
        /// Returns a 16-bit signed integer converted from two bytes at a specified position
        /// in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A 16-bit signed integer formed by two bytes beginning at startIndex.
        /// </returns>
        public static Int16 ToInt16(byte[] value, int startIndex, Endianness endian)
        {
            var endianValue = value.RangeOfCount(startIndex, 2).ApplyEndian(endian);
            return BitConverter.ToInt16(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToInt32

        /// <summary>
        /// Returns a 32-bit signed integer converted from four bytes at a specified position
        /// in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A 32-bit signed integer formed by four bytes beginning at startIndex.
        /// </returns>
        public static Int32 ToInt32(byte[] value, int startIndex)
        { return ToInt32(value, startIndex, Endian); }
        /// <summary>
        /// Returns a 32-bit signed integer converted from four bytes at a specified position
        /// in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A 32-bit signed integer formed by four bytes beginning at startIndex.
        /// </returns>
        public static Int32 ToInt32(byte[] value, int startIndex, Endianness endian)
        {
            // Big-endian 00 00 01 00 reads as 256 on a little-endian machine once reversed.
            var endianValue = value.RangeOfCount(startIndex, 4).ApplyEndian(endian);
            return BitConverter.ToInt32(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToInt64

        /// <summary>
        /// Returns a 64-bit signed integer converted from eight bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A 64-bit signed integer formed by eight bytes beginning at startIndex.
        /// </returns>
        public static Int64 ToInt64(byte[] value, int startIndex)
        { return ToInt64(value, startIndex, Endian); }
        /// <summary>
        /// Returns a 64-bit signed integer converted from eight bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A 64-bit signed integer formed by eight bytes beginning at startIndex.
        /// </returns>
        public static Int64 ToInt64(byte[] value, int startIndex, Endianness endian)
        {
            var endianValue = value.RangeOfCount(startIndex, 8).ApplyEndian(endian);
            return BitConverter.ToInt64(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToSingle

        /// <summary>
        /// Returns a single-precision floating point number converted from four bytes
        /// at a specified position in a byte array.
        /// </summary>
        /// <param name="value">
        /// The array.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A single precision floating point number formed by four bytes beginning at
        /// startIndex.
        /// </returns>
        public static Single ToSingle(byte[] value, int startIndex)
        { return ToSingle(value, startIndex, Endian); }
        /// <summary>
        /// Returns a single-precision floating point number converted from four bytes
        /// at a specified position in a byte array.
        /// </summary>
        /// <param name="value">
        /// The array.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A single precision floating point number formed by four bytes beginning at
        /// startIndex.
        /// </returns>
        public static Single ToSingle(byte[] value, int startIndex, Endianness endian)
        {
            var endianValue = value.RangeOfCount(startIndex, 4).ApplyEndian(endian);
            return BitConverter.ToSingle(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToString

        /// <summary>
        /// Converts a range of bytes in a byte array into a hexadecimal string.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="length">
        /// The number of array elements from value to convert.
        /// </param>
        /// <returns>
        /// A System.String of hexadecimal pairs separated by hyphens, where each pair
        /// represents the corresponding element in a subset of the value array.
        /// </returns>
        public static String ToString(byte[] value, int startIndex, int length)
        { return ToString(value, startIndex, length, Endian); }
        /// <summary>
        /// Converts a range of bytes in a byte array into a hexadecimal string.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="length">
        /// The number of array elements from value to convert.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A System.String of hexadecimal pairs separated by hyphens, where each pair
        /// represents the corresponding element in a subset of the value array.
        /// </returns>
        public static String ToString(byte[] value, int startIndex, int length, Endianness endian)
        {
            // The whole range is reversed as one block, so the hex text lists bytes in reversed
            // order when the endian differs from the machine.
            var endianValue = value.RangeOfCount(startIndex, length).ApplyEndian(endian);
            return BitConverter.ToString(endianValue.ToArray(), 0);
        }

        /// <summary>
        /// バイト配列を変換します。
        /// </summary>
        /// <param name="value">元の値</param>
        /// <param name="startIndex">開始位置</param>
        /// <param name="length">を変換する配列要素の数。</param>
        /// <param name="encoding">エンコーディング</param>
        /// <param name="endian">バイトオーダー</param>
        /// <returns>変換後の文字列</returns>
        public static String ToString(byte[] value, int startIndex, int length, Encoding encoding, Endianness endian)
        {
            // Reversal applies to the full byte range, not per character, so under a non-matching
            // endian a multi-character string comes out with its characters reversed as well as
            // their bytes.
            var endianValue = value.RangeOfCount(startIndex, length).ApplyEndian(endian);
            return encoding.GetString(endianValue.ToArray());
        }

        #endregion

        #region ToUInt16

        /// <summary>
        /// Returns a 16-bit unsigned integer converted from two bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A 16-bit unsigned integer formed by two bytes beginning at startIndex.
        /// </returns>
        public static UInt16 ToUInt16(byte[] value, int startIndex)
        { return ToUInt16(value, startIndex, Endian); }
        /// <summary>
        /// Returns a 16-bit unsigned integer converted from two bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A 16-bit unsigned integer formed by two bytes beginning at startIndex.
        /// </returns>
        public static UInt16 ToUInt16(byte[] value, int startIndex, Endianness endian)
        {
            var endianValue = value.RangeOfCount(startIndex, 2).ApplyEndian(endian);
            return BitConverter.ToUInt16(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToUInt32

        /// <summary>
        /// Returns a 32-bit unsigned integer converted from four bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A 32-bit unsigned integer formed by four bytes beginning at startIndex.
        /// </returns>
        public static UInt32 ToUInt32(byte[] value, int startIndex)
        { return ToUInt32(value, startIndex, Endian); }
        /// <summary>
        /// Returns a 32-bit unsigned integer converted from four bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A 32-bit unsigned integer formed by four bytes beginning at startIndex.
        /// </returns>
        public static UInt32 ToUInt32(byte[] value, int startIndex, Endianness endian)
        {
            var endianValue = value.RangeOfCount(startIndex, 4).ApplyEndian(endian);
            return BitConverter.ToUInt32(endianValue.ToArray(), 0);
        }

        #endregion

        #region ToUInt64

        /// <summary>
        /// Returns a 64-bit unsigned integer converted from eight bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <returns>
        /// A 64-bit unsigned integer formed by the eight bytes beginning at startIndex.
        /// </returns>
        public static UInt64 ToUInt64(byte[] value, int startIndex)
        { return ToUInt64(value, startIndex, Endian); }
        /// <summary>
        /// Returns a 64-bit unsigned integer converted from eight bytes at a specified
        /// position in a byte array.
        /// </summary>
        /// <param name="value">
        /// An array of bytes.
        /// </param>
        /// <param name="startIndex">
        /// The starting position within value.
        /// </param>
        /// <param name="endian">
        /// A endian.
        /// </param>
        /// <returns>
        /// A 64-bit unsigned integer formed by the eight bytes beginning at startIndex.
        /// </returns>
        public static UInt64 ToUInt64(byte[] value, int startIndex, Endianness endian)
        {
            var endianValue = value.RangeOfCount(startIndex, 8).ApplyEndian(endian);
            return BitConverter.ToUInt64(endianValue.ToArray(), 0);
        }

        #endregion

        #endregion

        /// <summary>
        /// エンディアン方法
        /// </summary>
        public enum Endianness
        {
            /// <summary>
            /// リトルエンディアン
            /// </summary>
            Little,
            /// <summary>
            /// ビックエンディアン
            /// </summary>
            Big,
            /// <summary>
            /// ローカルエンディアン
            /// </summary>
            Local,
        }

        /// <summary>
        /// エンディアン方法
        /// </summary>
        static private Endianness _endian = Endianness.Local;
    }
}
