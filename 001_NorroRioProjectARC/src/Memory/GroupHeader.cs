/*
 * Holds a numbered, named group header and converts it to and from a byte layout: a 4-byte number,
 * a 4-byte name length, then the name bytes in MemoryFile.Encoding. BitConverter uses the
 * machine's byte order for both writing and reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorroRio.ProjectARC.Memory
{
	public class GroupHeader
	{
		public int Number { get; private set; }
		public string Name { get; private set; }

		public GroupHeader(int number, string name)
		{
			this.Number = number;
			this.Name = name;
		}

		public int GetSerializeSize()
		{
			// Matches the Serialize layout: for a name of 3 bytes the size is 4 + 4 + 3 = 11.
			return sizeof(int) + sizeof(int) + MemoryFile.Encoding.GetByteCount(Name);
		}

		public byte[] Serialize()
		{

			IEnumerable<byte> serializedData = Enumerable.Empty<byte>();
			serializedData = serializedData.Concat(BitConverter.GetBytes(this.Number));

			var nameBytes = MemoryFile.Encoding.GetBytes(this.Name);
			serializedData = serializedData.Concat(BitConverter.GetBytes(nameBytes.Length));
			serializedData = serializedData.Concat(nameBytes);

			return serializedData.ToArray();
		}

		public static GroupHeader Deserialize(byte[] serializedData, int seekPosition)
		{

			int position = seekPosition;

			int number = BitConverter.ToInt32(serializedData, position);
			position += sizeof(int);

			// The stored length tells how many following bytes belong to the name, so a record is
			// read from seekPosition without needing any terminator.
			int nameBytesLength = BitConverter.ToInt32(serializedData, position);
			position += sizeof(int);

			var nameString = MemoryFile.Encoding.GetString(serializedData, position, nameBytesLength);
			position += nameBytesLength;

			return new GroupHeader(number, nameString);
		}
	}
}
