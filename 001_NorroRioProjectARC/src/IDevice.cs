using NorroRio.Communication;
using System.Drawing;


namespace NorroRio.ProjectARC
{
    /// <summary>
    /// Describes a supported device model, its default communication settings and its optional
    /// features.
    /// </summary>
    public interface IDevice
    {
        Icon Icon { get; }

        string ModelCode { get; }
        /// <summary>
        /// 機器の名称
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// 表示上の名称
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// 機器の種類
        /// </summary>
        DeviceType DeviceType { get; }

        /// <summary>
        /// 使用可能な通信
        /// </summary>
        DeviceCommType SupportedCommunication { get; }
        /// <summary>
        /// 規定点検回数（規定）
        /// </summary>
        int DefaultRetryCount { get; }

        /// <summary>
        /// 規定通信待ち時間（規定）
        /// </summary>
        int DefaultTimeout { get; }

        /// <summary>
		/// 規定通信送信間隔（規定）
        /// </summary>
        int DefaultCommandInterval { get; }

        /// <summary>
        /// 規定応答遅延（規定）
        /// </summary>
        int DefaultDeviceDelay { get; }

        /// <summary>
        /// 規定データ収集周期（規定）
        /// </summary>
        int DefaultUpdateCycle { get; }

        /// <summary>
        /// パラメータ設定が可能かどうか
        /// </summary>
        bool CanParameterConfig { get; }

        /// <summary>
        /// ホームページを持っているかどうか
        /// </summary>
        bool HasWebSite { get; }

        /// <summary>
        /// ＦＴＰサーバー設定を持っているかどうか
        /// </summary>
        bool HasFTPServer { get; }

        /// <summary>
        /// スキャンインスタンス生成
        /// </summary>
        /// <returns></returns>
        IScanable CreateScanable();
    }
}
