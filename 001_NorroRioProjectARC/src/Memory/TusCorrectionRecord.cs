/*
 * Stores one record: a data number, a flag, a point count and two sets of ten double temperatures,
 * BaseTemp1 to BaseTemp10 and ErrTemp1 to ErrTemp10. It converts the record to and from a fixed
 * 163-byte block that TusConditionHeader embeds in its own layout. The parameterless constructor
 * sets the number and count to 0, the flag to false and every temperature to 99999. Serialize
 * writes the fields in declaration order, and Deserialize reads the same order from an offset for
 * version 2 or later. GetSerializeSize reports the block length so the caller can move to the next
 * record.
 */
using System;
using System.Linq;
using System.Text;

namespace NorroRio.ProjectARC.Memory
{
    /// <summary>
    /// 補正時における従来方式と新方式の判定に使用する判定プログラムのために結果を記録しておくためのクラスをまとめたクラス
    /// </summary>
    public class TusCorrectionRecord
    {
        /// <summary>
        /// データ番号を取得・設定する
        /// </summary>
        public int DataNumber { get; set; }
        /// <summary>
        /// 往復判定や膨らみ判定を行うかどうかを取得・設定する
        /// </summary>
        public bool IsCorrect { get; set; }
        /// <summary>
        /// 往復や膨らみの判定に使う配列の有効点数を取得・設定する
        /// </summary>
        public int CorrectPointsNum { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp1 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみに使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp2 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp3 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp4 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp5 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp6 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp7 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp8 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp9 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double BaseTemp10 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp1 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp2 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp3 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp4 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp5 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp6 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp7 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp8 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp9 { get; set; }
        /// <summary>
        /// 補正後での往復・膨らみ判定に使用する温度を取得・設定する
        /// </summary>
        public double ErrTemp10 { get; set; }
        #region メソッド
        /// <summary>
        /// 新しいインスタンスを初期化する
        /// </summary>
        public TusCorrectionRecord() :
            this(0, false, 0,
                99999, 99999, 99999, 99999, 99999, 99999, 99999, 99999, 99999, 99999,
                99999, 99999, 99999, 99999, 99999, 99999, 99999, 99999, 99999, 99999
                ){}
        /// <summary>
        /// 新しいインスタンスを指定された値で初期化する
        /// </summary>
        public TusCorrectionRecord(int dataNumber,
            bool isCorrect,
            int correctPointsNum,
            double baseTemp1,
            double baseTemp2,
            double baseTemp3,
            double baseTemp4,
            double baseTemp5,
            double baseTemp6,
            double baseTemp7,
            double baseTemp8,
            double baseTemp9,
            double baseTemp10,
            double errTemp1,
            double errTemp2,
            double errTemp3,
            double errTemp4,
            double errTemp5,
            double errTemp6,
            double errTemp7,
            double errTemp8,
            double errTemp9,
            double errTemp10
            )
        {
            // Values are stored as given with no range check, although Serialize accepts
            // DataNumber and CorrectPointsNum only from 0 to 255.
            DataNumber = dataNumber;
            IsCorrect = isCorrect;
            CorrectPointsNum = correctPointsNum;
            // The twenty temperatures are separate properties rather than arrays, so each is
            // written and read by name; adding one means changing Serialize, Deserialize, this
            // constructor and the 20 × 8 term in GetSerializeSize together.
            BaseTemp1 = baseTemp1;
            BaseTemp2 = baseTemp2;
            BaseTemp3 = baseTemp3;
            BaseTemp4 = baseTemp4;
            BaseTemp5 = baseTemp5;
            BaseTemp6 = baseTemp6;
            BaseTemp7 = baseTemp7;
            BaseTemp8 = baseTemp8;
            BaseTemp9 = baseTemp9;
            BaseTemp10 = baseTemp10;
            ErrTemp1 = errTemp1;
            ErrTemp2 = errTemp2;
            ErrTemp3 = errTemp3;
            ErrTemp4 = errTemp4;
            ErrTemp5 = errTemp5;
            ErrTemp6 = errTemp6;
            ErrTemp7 = errTemp7;
            ErrTemp8 = errTemp8;
            ErrTemp9 = errTemp9;
            ErrTemp10 = errTemp10;
        }

        /// <summary>
        /// The size does not depend on the values, since every field has a fixed width; this is
        /// what lets TusConditionHeader multiply one record's size by the record count.
        /// </summary>
        public int GetSerializeSize(int version)
        {
            if(version >= 2)
            {
                // One byte each for DataNumber, IsCorrect and CorrectPointsNum, plus twenty 8-byte
                // doubles: 3 + 160 = 163 bytes.
                return 1 + 1 + 1 + 20 * 8;
            }
            else
            {
                // Versions below 2 have no record layout, and Deserialize then returns the default
                // record.
                return 0;
            }
        }

        /// <summary>
        /// Writes the version 2 layout whatever version the data belongs to; when it succeeds the
        /// result is always 163 bytes.
        /// </summary>
        public byte[] Serialize()
        {
            // Convert.ToByte throws OverflowException for a DataNumber or CorrectPointsNum outside
            // 0 to 255, for example 256 or -1, so such a record cannot be written.
            return Enumerable.Empty<byte>()
                    .Concat(new byte[] { Convert.ToByte(DataNumber) })
                    .Concat(BitConverter.GetBytes(IsCorrect))
                    .Concat(new byte[] { Convert.ToByte(CorrectPointsNum) })
                    .Concat(BitConverter.GetBytes(BaseTemp1))
                    .Concat(BitConverter.GetBytes(BaseTemp2))
                    .Concat(BitConverter.GetBytes(BaseTemp3))
                    .Concat(BitConverter.GetBytes(BaseTemp4))
                    .Concat(BitConverter.GetBytes(BaseTemp5))
                    .Concat(BitConverter.GetBytes(BaseTemp6))
                    .Concat(BitConverter.GetBytes(BaseTemp7))
                    .Concat(BitConverter.GetBytes(BaseTemp8))
                    .Concat(BitConverter.GetBytes(BaseTemp9))
                    .Concat(BitConverter.GetBytes(BaseTemp10))
                    .Concat(BitConverter.GetBytes(ErrTemp1))
                    .Concat(BitConverter.GetBytes(ErrTemp2))
                    .Concat(BitConverter.GetBytes(ErrTemp3))
                    .Concat(BitConverter.GetBytes(ErrTemp4))
                    .Concat(BitConverter.GetBytes(ErrTemp5))
                    .Concat(BitConverter.GetBytes(ErrTemp6))
                    .Concat(BitConverter.GetBytes(ErrTemp7))
                    .Concat(BitConverter.GetBytes(ErrTemp8))
                    .Concat(BitConverter.GetBytes(ErrTemp9))
                    .Concat(BitConverter.GetBytes(ErrTemp10))
                    .ToArray();
        }

        /// <summary>
        /// Reads one record starting at seekPosition and does not report how far it read; the
        /// caller advances by GetSerializeSize(version), as TusConditionHeader.Deserialize does.
        /// </summary>
        public static TusCorrectionRecord Deserialize(byte[] serializedData, int seekPosition, int version)
        {
            // This default record, with every temperature 99999, is returned unchanged when
            // version is below 2.
            TusCorrectionRecord result = new TusCorrectionRecord();
            int index = seekPosition;
            if(version >= 2)
            {
                // DataNumber is a single unsigned byte, so values read back range from 0 to 255
                // and are widened to int by the constructor.
                byte dataNumber = serializedData[index];
                index++;
                // Any nonzero byte gives true.
                bool isCorrect = BitConverter.ToBoolean(serializedData, index);
                index++;
                int correctPointsNum = serializedData[index];
                index++;
                // Twenty doubles follow in fixed order, ten BaseTemp values and then ten ErrTemp
                // values, each in the machine's byte order as BitConverter wrote them; an array
                // too short for them makes these reads throw.
                double baseTemp1 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp2 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp3 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp4 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp5 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp6 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp7 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp8 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp9 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double baseTemp10 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp1 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp2 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp3 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp4 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp5 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp6 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp7 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp8 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp9 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                double errTemp10 = BitConverter.ToDouble(serializedData, index);
                index += 8;
                // Arguments are positional and all twenty temperatures are double, so a misordered
                // argument would compile and silently move a value to the wrong property.
                result = new TusCorrectionRecord(dataNumber, isCorrect, correctPointsNum, baseTemp1, baseTemp2, baseTemp3, baseTemp4, baseTemp5, baseTemp6, baseTemp7, baseTemp8, baseTemp9, baseTemp10, errTemp1, errTemp2, errTemp3, errTemp4, errTemp5, errTemp6, errTemp7, errTemp8, errTemp9, errTemp10);
            }
            return result;
        }
        #endregion
    }
}
