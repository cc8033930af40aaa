/*
 * Serialises a list of header records as an Int32 count, in BitConverter's machine byte order,
 * followed by each record's bytes. Deserialize reads the same layout back starting from a given
 * offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace NorroRio.ProjectARC.Memory
{
    public class DataHeader
    {
        public DataHeaderRecord[] Records { get; private set; }

        public DataHeader(IEnumerable<DataHeaderRecord> records)
        {
            Records = records.ToArray();
        }

        public Int32 GetSerializeSize()
        {
            // Four count bytes plus the records: three records of 10 bytes each give 34, and an
            // empty header is 4 bytes.
            return sizeof(Int32) + Records.Sum(r => r.GetSerializeSize());
        }

        public Byte[] Serialize()
        {
            return Enumerable.Empty<Byte>()
                .Concat(BitConverter.GetBytes(Records.Length))
                .Concat(Records.SelectMany(r => r.Serialize())).ToArray();
        }

        public static DataHeader Deserialize(Byte[] serializedData, Int32 seekPosition)
        {
            var position = seekPosition;
            var size = BitConverter.ToInt32(serializedData, position);
            position += sizeof(Int32);
            var records = new DataHeaderRecord[size];
            for (int i = 0; i < size; i++)
            {
                records[i] = DataHeaderRecord.Deserialize(serializedData, position);
                // Advancing by the record's own GetSerializeSize relies on it matching the number
                // of bytes DataHeaderRecord.Deserialize consumed.
                position += records[i].GetSerializeSize();
            }
            return new DataHeader(records);
        }
    }
}
