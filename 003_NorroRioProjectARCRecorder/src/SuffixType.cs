namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// 分割ファイル名の接尾辞の種別
    /// </summary>
    public enum SuffixType
    {
        /// <summary>連番</summary>
        SequenceNumber,
        /// <summary>日時（分まで）</summary>
        Minute,
        /// <summary>日時（時まで）</summary>
        Hour,
        /// <summary>日付</summary>
        Day,
        /// <summary>年月</summary>
        Month,
    }
}
