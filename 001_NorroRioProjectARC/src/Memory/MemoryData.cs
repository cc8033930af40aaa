/*
 * A single recorded value with its status, alarm flags and four alarm-type strings, plus a fixed
 * binary layout for storing it. Serialize writes fields in the order double, status byte, alarm
 * byte, then four length-prefixed strings in MemoryFile.Encoding. Deserialize reads them back in
 * the same order, and GetSerializeSize predicts the byte count. DataNumber is not part of the
 * bytes; the caller passes it back in when deserializing.
 */
using System;
using System.Linq;
using System.Text;
using NorroRio.Extensions;
namespace NorroRio.ProjectARC.Memory
{
    public class MemoryData
    {
        public int DataNumber { get; private set; }
        public double Data { get; private set; }
        public DataStatus Status { get; private set; }
        public MemoryDataAlarm Alarm { get; private set; }
        public string Alarm1Type { get; private set; }
        public string Alarm2Type { get; private set; }
        public string Alarm3Type { get; private set; }
        public string Alarm4Type { get; private set; }
        public MemoryData(int dataNumber, double data, DataStatus status, MemoryDataAlarm alarm)
            : this(dataNumber, data, status, alarm, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }
        public MemoryData(int dataNumber, double data, DataStatus status, MemoryDataAlarm alarm, string alarm1Type, string alarm2Type, string alarm3Type, string alarm4Type)
        {
            DataNumber = dataNumber;
            Data = data;
            Status = status;
            Alarm = alarm;
            Alarm1Type = alarm1Type;
            Alarm2Type = alarm2Type;
            Alarm3Type = alarm3Type;
            Alarm4Type = alarm4Type;
        }
        /// <summary>
        /// Has to agree with Serialize byte for byte: 8 for the double, 1 each for status and
        /// alarm, and a 4-byte length prefix plus the encoded bytes for each string. With all four
        /// strings empty this gives 8 + 1 + 1 + 4 × 4 = 26 bytes.
        /// </summary>
        public int GetSerializeSize()
        {
            return (8 + 1 + 1 +
                (4 + MemoryFile.Encoding.GetByteCount(Alarm1Type)) +
                (4 + MemoryFile.Encoding.GetByteCount(Alarm2Type)) +
                (4 + MemoryFile.Encoding.GetByteCount(Alarm3Type)) +
                (4 + MemoryFile.Encoding.GetByteCount(Alarm4Type)));
        }
        /// <summary>
        /// BitConverter uses the machine's byte order, so the bytes are read back correctly only on
        /// a machine with the same endianness. Status and Alarm are narrowed to a single byte each.
        /// </summary>
        public byte[] Serialize()
        {
            var serializedData = Enumerable.Empty<byte>()
                .Concat(BitConverter.GetBytes(Data))
                .Concat((byte)Status)
                .Concat((byte)Alarm);
            var alarmTypeByte1 = MemoryFile.Encoding.GetBytes(Alarm1Type);
            serializedData = serializedData
                .Concat(BitConverter.GetBytes(alarmTypeByte1.Length))
                .Concat(alarmTypeByte1);
            var alarmTypeByte2 = MemoryFile.Encoding.GetBytes(Alarm2Type);
            serializedData = serializedData
                .Concat(BitConverter.GetBytes(alarmTypeByte2.Length))
                .Concat(alarmTypeByte2);
            var alarmTypeByte3 = MemoryFile.Encoding.GetBytes(Alarm3Type);
            serializedData = serializedData
                .Concat(BitConverter.GetBytes(alarmTypeByte3.Length))
                .Concat(alarmTypeByte3);
            var alarmTypeByte4 = MemoryFile.Encoding.GetBytes(Alarm4Type);
            serializedData = serializedData
                .Concat(BitConverter.GetBytes(alarmTypeByte4.Length))
                .Concat(alarmTypeByte4);
            return serializedData.ToArray();
        }
        /// <summary>
        /// Reads from seekPosition in the same order as Serialize. Each string is decoded from
        /// exactly the prefixed number of bytes. The method does not report how many bytes it
        /// consumed, so a caller stepping through a buffer has to advance by GetSerializeSize of
        /// the result. For example, an all-empty record starting at 100 occupies bytes 100 to 125.
        /// </summary>
        public static MemoryData Deserialize(int dataNumber, byte[] serializedData, int seekPosition)
        {
            var pos = seekPosition;
            var data = BitConverter.ToDouble(serializedData, pos);
            pos += 8;
            var status = (DataStatus)serializedData[pos];
            pos += 1;
            var alarm = (MemoryDataAlarm)serializedData[pos];
            pos += 1;
            var alarm1TypeSize = BitConverter.ToInt32(serializedData, pos);
            pos += 4;
            var alarm1Type = MemoryFile.Encoding.GetString(serializedData, pos, alarm1TypeSize);
            pos += alarm1TypeSize;
            var alarm2TypeSize = BitConverter.ToInt32(serializedData, pos);
            pos += 4;
            var alarm2Type = MemoryFile.Encoding.GetString(serializedData, pos, alarm2TypeSize);
            pos += alarm2TypeSize;
            var alarm3TypeSize = BitConverter.ToInt32(serializedData, pos);
            pos += 4;
            var alarm3Type = MemoryFile.Encoding.GetString(serializedData, pos, alarm3TypeSize);
            pos += alarm3TypeSize;
            var alarm4TypeSize = BitConverter.ToInt32(serializedData, pos);
            pos += 4;
            var alarm4Type = MemoryFile.Encoding.GetString(serializedData, pos, alarm4TypeSize);
            pos += alarm4TypeSize;
            return new MemoryData(dataNumber, data, status, alarm, alarm1Type, alarm2Type, alarm3Type, alarm4Type);
        }
    }
}
