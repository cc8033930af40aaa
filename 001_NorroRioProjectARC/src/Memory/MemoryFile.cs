/*
 * Reads and writes a binary recording file made of a header followed by records laid end to end.
 * The header holds a 4-byte file version at offset 0, an 8-byte interval in ticks at 4, the 4-byte
 * length of the serialized MemoryHeader at 12, and that MemoryHeader from 16. Reading parses the
 * header first, then walks the records starting right after it, using each record's own serialized
 * size to reach the next. Writing appends each record at the end of the stream, so the header
 * bytes from SerielizeHeader must already be in the stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace NorroRio.ProjectARC.Memory
{
    public class MemoryFile
    {
        private readonly object _syncObject = new object();

        public int FileVersion
        {
            // The value written as the version is 0.
            get { return MemoryFile.SeekPositionFileVersion; }
        }
        public TimeSpan Interval
        {
            get;
            private set;
        }
        public MemoryHeader Header
        {
            get;
            private set;
        }
        public List<MemoryRecord> Records
        {
            get { return this._records; }
        }
        /// <summary>
        /// Filled only by LoadRecoeds; WriteRecord does not touch it.
        /// </summary>
        private List<MemoryRecord> _records = new List<MemoryRecord>();

        public static Encoding Encoding
        {
            get { return System.Text.Encoding.UTF8; }
        }

        /// <summary>
        /// 新しく生成した<see cref="MemoryFile"/>のインスタンスを初期化します。
        /// </summary>
        /// <param name="interval"></param>
        public MemoryFile(TimeSpan interval, GroupHeader groupHeader, DataHeader dataHeader)
            : this(interval, new MemoryHeader(groupHeader, dataHeader))
        { }

        public MemoryFile(TimeSpan interval, MemoryHeader header)
        {
            this.Interval = interval;
            this.Header = header;
        }

        /// <summary>
        /// 記録一覧にレコードを追加します。
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="record"></param>
        public void WriteRecord(Stream stream, MemoryRecord record)
        {
            // Only the stream changes; the record is not added to Records.
            var buffer = record.Serialize();

            // Seeking to the end on each call appends the record whatever the current stream
            // position is.
            stream.Seek(0, SeekOrigin.End);
            stream.Write(buffer, 0, buffer.Length);
        }


        /// <summary>
        /// These offsets must match the order and sizes of the fields that SerielizeHeader writes:
        /// 4 bytes, then 8, then 4.
        /// </summary>
        private const int SeekPositionFileVersion = 0;
        private const int SeekPositionInterval = 4;
        private const int SeekPositionDataHeaderSize = 12;
        private const int SeekPositionDataHeader = 16;

        public static int ReadDataHeaderSize(Stream stream)
        {
            int SizeOfDataHeaderSize = 4;
            byte[] buffer = new byte[SizeOfDataHeaderSize];

            stream.Seek(SeekPositionDataHeaderSize, SeekOrigin.Begin);
            stream.Read(buffer, 0, buffer.Length);
            return BitConverter.ToInt32(buffer, 0);
        }
        public static int GetHeaderSize(int dataHeaderSize)
        {
            // The MemoryHeader length read from offset 12, plus the 16 fixed bytes; a 40-byte
            // MemoryHeader gives 56.
            return SeekPositionDataHeader + dataHeaderSize;
        }
        public int GetSeekPositioinRecord()
        {
            return GetSeekPositioinRecord(this.Header);
        }
        public static int GetSeekPositioinRecord(MemoryHeader header)
        {
            // Uses the header's computed size rather than the stored length, so GetSerializeSize
            // must equal the length of Serialize's output for the records to be found.
            return SeekPositionDataHeader + header.GetSerializeSize();
        }
        public byte[] SerielizeHeader()
        {
            IEnumerable<byte> tmpBuffer = Enumerable.Empty<byte>();

            //ファイルバージョン
            tmpBuffer = tmpBuffer.Concat(BitConverter.GetBytes(this.FileVersion));
            //データ収集間隔
            tmpBuffer = tmpBuffer.Concat(BitConverter.GetBytes(this.Interval.Ticks));
            //ヘッダー+データフォーマット
            var dataHeaderBuffer = this.Header.Serialize();
            // The length is written before the bytes, so a reader can size its buffer from offset
            // 12 alone.
            tmpBuffer = tmpBuffer.Concat(BitConverter.GetBytes(dataHeaderBuffer.Length));
            tmpBuffer = tmpBuffer.Concat(dataHeaderBuffer);



            return tmpBuffer.ToArray();
        }
        public static MemoryFile DeserializeHeader(Stream stream)
        {
            //ヘッダーの内容をデシリアライズする

            //読み込むサイズを取得
            int dataHeaderSize = ReadDataHeaderSize(stream);
            // Reads the whole header, fixed part included, from the start of the file.
            int headerSize = GetHeaderSize(dataHeaderSize);

            //ヘッダーを読み込み
            byte[] buffer = new byte[headerSize];
            stream.Seek(SeekPositionFileVersion, SeekOrigin.Begin);
            stream.Read(buffer, 0, buffer.Length);

            return DeserializeHeader(buffer);
        }
        public static MemoryFile DeserializeHeader(byte[] serializedData)
        {
            //メモ測定間隔
            int fileVer = BitConverter.ToInt32(serializedData, SeekPositionFileVersion);
            // Ticks are 100-nanosecond units, so a one-second interval is stored as 10,000,000.
            TimeSpan interval = TimeSpan.FromTicks(BitConverter.ToInt64(serializedData, SeekPositionInterval));

            //データフォーマット
            MemoryHeader header = MemoryHeader.Deserialize(serializedData, SeekPositionDataHeader);

            return new MemoryFile(interval, header);
        }

        public decimal GetRecordSize(Stream stream)
        {
            byte[] serializedData = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(serializedData, 0, serializedData.Length);

            return GetRecordSize(serializedData);
        }

        public decimal GetRecordSize(byte[] serializedData)
        {
            decimal result = 0;

            int posRecord = this.GetSeekPositioinRecord();

            // Counts records by parsing each one, because records can be located only through
            // their own sizes. A file that holds only a header gives 0.
            while (posRecord < serializedData.Length)
            {
                MemoryRecord record = MemoryRecord.Deserialize(this.Header.Data, serializedData, posRecord);
                posRecord += record.GetSerializeSize();

                result++;
            }

            return result;
        }

        public void LoadRecoeds(Stream stream)
        {
            byte[] serializedData = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(serializedData, 0, serializedData.Length);

            this.LoadRecoeds(serializedData);
        }

        public void LoadRecoeds(byte[] serializedData)
        {
            int posRecord = this.GetSeekPositioinRecord();

            // Appends to Records without clearing it, so loading twice holds every record twice.
            while (posRecord < serializedData.Length)
            {
                MemoryRecord record = MemoryRecord.Deserialize(this.Header.Data, serializedData, posRecord);
                this.Records.Add(record);
                posRecord += record.GetSerializeSize();
            }
        }
        public static decimal GetRecordCount(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);

            if (fileInfo.Exists)
            {
                using (FileStream stream = fileInfo.OpenRead())
                {
                    return GetRecordCount(stream);
                }
            }
            else
            {
                // A missing file throws FileNotFoundException before any reading.
                throw new FileNotFoundException(Properties.Resources.Memory_MemoryFile_FileNotFound, filePath);
            }
        }

        public static MemoryFile Read(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);

            if (fi.Exists)
            {
                using (FileStream fs = fi.OpenRead())
                {
                    return Read(fs);
                }
            }
            else
            {
                throw new FileNotFoundException(Properties.Resources.Memory_MemoryFile_FileNotFound, filePath);
            }
        }

        public static MemoryFile Read(Stream stream)
        {
            // The header comes first because the record offset depends on the parsed MemoryHeader.
            MemoryFile mf = MemoryFile.DeserializeHeader(stream);

            mf.LoadRecoeds(stream);

            return mf;
        }

        public static decimal GetRecordCount(Stream stream)
        {
            MemoryFile f = MemoryFile.DeserializeHeader(stream);
            // GetRecordSize reads the whole stream again after the header has been read.
            return f.GetRecordSize(stream);
        }
    }
}
