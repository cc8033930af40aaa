namespace NorroRio.ProjectARC
{
    /// <summary>
    /// Implicit numbering starting at 0, so inserting a member shifts every later value.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// 調節計
        /// </summary>
        Controller,
        /// <summary>
        /// レコーダ
        /// </summary>
        Recorder,
        /// <summary>
        /// サイリスタ
        /// </summary>
        Thyristor,
        /// <summary>
        /// プログラム調節計
        /// </summary>
        ProgrambleController,
        /// <summary>
        /// 計測器製品
        /// </summary>
        Instrumentation
    }
}
