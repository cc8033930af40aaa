namespace NorroRio.ProjectARC
{
    /// <summary>
    /// Stored as a byte. Unknown uses 0xff, kept apart from the sequential codes 0 to 0xe.
    /// </summary>
    public enum DataStatus : byte
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 未接続
        /// </summary>
        Empty = 1,
        /// <summary>
        /// 通信エラー
        /// </summary>
        CommError = 2,
        /// <summary>
        /// 入力異常
        /// </summary>
        Invalid = 3,
        /// <summary>
        /// 入力単位エラー
        /// </summary>
        InputUnitError = 4,
        /// <summary>
        /// バーンアウト
        /// </summary>
        Burnout = 5,
        /// <summary>
        /// 上限オーバー
        /// </summary>
        Overrange = 6,
        /// <summary>
        /// 下限オーバー
        /// </summary>
        Underrange = 7,
        /// <summary>
        /// ＲＪ１５０エラー
        /// </summary>
        RJError = 8,
        /// <summary>
        /// 演算エラー
        /// </summary>
        CalcError = 9,
        /// <summary>
        /// その他
        /// </summary>
        Etc = 0xa,
        /// <summary>
        /// データ無し
        /// </summary>
        NoData = 0xb,
        /// <summary>
        /// バイナリオーバー
        /// </summary>
        BinaryOver = 0xc,
        /// <summary>
        /// アナログＩＮ異常（キャリブレーションエラー） TF-5000U専用
        /// </summary>
        AdError_CalibrateError = 0xd,
        /// <summary>
        /// ﾌｨｰﾄﾞﾊﾞｯｸｽｴﾗｰ TF-5000U専用
        /// </summary>
        FbError = 0xe,
        /// <summary>
        /// 不明なステータス
        /// </summary>
        Unknown = 0xff,
    }
}
