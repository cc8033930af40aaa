/*
 * Converts strings to and from byte arrays, using either the code page named by Resources.Encoding
 * or UTF-16 through Encoding.Unicode, and turns a Font into its converter string. The From methods
 * trim NUL characters, which removes the zero padding the fixed-length ToASCII overload writes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NorroRio.ProjectARC.Properties;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Extentions
{
	public static class StringExtentions
	{
		/// <summary>
		/// ASCIIモードで文字列をByte配列に変換します。
		/// </summary>
		public static byte[] ToASCII(this string value)
		{
			return System.Text.Encoding.GetEncoding(Resources.Encoding).GetBytes(value).ToArray();
		}

		public static byte[] ToASCII(this string value, int lenght)
		{
			// The output length is rounded up to an even count (5 becomes 6, 4 stays 4). Longer
			// text is cut off and shorter text is padded with zero bytes; a 2-byte text with
			// length 3 gives 4 bytes, the last two zero.
			int adjustCount = lenght + lenght % 2;
			byte[] notationByteArray = new byte[adjustCount];

			// 表示に使用するバイトを生成;
			byte[] textASCII = value.ToASCII();
			for (int i = 0; i < adjustCount; i++)
			{
				if (i < textASCII.Length)
				{
					notationByteArray[i] = textASCII[i];
				}
				else
				{
					notationByteArray[i] = 0x00;
				}
			}

			return notationByteArray;
		}

		/// <summary>
		/// UNICODEモードで文字列をByte配列に変換します。
		/// </summary>
		public static byte[] ToUnicode(this string value)
		{
			return System.Text.Encoding.Unicode.GetBytes(value);
		}

		/// <summary>
		/// ASCIIモードでバイト配列を文字列に変換し、余分な空白を切り取ります。
		/// </summary>
		public static string FromASCII(this byte[] bytes)
		{
			// Trim('\0') removes NUL characters only from both ends; spaces and embedded NULs are
			// kept.
			return System.Text.Encoding.GetEncoding(Resources.Encoding).GetString(bytes.ToArray()).Trim('\0');
		}

		/// <summary>
		/// UNICODEモードでバイト配列を文字列に変換し、余分な空白を切り取ります。
		/// </summary>
		public static string FromUnicode(this byte[] bytes)
		{
			return System.Text.Encoding.Unicode.GetString(bytes).Trim('\0');
		}

		/// <summary>
		/// Font を文字列に変換
		/// </summary>
		/// <param name="font">変換するFont</param>
		/// <returns>変換した文字列。変換できない場合は空文字列</returns>
		public static string FontToString(Font font)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
			try
			{
				// Any exception from the converter is caught, and an empty string is returned
				// instead.
				return converter.ConvertToString(font);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
	}
}
