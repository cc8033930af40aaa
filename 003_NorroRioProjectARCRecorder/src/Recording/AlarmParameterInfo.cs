using System;
using System.Collections.Generic;
using NorroRio.Communication;

namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// 装置アラームパラメータ情報クラス
    /// </summary>
    /// <remarks>
    /// 装置アラームの発生(bool)を読込む仕様と、その内容を読込むステータスパラメータ
    /// </remarks>
    public class AlarmParameterInfo : IParameterInfo
    {
        #region プロパティ

        /// <summary>
        /// パラメータ名を取得する
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 参照番号を取得する
        /// </summary>
        public int ReferenceNo { get; private set; }

        /// <summary>
        /// 読込む際に使用するコマンドを取得する
        /// </summary>
        public DeviceFunction SupportedFunction { get; private set; }

        /// <summary>
        /// 読込んだデータの型を取得する
        /// </summary>
        public Type DataType
        {
            get { return typeof(bool); }
        }

        /// <summary>
        /// アラーム内容を読込むパラメータを取得する
        /// </summary>
        public AlarmStatusParameterInfo StatusParam { get; private set; }

        #endregion

        #region メソッド

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="referenceNo">参照番号</param>
        /// <param name="supportedFunction">コマンド</param>
        /// <param name="statusParam">アラームステータスパラメータ</param>
        /// <param name="converter">データ変換</param>
        public AlarmParameterInfo(string name, int referenceNo,
            DeviceFunction supportedFunction, AlarmStatusParameterInfo statusParam, Func<Byte[], bool> converter)
        {
            Name = name;
            ReferenceNo = referenceNo;
            SupportedFunction = supportedFunction;
            StatusParam = statusParam;
            _converter = converter;
        }

        /// <summary>
        /// 受信データを変換し、アラーム発生有無を返す
        /// </summary>
        /// <param name="receiveData">受信データ</param>
        /// <param name="primaryDatas">不使用</param>
        /// <returns>アラーム発生中ならtrue</returns>
        public Object GetData(Byte[] receiveData, IDictionary<IParameterInfo, Object> primaryDatas)
        {
            return _converter.Invoke(receiveData);
        }

        #endregion

        #region プライベートメンバ変数
        /// <summary>
        /// データ取得用関数
        /// </summary>
        private readonly Func<Byte[], bool> _converter;
        #endregion
    }
}
