namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// 記録間隔の単位
    /// </summary>
    public enum IntervalUnitType
    {
        /// <summary>日</summary>
        Date,
        /// <summary>時</summary>
        Hour,
        /// <summary>分</summary>
        Minute,
        /// <summary>秒</summary>
        Second,
    }
}
