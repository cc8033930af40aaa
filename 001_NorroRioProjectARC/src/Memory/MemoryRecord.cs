/*
 * Represents one timestamped record of data values and converts it to bytes and back. The layout
 * is the time as the 8-byte DateTime.ToBinary value, followed by each MemoryData's bytes in array
 * order. Deserialize needs the DataHeader: its Records array sets how many values to read and
 * gives each one's Number to MemoryData.Deserialize. The offset moves forward by each value's own
 * size.
 */
using System;
using System.Linq;

namespace NorroRio.ProjectARC.Memory
{
    /// <summary>
    /// 制御メモリエリア上の1レコードを表します。
    /// </summary>
    public class MemoryRecord
    {
        /// <summary>
        /// タイムスタンプを取得します。
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// データ定義レコード情報とデータレコードのコレクションを取得します。
        /// </summary>
        public MemoryData[] Datas { get; private set; }

        /// <summary>
        /// <see cref="MemoryRecord"/>クラスのインスタンスを作成します。
        /// </summary>
        /// <param name="time">タイムスタンプ</param>
        /// <param name="datas"><see cref="MemoryData"/>のコレクション</param>
        public MemoryRecord(DateTime time, MemoryData[] datas)
        {
            this.Time = time;
            this.Datas = datas;
        }

        /// <summary>
        /// <see cref="MemoryRecord"/>クラスのインスタンスをシリアライズしたときのバイト数を返します。
        /// </summary>
        /// <returns><see cref="MemoryRecord"/>クラスのインスタンスをシリアライズしたときのバイト数</returns>
        public int GetSerializeSize()
        {
            // Example: values of 4, 4 and 8 bytes give 8 + 16 = 24 bytes.
            return sizeof(long) + this.Datas.Sum(r => r.GetSerializeSize());
        }

        /// <summary>
        /// <see cref="MemoryRecord"/>クラスのインスタンスを表すバイト配列を作成します。
        /// </summary>
        /// <returns>生成されたバイト配列</returns>
        public byte[] Serialize()
        {
            // ToBinary keeps the DateTimeKind, which FromBinary in Deserialize restores.
            return Enumerable.Empty<byte>()
                .Concat(BitConverter.GetBytes(Time.ToBinary()))
                .Concat(Datas.SelectMany(r => r.Serialize())).ToArray();
        }

        /// <summary>
        /// シリアライズされたバイト配列から、<see cref="MemoryRecord"/>クラスのインスタンスを作成します。
        /// </summary>
        /// <param name="dataHeader">データ定義レコードのヘッダ情報</param>
        /// <param name="serializedData"><see cref="MemoryRecord"/>クラスのインスタンスをシリアライズして得られたバイト配列</param>
        /// <param name="seekPosition">先頭から逆シリアライズされているデータ長</param>
        /// <returns>逆シリアライズされたあとに生成された、<see cref="MemoryRecord"/>のインスタンス</returns>
        public static MemoryRecord Deserialize(DataHeader dataHeader, byte[] serializedData, int seekPosition)
        {
            int currentSeek = seekPosition;

            // タイムスタンプの逆シリアライズ
            DateTime time = DateTime.FromBinary(BitConverter.ToInt64(serializedData, seekPosition));
            // The offset moves past the 8-byte timestamp before the values are read.
            currentSeek += sizeof(long);

            // Datasの構築
            var datas = new MemoryData[dataHeader.Records.Length];
            for (int i = 0; i < datas.Length; i++)
            {
                // The offset advances by the size of the value just read, so values of different
                // lengths are read in sequence.
                datas[i] = MemoryData.Deserialize(dataHeader.Records[i].Number, serializedData, currentSeek);
                currentSeek += datas[i].GetSerializeSize();
            }

            return new MemoryRecord(time, datas);
        }
    }
}
