using System.Xml.Serialization;
using NorroRio.ProjectARC.Recorder.Recording;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// 登録データ情報
    /// </summary>
    public class EntryDataConfigRecord
    {
        /// <summary>
        /// インスタンスを初期化する（アラームは全て無し）
        /// </summary>
        public EntryDataConfigRecord()
        {
            AlarmConfig1 = new AlarmConfig();
            AlarmConfig2 = new AlarmConfig();
            AlarmConfig3 = new AlarmConfig();
            AlarmConfig4 = new AlarmConfig();
        }

        /// <summary>
        /// データ番号（登録データ間で一意）を取得または設定する
        /// </summary>
        public int DataIndex { get; set; }

        /// <summary>
        /// 記録するパラメータを取得または設定する
        /// </summary>
        [XmlIgnore]
        public ParameterInfo RecordData { get; set; }

        /// <summary>
        /// 記録するパラメータの名前（XML用）を取得または設定する
        /// </summary>
        public string RecordDataName
        {
            get { return RecordData == null ? null : RecordData.Name; }
            set { RecordData = DeviceParameters.Find(value); }
        }

        /// <summary>
        /// データ名を取得または設定する
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 単位を取得または設定する
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 表示形式を取得または設定する
        /// </summary>
        public DataFormat DataFormat { get; set; }

        /// <summary>
        /// アラーム設定1を取得または設定する
        /// </summary>
        public AlarmConfig AlarmConfig1 { get; set; }

        /// <summary>
        /// アラーム設定2を取得または設定する
        /// </summary>
        public AlarmConfig AlarmConfig2 { get; set; }

        /// <summary>
        /// アラーム設定3を取得または設定する
        /// </summary>
        public AlarmConfig AlarmConfig3 { get; set; }

        /// <summary>
        /// アラーム設定4を取得または設定する
        /// </summary>
        public AlarmConfig AlarmConfig4 { get; set; }
    }
}
