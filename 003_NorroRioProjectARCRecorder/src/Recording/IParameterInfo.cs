using System;
using System.Collections.Generic;
using NorroRio.Communication;

namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// パラメータ情報インタフェース
    /// </summary>
    /// <remarks>
    /// 装置から読込む値の仕様。インスタンスそのものがデータ辞書のキーになる
    /// </remarks>
    public interface IParameterInfo
    {
        /// <summary>
        /// パラメータ名を取得する
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 参照番号を取得する
        /// </summary>
        int ReferenceNo { get; }

        /// <summary>
        /// 読込む際に使用するコマンドを取得する
        /// </summary>
        DeviceFunction SupportedFunction { get; }

        /// <summary>
        /// 読込んだデータの型を取得する
        /// </summary>
        Type DataType { get; }

        /// <summary>
        /// 受信データを変換し、データを返す
        /// </summary>
        Object GetData(Byte[] receiveData, IDictionary<IParameterInfo, Object> primaryDatas);
    }
}
