/*
 * Defines a fixed set of named alarm kinds as static instances. The private constructor means no
 * others are created, so instances can be compared by reference.
 */
namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// アラーム情報クラス
    /// </summary>
    /// <remarks>
    /// アラームの種類。インスタンスは下の固定値だけで、参照で比較する
    /// </remarks>
    public class AlarmInfo
    {
        /// <summary>
        /// アラーム名を取得する
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Private, so the five fields below are the only instances.
        /// </summary>
        private AlarmInfo(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Returns the name given to the constructor, for example "DeviceH" for the DeviceH field.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #region フィールド
        /// <summary>不明</summary>
        public static readonly AlarmInfo Unknown = new AlarmInfo("Unknown");
        /// <summary>コンピュータ上限アラーム</summary>
        public static readonly AlarmInfo ComputerH = new AlarmInfo("ComputerH");
        /// <summary>コンピュータ下限アラーム</summary>
        public static readonly AlarmInfo ComputerL = new AlarmInfo("ComputerL");
        /// <summary>装置上限アラーム</summary>
        public static readonly AlarmInfo DeviceH = new AlarmInfo("DeviceH");
        /// <summary>装置下限アラーム</summary>
        public static readonly AlarmInfo DeviceL = new AlarmInfo("DeviceL");
        #endregion
    }
}
