using System;
using System.Linq;

namespace NorroRio.ProjectARC.Memory
{
    /// <summary>
    /// 共有メモリのレコードフォーマットを定義するヘッダー <para/>
    /// G-MEMORY定義部 と D-MEMORY定義部 から構成された情報を保持する <para/>
    /// <seealso cref="T:MemoryHeader"/> メモリのヘッダ定義情報のためのクラス <para/>
    /// <seealso cref="T:GroupHeader"/> G-Memoryを定義ヘッダ情報のためのクラス <para/>
    /// <seealso cref="T:DataHeader"/> D-Memoryを定義ヘッダ情報のためのクラス
    /// </summary>
    public class MemoryHeader
    {
        /// <summary>
        /// G-Memory定義部 を保持する
        /// </summary>
        public GroupHeader Group { get; private set; }

        /// <summary>
        /// D-Memory定義部 を保持する
        /// </summary>
        public DataHeader Data { get; private set; }

        /// <summary>
        /// インスタンスを生成します
        /// </summary>
        /// <param name="groupHeader">G-Memory定義部のオブジェクト</param>
        /// <param name="dataHeader">D-Memory定義部のオブジェクト</param>
        public MemoryHeader(GroupHeader groupHeader, DataHeader dataHeader)
        {
            this.Group = groupHeader;
            this.Data = dataHeader;
        }

        /// <summary>
        /// バイナリ変換した場合のバイト数を返します。
        /// </summary>
        /// <returns>G-Memory定義部とD-Memory定義部のバイナリバイト数の合計</returns>
        public int GetSerializeSize()
        {
            return Group.GetSerializeSize() + Data.GetSerializeSize();
        }

        /// <summary>
        /// G-Memory定義部とD-Memory定義部をバイト配列にして返します。
        /// </summary>
        /// <returns>G-Memory定義部とD-Memory定義部を連結したバイナリ</returns>
        public byte[] Serialize()
        {                      
            return Enumerable.Empty<byte>()
                .Concat(this.Group.Serialize())
                .Concat(this.Data.Serialize()).ToArray();
        }

        /// <summary>
        /// シリアライズされたデータからのMemoryHeaderクラスのインスタンスを作成します
        /// </summary>
        /// <param name="serializedData">MemoryHeader クラスのインスタンスをシリアライズして得られたバイト配列</param>
        /// <param name="seekPosition">先頭から逆シリアライズされているデータ長</param>
        /// <returns>逆シリアライズされた MemoryHeader のインスタンス</returns>
        public static MemoryHeader Deserialize(byte[] serializedData, int seekPosition)
        {
            int currentSeek = seekPosition;
            // G-Memory定義部 を保持するプロパティに値を設定
            GroupHeader gruop = GroupHeader.Deserialize(serializedData, currentSeek);
            // The group part always takes 64 bytes, so the data part starts 64 bytes after
            // seekPosition.
            currentSeek += gruop.GetSerializeSize();

            // D-Memory定義部 を保持するプロパティに値を設定
            DataHeader data = DataHeader.Deserialize(serializedData, currentSeek);
            // The final seek position is not returned; callers must get the size from
            // GetSerializeSize.
            currentSeek += data.GetSerializeSize();

            return new MemoryHeader(gruop, data);
        }
    }
}
