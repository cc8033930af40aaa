/*
 * Carries the license-dependent limits and feature switches shown on the license operation panel.
 * The Free and Paid constant sets share the port and device limits; they differ only in enabling
 * FTP auto download and device status.
 */
using System;

namespace NorroRio.ProjectARC.License
{
	/// <summary>ライセンス操作パネル用項目情報</summary>
	public class OperationInfo
	{
		public static class Free
		{
			public const int DefaultSerialPortsLimit = 1;
			public const int DefaultDevicesLimit = 32;
			public const Boolean DefaultEnabledAutoDownloadFtp = false;
			public const Boolean DefaultEnabledDeviceStatus = false;
		}
		public static class Paid
		{
			public const int DefaultSerialPortsLimit = 1;
			public const int DefaultDevicesLimit = 32;
			public const Boolean DefaultEnabledAutoDownloadFtp = true;
			public const Boolean DefaultEnabledDeviceStatus = true;
		}

		/// <summary>シリアルポートの使用最大数</summary>
		public int SerialPortsLimit { get; set; }

		/// <summary>デバイス使用最大数</summary>
		public int DevicesLimit { get; set; }

		/// <summary>FTPダウンロードの使用の可否</summary>
		public Boolean EnabledAutoDownloadFtp { get; set; }

		/// <summary>機器状態サブスクライブの使用の可否</summary>
		public Boolean EnabledDeviceStatus { get; set; }

		#region .cctor

		/// <summary>
		/// Starts with the same values as the Free constants, written as literals, so editing Free
		/// does not change these defaults.
		/// </summary>
		internal OperationInfo()
		{
			this.SerialPortsLimit = 1;
			this.DevicesLimit = 32;
			this.EnabledAutoDownloadFtp = false;
			this.EnabledDeviceStatus = false;
		}

		#endregion
	}
}
