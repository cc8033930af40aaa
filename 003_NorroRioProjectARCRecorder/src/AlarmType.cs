namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// アラームの種類
    /// </summary>
    public enum AlarmType
    {
        /// <summary>無し</summary>
        Non,
        /// <summary>上限計算アラーム（設定値以上で発生）</summary>
        UpperLimitAlarm,
        /// <summary>下限計算アラーム（設定値以下で発生）</summary>
        LowerLimitAlarm,
        /// <summary>装置アラーム</summary>
        DeviceAlarm,
    }
}
