/*
 * Stores a set of measurement conditions and results and turns them into and out of a flat byte
 * layout. The set covers sensor and facility names, target temperature and tolerance, stability
 * rules, output choices, ten free-text fields and a list of TusCorrectionRecord entries. Serialize
 * writes every field in a fixed order: strings with a one-byte length prefix, decimals as 8-byte
 * doubles, enums and StabilityValidateCount as 4-byte integers, bools as one byte and times as
 * DateTime binary values. Deserialize reads the same order back from an offset for version 2 or
 * later and hands each correction record to TusCorrectionRecord.Deserialize. GetSerializeSize
 * gives the byte length, because Deserialize does not report how far it read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorroRio.ProjectARC.Memory
{
    /// <summary>
    /// No setter checks its value; the limits of the serialized form are met only when Serialize
    /// runs, which throws if a string needs more than 255 bytes or the record list has more than
    /// 255 entries.
    /// </summary>
    public class TusConditionHeader
    {
        /// <summary>計測に使用したセンサーの種別を取得・設定する</summary>
        public string SensorType { get; set; }
        /// <summary>施設名称を取得・設定する</summary>
        public string FacilityName { get; set; }
        /// <summary>部署名称を取得・設定する</summary>
        public string DepartmentName { get; set; }
        /// <summary>検査担当者名称を取得・設定する</summary>
        public string Practitioner { get; set; }
        /// <summary>検査に使用した加熱擬験球の直径[mm]を取得・設定する</summary>
        public decimal Diameter { get; set; }
        /// <summary>検査基準温度を取得・設定する</summary>
        public decimal TargetTemperature { get; set; }
        /// <summary>検査基準温度の許容値を取得・設定する</summary>
        public decimal Tolerance { get; set; }
        /// <summary>
        /// Written as a 4-byte integer and cast back without a range check, so an unknown value
        /// read from data survives until GetDisplayName throws on it.
        /// </summary>
        public StabilityType StabilityType { get; set; }
        /// <summary>最終安定後加熱時間表示種別を取得・設定する</summary>
        public AfterStabilizationTimerType AfterStabilizationTimerType { get; set; }
        /// <summary>記録時間を取得・設定する</summary>
        public decimal RecordingTime { get; set; }
        /// <summary>オーバーシュートの一次判定時間を取得・設定する</summary>
        public decimal JudgmentTime { get; set; }
        /// <summary>自動計測終了時に検査報告書の自動出力を行うかどうかを示す値を取得・設定する</summary>
        public bool IsAutoOutput { get; set; }
        /// <summary>自動計測終了時にエクセルファイルを自動出力を行うかどうかを示す値を取得・設定する</summary>
        public bool IsExcelOutput { get; set; }
        /// <summary>自動計測終了時にPDFファイルを自動出力を行うかどうかを示す値を取得・設定する</summary>
        public bool IsPdfOutput { get; set; }
        /// <summary>テンプレートパスを取得・設定する</summary>
        public string TemplatePath { get; set; }
        /// <summary>計測結果ファイルの出力先パスを取得・設定する</summary>
        public string OutputDirectoryPath { get; set; }
        /// <summary>オーバーシュートの自動計測記憶を行うかどうかを示す値を取得・設定する</summary>
        public bool IsAutoDataMemory { get; set; }
        /// <summary>オーバーシュートの自動計測記憶で使用する温度を取得・設定する</summary>
        public decimal MemoryTemperature { get; set; }
        /// <summary>連続してFACの安定化温度が許容値以内になる回数を取得・設定する</summary>
        public int StabilityValidateCount { get; set; }
        /// <summary>FACの安定性不感温度を取得・設定する</summary>
        public decimal StabilityDeadZone { get; set; }
        /// <summary>安定確認開始時刻</summary>
        public DateTime ValidateTime { get; set; }
        /// <summary>安定時刻</summary>
        public DateTime StabilityTime { get; set; }
        /// <summary>TUSの良否</summary>
        public bool TusResult { get; set; }
        /// <summary>
        /// UserArea1 to UserArea10 carry no meaning inside this class; each is written with a
        /// one-byte length prefix, so each must encode to at most 255 bytes under
        /// MemoryFile.Encoding.
        /// </summary>
        public string UserArea1 { get; set; }
        public string UserArea2 { get; set; }
        public string UserArea3 { get; set; }
        public string UserArea4 { get; set; }
        public string UserArea5 { get; set; }
        public string UserArea6 { get; set; }
        public string UserArea7 { get; set; }
        public string UserArea8 { get; set; }
        public string UserArea9 { get; set; }
        public string UserArea10 { get; set; }
        /// <summary>
        /// Must not be null, since Serialize and GetSerializeSize read Count directly; it may hold
        /// at most 255 entries because the count is stored in one byte. Entries are written in list
        /// order between the user areas and the two times.
        /// </summary>
        public List<TusCorrectionRecord> TusCorrectionRecords { get; set; }
        /// <summary>一点目の判定が行われた時刻を取得・設定する</summary>
        public DateTime? OnePointTime { get; set; }
        /// <summary>全点目の判定が行われた時刻を取得・設定する</summary>
        public DateTime? AllPointTime { get; set; }
        #region メソッド
        /// <summary>
        /// 新しいインスタンスを初期化する
        /// </summary>
        public TusConditionHeader() :
			this(string.Empty,
				 string.Empty, 
				 string.Empty,
				 string.Empty,
				 0,
				 100,
				 3,
				 StabilityType.Type_Auto,
				 AfterStabilizationTimerType.ElapsedTime,
				 30,
				 30,
				 false,
				 false,
				 false,
				 string.Empty,
				 string.Empty,
				 2,
				 0.1M,
				 true,
				 55,
				 DateTime.Today,
                 DateTime.Today,
				 false,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 string.Empty,
				 new List<TusCorrectionRecord>()){}
        /// <summary>
        /// 新しいインスタンスを指定された値で初期化する
        /// </summary>
        /// <param name="sensorType">計測に使用したセンサーの種別</param>
        /// <param name="facilityName">施設名称</param>
        /// <param name="departmentName">部署名称</param>
        /// <param name="practitioner">検査担当者名称</param>
        /// <param name="diameter">検査に使用した加熱擬験球の直径[mm]</param>
        /// <param name="targetTemperature">検査基準温度</param>
        /// <param name="tolerance">検査基準温度の許容値</param>
        /// <param name="userArea1">ユーザ領域１</param>
        /// <param name="userArea2">ユーザ領域２</param>
        /// <param name="userArea3">ユーザ領域３</param>
        /// <param name="userArea4">ユーザ領域４</param>
        /// <param name="userArea5">ユーザ領域５</param>
        /// <param name="userArea6">ユーザ領域６</param>
        /// <param name="userArea7">ユーザ領域７</param>
        /// <param name="userArea8">ユーザ領域８</param>
        /// <param name="userArea9">ユーザ領域９</param>
        /// <param name="userArea10">ユーザ領域１０</param>
        public TusConditionHeader(string sensorType,
                                  string facilityName,
                                  string departmentName,
                                  string practitioner,
                                  decimal diameter,
                                  decimal targetTemperature,
                                  decimal tolerance,
                                  StabilityType stabilityType,
                                  AfterStabilizationTimerType afterStabilizationTimerType,
                                  decimal recordingTime,
                                  decimal judgmentTime,
                                  bool isAutoOutput,
                                  bool isExcelOutput,
                                  bool isPdfOutput,
                                  string templatePath,
                                  string outputDirectoryPath,
                                  int stabilityValidateCount,
                                  decimal stabilityDeadZone,
                                  bool isAutoDataMemory,
                                  decimal memoryTemperature,
                                  DateTime validateTime,
                                  DateTime stabilityTime,
                                  bool tusResult,
                                  string userArea1,
                                  string userArea2,
                                  string userArea3,
                                  string userArea4,
                                  string userArea5,
                                  string userArea6,
                                  string userArea7,
                                  string userArea8,
                                  string userArea9,
                                  string userArea10,
                                  List<TusCorrectionRecord> tusCorrectionRecords)
		{
			// Stores each argument as given without null or range checks; the list is kept by
			// reference, so later changes to the caller's list show through TusCorrectionRecords.
			this.SensorType = sensorType;
			this.FacilityName = facilityName;
			this.DepartmentName = departmentName;
			this.Practitioner = practitioner;
			this.Diameter = diameter;
			this.TargetTemperature = targetTemperature;
			this.Tolerance = tolerance;
			this.StabilityType = stabilityType;
			this.AfterStabilizationTimerType = afterStabilizationTimerType;
			this.RecordingTime = recordingTime;
			this.JudgmentTime = judgmentTime;
			this.IsAutoOutput = isAutoOutput;
			this.IsExcelOutput = isExcelOutput;
			this.IsPdfOutput = isPdfOutput;
			this.TemplatePath = templatePath;
			this.OutputDirectoryPath = outputDirectoryPath;
			// Assigned in declaration order, but the parameter list puts stabilityValidateCount
			// and stabilityDeadZone before isAutoDataMemory and memoryTemperature; positional
			// callers such as Deserialize and the parameterless constructor follow the parameter
			// list.
			this.IsAutoDataMemory = isAutoDataMemory;
			this.MemoryTemperature = memoryTemperature;
			this.StabilityValidateCount = stabilityValidateCount;
			this.StabilityDeadZone = stabilityDeadZone;
			this.ValidateTime = validateTime;
			this.StabilityTime = stabilityTime;
			this.TusResult = tusResult;
			this.UserArea1 = userArea1;
			this.UserArea2 = userArea2;
			this.UserArea3 = userArea3;
			this.UserArea4 = userArea4;
			this.UserArea5 = userArea5;
			this.UserArea6 = userArea6;
			this.UserArea7 = userArea7;
			this.UserArea8 = userArea8;
			this.UserArea9 = userArea9;
			this.UserArea10 = userArea10;
			this.TusCorrectionRecords = tusCorrectionRecords;
			// These two times start null on every construction and are not part of the serialized
			// form, so they never survive a Serialize and Deserialize round trip.
			this.OnePointTime = null;
			this.AllPointTime = null;
		}

        /// <summary>
        /// Returns the byte length Serialize produces from the current field values, for version 2
        /// or later. Deserialize does not return how many bytes it consumed, so this is how the
        /// position just after a restored header is found.
        /// </summary>
        public int GetSerializeSize(int version)
        {
            // Versions below 2 have no layout here and give 0, matching Deserialize, which reads
            // nothing for them.
            if(version >= 2)
            {
				// The fixed parts add up to 106 bytes: 16 length prefixes for the six named
				// strings and ten user areas, seven 8-byte doubles, two 8-byte times, three 4-byte
				// integers, five bools and one record-count byte. The terms are not listed in
				// write order, but the total matches Serialize. Records are counted as the first
				// record's size times the count, which holds because every record has the same
				// fixed size. Example: string bytes totalling 20 and two records give 106 + 20 + 2
				// × 163 = 452.
				return 1 + MemoryFile.Encoding.GetByteCount(SensorType) + 
					   1 + MemoryFile.Encoding.GetByteCount(FacilityName) + 
					   1 + MemoryFile.Encoding.GetByteCount(DepartmentName) + 
					   1 + MemoryFile.Encoding.GetByteCount(Practitioner) + 
					   8 + 8 + 8 + 4 + 4 + 8 + 8 + 1 + 1 + 1 +
					   1 + MemoryFile.Encoding.GetByteCount(TemplatePath) +
					   1 + MemoryFile.Encoding.GetByteCount(OutputDirectoryPath) +
					   1 + 8 + 4 + 8 + 8 + 8 + 
					   1 + 1 + MemoryFile.Encoding.GetByteCount(UserArea1) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea2) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea3) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea4) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea5) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea6) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea7) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea8) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea9) +
					   1 + MemoryFile.Encoding.GetByteCount(UserArea10) +
					   1 + (TusCorrectionRecords.Count > 0 ? TusCorrectionRecords[0].GetSerializeSize(version) * TusCorrectionRecords.Count : 0);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 値渡しのシリアライズを行う
        /// </summary>
        /// <returns>値渡しのためのシリアライズを行った結果を格納したbyte配列</returns>
        public byte[] Serialize()
        {
            // Takes no version and always writes the version 2 layout, so its length equals
            // GetSerializeSize only for version 2 or later.
            IEnumerable<byte> result = Enumerable.Empty<byte>();
            // Each string goes out as one byte holding its encoded byte count, then the bytes
            // themselves. Convert.ToByte throws OverflowException above 255, so a string that
            // encodes to 300 bytes makes the whole call fail, while one of 255 bytes fits.
            var buf = MemoryFile.Encoding.GetBytes(SensorType);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(FacilityName);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(DepartmentName);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(Practitioner);
			result = result.Concat(new byte[] { Convert.ToByte(buf.Length) }).Concat(buf);
			// Decimals go out as 8-byte doubles in the machine's byte order, so digits a double
			// cannot hold are lost when Deserialize converts back to decimal.
			result = result.Concat(BitConverter.GetBytes(Convert.ToDouble(Diameter)));
			result = result.Concat(BitConverter.GetBytes(Convert.ToDouble(TargetTemperature)));
			result = result.Concat(BitConverter.GetBytes(Convert.ToDouble(Tolerance)));
			// Enums are written as their 4-byte integer values, so renumbering enum members
			// changes what existing data reads back as.
			result = result.Concat(BitConverter.GetBytes((int)StabilityType));
			result = result.Concat(BitConverter.GetBytes((int)AfterStabilizationTimerType));
			result = result.Concat(BitConverter.GetBytes(Convert.ToDouble(RecordingTime)));
			result = result.Concat(BitConverter.GetBytes(Convert.ToDouble(JudgmentTime)));
			// BitConverter.GetBytes of a bool gives a single byte, 1 for true and 0 for false.
			result = result.Concat(BitConverter.GetBytes(IsAutoOutput));
            result = result.Concat(BitConverter.GetBytes(IsExcelOutput));
			result = result.Concat(BitConverter.GetBytes(IsPdfOutput));
			buf = MemoryFile.Encoding.GetBytes(TemplatePath);
			result = result.Concat(new byte[] { Convert.ToByte(buf.Length) }).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(OutputDirectoryPath);
			result = result.Concat(new byte[] { Convert.ToByte(buf.Length) }).Concat(buf);
            result = result.Concat(BitConverter.GetBytes(IsAutoDataMemory));
            result = result.Concat(BitConverter.GetBytes(Convert.ToDouble(MemoryTemperature)));
			// The validation count is a full 4-byte integer, unlike the one-byte counts used for
			// string lengths and the record list.
			result = result.Concat(BitConverter.GetBytes(StabilityValidateCount));
			result = result.Concat(BitConverter.GetBytes(Convert.ToDouble(StabilityDeadZone)));
			buf = MemoryFile.Encoding.GetBytes(UserArea1);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea2);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea3);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea4);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea5);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea6);
			result = result.Concat(new byte[]{Convert.ToByte(buf.Length)}).Concat(buf);
            buf = MemoryFile.Encoding.GetBytes(UserArea7);
            result = result.Concat(new byte[]{ Convert.ToByte(buf.Length) }).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea8);
            result = result.Concat(new byte[]{ Convert.ToByte(buf.Length) }).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea9);
            result = result.Concat(new byte[]{ Convert.ToByte(buf.Length) }).Concat(buf);
			buf = MemoryFile.Encoding.GetBytes(UserArea10);
            result = result.Concat(new byte[]{ Convert.ToByte(buf.Length) }).Concat(buf);
            // The record count takes one byte, so more than 255 records throws OverflowException
            // and no array is returned.
            result = result.Concat(new byte[]{ Convert.ToByte(TusCorrectionRecords.Count) });
            foreach(var TCR in TusCorrectionRecords)
            {
                // Each record adds its own fixed 163-byte block with no separator, so Deserialize
                // finds record boundaries only through TusCorrectionRecord.GetSerializeSize.
                result = result.Concat(TCR.Serialize());
            }
			// The two times come after the records even though GetSerializeSize lists them
			// earlier; only the order here and in Deserialize must agree. ToBinary keeps the
			// DateTimeKind, so FromBinary restores it.
			result = result.Concat(BitConverter.GetBytes(ValidateTime.ToBinary()));
			result = result.Concat(BitConverter.GetBytes(StabilityTime.ToBinary()));
			// TusResult is the last byte of the header.
			result = result.Concat(BitConverter.GetBytes(TusResult));
            // The Concat calls only chain the pieces; ToArray walks the chain once to build the
            // final array.
            return result.ToArray();
        }

        /// <summary>
        /// 値渡しのデシリアライズを行う
        /// </summary>
        /// <param name="serializedData">Serialize()メソッドを使用して作成したbyte配列</param>
        /// <param name="seekPosition">読み込みを開始する位置</param>
        /// <param name="version">復元する測定条件ファイルのバージョン</param>
        /// <returns>値渡しのためのデシリアライズを行った結果を格納したTusConditionHeaderクラスのインスタンス</returns>
        public static TusConditionHeader Deserialize(byte[] serializedData, int seekPosition, int version)
        {
            // For versions below 2 this default instance is returned unread: empty strings,
            // diameter 0, target temperature 100, tolerance 3, automatic stability, elapsed-time
            // timer, recording and judgment times 30, outputs off, stability count 2, dead zone
            // 0.1, memory flag on with temperature 55, both times today and an empty record list.
            TusConditionHeader result = new TusConditionHeader();
            // index starts at seekPosition so the header can sit after other data in the same
            // array; each read advances it by exactly the bytes it consumed.
            int index = seekPosition;

            if (version >= 2)
            {
                // Each string is a length byte followed by that many bytes decoded with
                // MemoryFile.Encoding, mirroring Serialize; a wrong length shifts every later
                // field.
                int sensorTypeLength = serializedData[index];
                index++;
                string sensorType = MemoryFile.Encoding.GetString(serializedData, index, sensorTypeLength);
                index += sensorTypeLength;
                int facilityNameLength = serializedData[index];
                index++;
                string facilityName = MemoryFile.Encoding.GetString(serializedData, index, facilityNameLength);
                index += facilityNameLength;
                int departmentNameLength = serializedData[index];
                index++;
                string departmentName = MemoryFile.Encoding.GetString(serializedData, index, departmentNameLength);
                index += departmentNameLength;
                int practitionerLength = serializedData[index];
                index++;
                string practitioner = MemoryFile.Encoding.GetString(serializedData, index, practitionerLength);
                index += practitionerLength;
                // Doubles and integers are read in the machine's byte order, as BitConverter wrote
                // them in Serialize.
                Double diameter = BitConverter.ToDouble(serializedData, index);
                index += 8;
                Double targetTemperature = BitConverter.ToDouble(serializedData, index);
                index += 8;
                Double tolerance = BitConverter.ToDouble(serializedData, index);
                index += 8;
                // The integer is cast without checking that it names a member.
                StabilityType stabilityType = (StabilityType)BitConverter.ToInt32(serializedData, index);
                index += 4;
                AfterStabilizationTimerType afterStabilizationTimerType = (AfterStabilizationTimerType)BitConverter.ToInt32(serializedData, index);
                index += 4;
                Double recordingTime = BitConverter.ToDouble(serializedData, index);
                index += 8;
                Double judgmentTime = BitConverter.ToDouble(serializedData, index);
                index += 8;
                // Any nonzero byte reads as true.
                bool isAutoOutput = BitConverter.ToBoolean(serializedData, index);
                index++;
                bool isExcelOutput = BitConverter.ToBoolean(serializedData, index);
                index++;
                bool isPdfOutput = BitConverter.ToBoolean(serializedData, index);
                index++;
                int templatePathLength = serializedData[index];
                index++;
                string templatePath = MemoryFile.Encoding.GetString(serializedData, index, templatePathLength);
                index += templatePathLength;
                int outputDirPathLength = serializedData[index];
                index++;
                string outputDirPath = MemoryFile.Encoding.GetString(serializedData, index, outputDirPathLength);
                index += outputDirPathLength;
                bool isDataMemory = BitConverter.ToBoolean(serializedData, index);
                index++;
                Double memoryTemperature = BitConverter.ToDouble(serializedData, index);
                index += 8;
                int validateCount = BitConverter.ToInt32(serializedData, index);
                index += 4;
                Double deadZone = BitConverter.ToDouble(serializedData, index);
                index += 8;
                int userArea1Length = serializedData[index];
                index++;
                string userArea1 = MemoryFile.Encoding.GetString(serializedData, index, userArea1Length);
                index += userArea1Length;
                int userArea2Length = serializedData[index];
                index++;
                string userArea2 = MemoryFile.Encoding.GetString(serializedData, index, userArea2Length);
                index += userArea2Length;
                int userArea3Length = serializedData[index];
                index++;
                string userArea3 = MemoryFile.Encoding.GetString(serializedData, index, userArea3Length);
                index += userArea3Length;
                int userArea4Length = serializedData[index];
                index++;
                string userArea4 = MemoryFile.Encoding.GetString(serializedData, index, userArea4Length);
                index += userArea4Length;
                int userArea5Length = serializedData[index];
                index++;
                string userArea5 = MemoryFile.Encoding.GetString(serializedData, index, userArea5Length);
                index += userArea5Length;
                int userArea6Length = serializedData[index];
                index++;
                string userArea6 = MemoryFile.Encoding.GetString(serializedData, index, userArea6Length);
                index += userArea6Length;
                int userArea7Length = serializedData[index];
                index++;
                string userArea7 = MemoryFile.Encoding.GetString(serializedData, index, userArea7Length);
                index += userArea7Length;
                int userArea8Length = serializedData[index];
                index++;
                string userArea8 = MemoryFile.Encoding.GetString(serializedData, index, userArea8Length);
                index += userArea8Length;
                int userArea9Length = serializedData[index];
                index++;
                string userArea9 = MemoryFile.Encoding.GetString(serializedData, index, userArea9Length);
                index += userArea9Length;
                int userArea10Length = serializedData[index];
                index++;
                string userArea10 = MemoryFile.Encoding.GetString(serializedData, index, userArea10Length);
                index += userArea10Length;
                // The record count is a single byte, from 0 to 255.
                int tcrLen = serializedData[index];
                index++;
                List<TusCorrectionRecord> tcr = new List<TusCorrectionRecord>();
                // Records lie back to back. Each is restored by TusCorrectionRecord.Deserialize,
                // and index moves by that record's fixed size, 163 bytes for version 2 or later,
                // because the record's Deserialize returns no length.
                for(int i = 0; i < tcrLen; i++)
                {
                    TusCorrectionRecord tm = TusCorrectionRecord.Deserialize(serializedData, index, version);
                    tcr.Add(tm);
                    index += tm.GetSerializeSize(version);
                }
				// After the records come the two times and the result flag, in the order Serialize
				// wrote them.
				DateTime validateTime = DateTime.FromBinary(BitConverter.ToInt64(serializedData, index));
				index += 8;
				DateTime stabilityTime = DateTime.FromBinary(BitConverter.ToInt64(serializedData, index));
				index += 8;
				bool tusResult = BitConverter.ToBoolean(serializedData, index);
				index++;
				// Arguments follow the constructor's parameter order, which puts validateCount and
				// deadZone before isDataMemory and memoryTemperature. deadZone and
				// memoryTemperature are both decimal, so swapping them would compile and silently
				// exchange the values. Doubles are converted back to decimal here.
				result = new TusConditionHeader(
					  sensorType,
				      facilityName,
                      departmentName,
                      practitioner,
					  Convert.ToDecimal(diameter),
					  Convert.ToDecimal(targetTemperature),
					  Convert.ToDecimal(tolerance),
					  stabilityType,
					  afterStabilizationTimerType,
					  Convert.ToDecimal(recordingTime),
					  Convert.ToDecimal(judgmentTime),
					  isAutoOutput,
					  isExcelOutput,
					  isPdfOutput,
					  templatePath,
					  outputDirPath,
					  validateCount,
					  Convert.ToDecimal(deadZone),
					  isDataMemory,
					  Convert.ToDecimal(memoryTemperature),
					  validateTime,
					  stabilityTime,
					  tusResult,
					  userArea1,
					  userArea2,
					  userArea3,
					  userArea4,
					  userArea5,
					  userArea6,
					  userArea7,
					  userArea8,
					  userArea9,
					  userArea10,
					  tcr);
            }

            // The header's own length is not returned; GetSerializeSize(version) on the result
            // gives the offset just past it.
            return result;
        }
        #endregion
    }
}
