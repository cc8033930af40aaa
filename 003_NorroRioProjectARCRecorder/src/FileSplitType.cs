namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// ファイル分割種別
    /// </summary>
    public enum FileSplitType
    {
        /// <summary>なし（新規ファイル作成しない）</summary>
        None,
        /// <summary>記録開始時</summary>
        Start,
        /// <summary>毎月一度</summary>
        OnceMonth,
        /// <summary>毎日一つ</summary>
        EveryDay,
    }
}
