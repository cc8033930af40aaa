namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// データメモリ状態
    /// </summary>
    public enum DataMemoryStatus
    {
        /// <summary>停止</summary>
        Stop,
        /// <summary>開始時刻待ち</summary>
        Waiting,
        /// <summary>記録中</summary>
        Recording,
    }
}
