using System.Xml.Serialization;

namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// アラーム設定
    /// </summary>
    public class AlarmConfig
    {
        /// <summary>
        /// インスタンスを初期化する（アラーム無し）
        /// </summary>
        public AlarmConfig()
        {
            AlarmMember = new AlarmMember();
        }

        /// <summary>
        /// アラームの種類と装置アラームのパラメータを取得または設定する
        /// </summary>
        public AlarmMember AlarmMember { get; set; }

        /// <summary>
        /// 上限・下限アラームの設定値（この値を含む）を取得または設定する
        /// </summary>
        public decimal AlarmValue { get; set; }
    }

    /// <summary>
    /// アラームの種類と装置アラームのパラメータ
    /// </summary>
    public class AlarmMember
    {
        /// <summary>
        /// アラームの種類を取得または設定する
        /// </summary>
        public AlarmType Type { get; set; }

        /// <summary>
        /// 装置アラームのパラメータを取得または設定する
        /// </summary>
        [XmlIgnore]
        public AlarmParameterInfo ParameterInfo { get; set; }

        /// <summary>
        /// 装置アラームのパラメータ名（XML用）を取得または設定する
        /// </summary>
        public string ParameterName
        {
            get { return ParameterInfo == null ? null : ParameterInfo.Name; }
            set { ParameterInfo = DeviceParameters.FindAlarm(value); }
        }
    }
}
