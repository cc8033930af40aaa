/*
 * Writes and reads trend data as length-prefixed bytes. A header records one data column's number,
 * device model and parameter name, and a record is an 8-byte timestamp followed by one entry per
 * column. Record deserialization needs the headers in the same order the entries were written,
 * because each header's DataNumber goes to the entry reader and entries are read back to back.
 */
using System;
using System.Linq;
 
namespace NorroRio.ProjectARC.Recorder
{
    public class TrendStorageRecordHeader
    {
        public TrendStorageRecordHeader(int dataNumber, string deviceModel, string parameterName)
        {
            DataNumber = dataNumber;
            DeviceModel = deviceModel;
            ParameterName = parameterName;
        }
 
        public int DataNumber { get; private set; }
        public string DeviceModel { get; private set; }
        public string ParameterName { get; private set; }
 
        public int GetSerializeSize()
        {
            // The sizes match Serialize: 4 bytes for DataNumber, then a 4-byte length plus the
            // encoded bytes for each string. For example, a 3-byte model and a 5-byte name give
            // 4+4+3+4+5 = 20.
            return 4 + 4 + TrendStorageData.Encoding.GetByteCount(DeviceModel) + 4 + TrendStorageData.Encoding.GetByteCount(ParameterName);
        }
 
        public Byte[] Serialize()
        {
            var buff = Enumerable.Empty<Byte>();
 
            buff = buff.Concat(BitConverter.GetBytes(DataNumber));
 
            var deviceModelBuff = TrendStorageData.Encoding.GetBytes(DeviceModel);
            // The length prefix is the encoded byte count, not the character count, so Deserialize
            // can slice exactly those bytes back out.
            buff = buff.Concat(BitConverter.GetBytes(deviceModelBuff.Length));
            buff = buff.Concat(deviceModelBuff);
 
            var parameterNameBuff = TrendStorageData.Encoding.GetBytes(ParameterName);
            buff = buff.Concat(BitConverter.GetBytes(parameterNameBuff.Length));
            buff = buff.Concat(parameterNameBuff);
 
            return buff.ToArray();
        }
 
        public static TrendStorageRecordHeader Deserialize(Byte[] serializedData, int seekPosition)
        {
            var offset = seekPosition;
 
            int dataNumber = BitConverter.ToInt32(serializedData, seekPosition); offset += 4;
 
            // Each string is read as a 4-byte length followed by that many bytes, so offset must
            // advance past both before the next field is read.
            int deviceModelLength = BitConverter.ToInt32(serializedData, offset); offset += 4;
            string deviceModel = TrendStorageData.Encoding.GetString(serializedData, offset, deviceModelLength); offset += deviceModelLength;
 
            int parameterNameLength = BitConverter.ToInt32(serializedData, offset); offset += 4;
            string parameterName = TrendStorageData.Encoding.GetString(serializedData, offset, parameterNameLength); offset += parameterNameLength;
 
            return new TrendStorageRecordHeader(dataNumber, deviceModel, parameterName);
        }
    }
 
    public class TrendStorageRecord
    {
        public TrendStorageRecord(DateTime time, TrendStorageEntry[] datas)
        {
            Time = time;
            Datas = datas;
        }
 
        public DateTime Time { get; private set; }
        public TrendStorageEntry[] Datas { get; private set; }
 
        public int GetSerializeSize()
        {
            return 8 + Datas.Sum(r => r.GetSerializeSize());
        }
 
        public Byte[] Serialize()
        {
            var buff = Enumerable.Empty<Byte>();
 
            // ToBinary packs the ticks and the DateTime Kind into one 8-byte value, which
            // FromBinary restores in Deserialize.
            buff = buff.Concat(BitConverter.GetBytes(Time.ToBinary()));
            buff = buff.Concat(Datas.SelectMany(r => r.Serialize()));
 
            return buff.ToArray();
        }
 
        public static TrendStorageRecord Deserialize(TrendStorageRecordHeader[] headers, Byte[] serializedData, int seekPosition)
        {
            var offset = seekPosition;
 
            DateTime recordTime = DateTime.FromBinary(BitConverter.ToInt64(serializedData, seekPosition)); offset += 8;
 
            // One entry is read per header, so the length of the header array alone decides how
            // many entries follow the timestamp.
            var datas = new TrendStorageEntry[headers.Length];
            for (int i = 0; i < datas.Length; i++)
            {
                var headerKey = headers[i].DataNumber;
                datas[i] = TrendStorageEntry.Deserialize(headerKey, serializedData, offset);
                // Advancing by the entry's reported size assumes it equals the bytes that entry
                // consumed; any mismatch shifts every later entry.
                offset += datas[i].GetSerializeSize();
            }
 
            return new TrendStorageRecord(recordTime, datas);
        }
    }
}
