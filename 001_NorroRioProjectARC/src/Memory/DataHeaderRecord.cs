/*
 * Converts a data-item header (number, name, unit, format) to and from a flat byte record.
 * Serialize writes the fields in a fixed order, with name and unit text encoded by
 * MemoryFile.Encoding behind int32 length prefixes. Deserialize reads that same order back from
 * any offset in a larger buffer, and GetSerializeSize predicts the record length.
 */
using System;
using System.Linq;

namespace NorroRio.ProjectARC.Memory
{
	/// <summary>
	/// データ項目ヘッダレコード情報を表します。
	/// </summary>
	public class DataHeaderRecord
	{
		/// <summary>
		/// 数値 フォーマット文字列を保持する定義配列の番号を取得します。
		/// </summary>
		public int Number { get; private set; }

		/// <summary>
		/// 名前を取得します。
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// 数値 フォーマット文字列及び単位文字列を含んだ単位を取得します。
		/// </summary>
		public string Unit { get; private set; }

		/// <summary>
		/// データフォーマットを取得します。
		/// </summary>
		public DataFormat Format { get; private set; }

		/// <summary>
		/// <see cref="DataHeaderRecord"/> オブジェクトの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="number">
		/// <para>数値 フォーマット文字列を保持する定義配列の番号。</para>
		/// </param>
		/// <param name="name">名前。</param>
		/// <param name="unit">数値 フォーマット文字列及び単位文字列を含んだ単位。</param>
		/// <param name="format">データフォーマット。</param>
		public DataHeaderRecord(int number, string name, string unit, DataFormat format)
		{
			this.Number = number;
			this.Name = name;
			this.Unit = unit;
			this.Format = format;
		}

		/// <summary>
		/// Adds the number and name-length ints (8), name bytes, the unit-length int (4), unit
		/// bytes and the format int (4); a 3-byte name and 5-byte unit give 8+3+4+5+4 = 24.
		/// </summary>
		public int GetSerializeSize()
		{
			return 8 + MemoryFile.Encoding.GetByteCount(Name) + 4 + MemoryFile.Encoding.GetByteCount(Unit) + 4;
		}

		public byte[] Serialize()
		{
			var results = Enumerable.Empty<byte>();

			// BitConverter uses the machine's byte order, so Deserialize reads these ints back
			// correctly only on a machine with the same order.
			results = results.Concat(BitConverter.GetBytes(Number));

			var nameData = MemoryFile.Encoding.GetBytes(Name);
			// The prefix counts encoded bytes, not characters, so Deserialize can slice the text
			// exactly.
			results = results.Concat(BitConverter.GetBytes(nameData.Length));
			results = results.Concat(nameData);

			var unitData = MemoryFile.Encoding.GetBytes(Unit);
			results = results.Concat(BitConverter.GetBytes(unitData.Length));
			results = results.Concat(unitData);

			results = results.Concat(BitConverter.GetBytes((int)Format));
			return results.ToArray();
		}

		/// <summary>
		/// Reads fields in Serialize's order from seekPosition; a buffer too short for any field
		/// makes BitConverter or GetString throw.
		/// </summary>
		public static DataHeaderRecord Deserialize(byte[] serializedData, int seekPosition)
		{
			var seek = seekPosition;
			var number = BitConverter.ToInt32(serializedData, seek);
			seek += sizeof(int);

			var nameLength = BitConverter.ToInt32(serializedData, seek);
			seek += sizeof(int);

			var name = MemoryFile.Encoding.GetString(serializedData, seek, nameLength);
			seek += nameLength;

			var unitLength = BitConverter.ToInt32(serializedData, seek);
			seek += sizeof(int);

			var unit = MemoryFile.Encoding.GetString(serializedData, seek, unitLength);
			seek += unitLength;

			// The int is cast without a range check, so a value outside DataFormat's members still
			// yields a record.
			var format = (DataFormat)BitConverter.ToInt32(serializedData, seek);
			seek += sizeof(int);

			return new DataHeaderRecord(number, name, unit, format);
		}
	}
}
