/*
 * Holds the fixed 64-byte header of a group memory area and converts it to and from bytes.
 * Serialize writes the frame count, frame size and sample count as 4-byte integers at offsets 0, 4
 * and 8 and leaves the other 52 bytes zero. Deserialize reads the same three integers from a given
 * offset. The constructor sets the sample count to 5000, which Deserialize then overwrites with
 * the stored value.
 */
using System;
using System.Text;

namespace NorroRio.ProjectARC.Memory
{
    /// <summary>
    /// G-Memoryのヘッダーを保持するクラスです。
    /// </summary>
    public class GroupHeader
    {
        /// <summary>
        /// データフレーム数を取得します。
        /// </summary>
        public int DataFrameCount { get; private set; }

        /// <summary>
        /// データフレームサイズを取得します。
        /// </summary>
        public int DataFrameSize { get; private set; }

        /// <summary>
        /// トレンドグラフのサンプリング数を取得します。
        /// </summary>
        public int BufferSampleCount { get;private set; }

        /// <summary>
        /// 64Byteの予約枠を取得します。
        /// </summary>
        public byte[] HeaderReserve { get; private set; }

        /// <summary>
        /// <see cref="GroupHeader"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="dataFrameSize">データフレームサイズ</param>
        /// <param name="dataFrameCount">データフレーム数</param>
        public GroupHeader(int dataFrameSize, int dataFrameCount)
        {
            this.DataFrameCount = dataFrameCount;
            this.DataFrameSize = dataFrameSize;
            this.BufferSampleCount = 5000;
        }

        /// <summary>
        /// <see cref="GroupHeader"/> クラスのインスタンスをバイナリ変換した場合のバイト数を取得します。
        /// </summary>
        /// <returns>データ定義（分類用）をひとかたまり（レコード）として記録されているバイナリバイト数</returns>
        public int GetSerializeSize()
        {
            // Constant 64 whatever the field values; MemoryHeader adds this to its offset to step
            // past the header.
            return 64;
        }

        /// <summary>
        /// <see cref="GroupHeader"/> クラスのインスタンスをシリアライズした配列を作成します。
        /// </summary>
        /// <returns>64Byteのバイナリ</returns>
        public byte[] Serialize()
        {
            byte[] result = new byte[64];
            // BitConverter uses the machine's byte order both here and in Deserialize, so the
            // bytes read back correctly only between machines with the same endianness.
            Buffer.BlockCopy(BitConverter.GetBytes(this.DataFrameCount), 0, result, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.DataFrameSize), 0, result, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.BufferSampleCount), 0, result, 8, 4);
            return result;
        }

        /// <summary>
        /// シリアライズされたデータから <see cref="GroupHeader"/> クラスのインスタンスを作成します
        /// </summary>
        /// <param name="serializedData"><see cref="GroupHeader"/> クラスのインスタンスをシリアライズして得られたバイト配列</param>
        /// <param name="seekPosition">先頭から逆シリアライズされているデータ長</param>
        /// <returns><see cref="GroupHeader"/> クラスのインスタンス</returns>
        public static GroupHeader Deserialize(byte[] serializedData, int seekPosition)
        {
            int currentSeek = seekPosition;
            // At least 12 bytes must follow seekPosition, or BitConverter.ToInt32 throws.
            int dataFrameCount = BitConverter.ToInt32(serializedData,currentSeek);
            currentSeek += 4;

            int dataFrameSize =  BitConverter.ToInt32(serializedData,currentSeek);
            currentSeek += 4;

            int bufferSampleCount = BitConverter.ToInt32(serializedData,currentSeek);
            currentSeek += 4;

            // Size comes before count here, the reverse of the order they are read, to match the
            // constructor's parameters.
            GroupHeader result = new GroupHeader(dataFrameSize, dataFrameCount);
            result.BufferSampleCount = bufferSampleCount;

            return result;
        }
    }
}
