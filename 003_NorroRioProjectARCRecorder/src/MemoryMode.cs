namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// 記録モード
    /// </summary>
    public enum MemoryMode
    {
        /// <summary>手動（開始から停止まで）</summary>
        Manual,
        /// <summary>時刻指定（開始時刻から終了時刻まで）</summary>
        SetTime,
    }
}
