using System;
using System.Collections.Generic;

namespace NorroRio.ProjectARC
{
    /// <summary>
    /// Lists the supported devices, validates model codes and creates device instances from a model
    /// code.
    /// </summary>
    public interface IDeviceFactory
    {
        /// <summary>
        /// このソフトで対応可能な機器を列挙
        /// </summary>
        /// <returns></returns>
        IDictionary<string, DeviceType> GetSupportedDevices();

        /// <summary>
        /// このソフトで対応可能で、デバイス登録が出来る機器を列挙
        /// </summary>
        /// <returns></returns>
        IDictionary<string, DeviceType> GetConfigureDevices();

        /// <summary>
        /// 設計ウィザード構成情報取得
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        IWizard GetWizard(string device);
        /// <summary>
        /// コードの検証
        /// </summary>
        /// <param name="modelcode"></param>
        /// <returns></returns>
        bool ValidateCode(string modelCode, out String message);

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <returns></returns>
        IDevice Create(string modelCode);
    }
}
