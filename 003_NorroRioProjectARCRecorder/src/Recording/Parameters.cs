using System;
using System.Collections.Generic;
using NorroRio.Communication;
using SWF = System.Windows.Forms;
 
namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// パラメータ情報クラス
    /// </summary>
    /// <remarks>
    /// 記録運転中に取得するデータの仕様を表わすクラス
    /// </remarks>
    public class ParameterInfo : IParameterInfo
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
        public Type DataType { get; private set; }
 
        /// <summary>
        /// サポートしているアラーム一覧を取得する
        /// </summary>
        public AlarmParameterInfo[] SupportedAlarms { get; private set; }
 
        /// <summary>
        /// 先行して動作させるパラメータを取得する
        /// </summary>
        public IParameterInfo[] PrimaryParams { get; private set; }
 
        #endregion
 
        #region メソッド 
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="referenceNo">参照番号</param>
        /// <param name="supportedFunction">コマンド</param>
        /// <param name="dataType">データ型</param>
        /// <param name="converter">データ変換</param>
        public ParameterInfo(string name, int referenceNo,
            DeviceFunction supportedFunction, Type dataType, Func<Byte[], IDictionary<IParameterInfo, Object>, Object> converter)
            : this(name, referenceNo, supportedFunction, dataType, new AlarmParameterInfo[0], new ParameterInfo[0], converter)
        {
        }
 
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="referenceNo">参照番号</param>
        /// <param name="supportedFunction">コマンド</param>
        /// <param name="dataType">データ型</param>
        /// <param name="supportedAlarms">アラームタイプ</param>
        /// <param name="primaryParams">プライマリパラメータ（依存パラメータ）</param>
        /// <param name="converter">データ変換</param>
        public ParameterInfo(string name, int referenceNo,
            DeviceFunction supportedFunction, Type dataType, AlarmParameterInfo[] supportedAlarms, ParameterInfo[] primaryParams, Func<Byte[], IDictionary<IParameterInfo, Object>, Object> converter)
            : this(name, referenceNo, supportedFunction, dataType, supportedAlarms, primaryParams, converter, DefaultGetStatus)
        {
        }
 
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="referenceNo">参照番号</param>
        /// <param name="supportedFunction">コマンド</param>
        /// <param name="dataType">データ型</param>
        /// <param name="supportedAlarms">アラームタイプ</param>
        /// <param name="primaryParams">プライマリパラメータ（依存パラメータ）</param>
        /// <param name="converter">データ変換</param>
        /// <param name="getStatus">ステータス取得</param>
        public ParameterInfo(string name, int referenceNo,
            DeviceFunction supportedFunction, Type dataType, AlarmParameterInfo[] supportedAlarms, ParameterInfo[] primaryParams, Func<Byte[], IDictionary<IParameterInfo, Object>, Object> converter, Func<Object, IDictionary<IParameterInfo, Object>, DataStatus> getStatus)
        {
            // All three constructors end here. The shorter ones pass empty alarm and primary
            // arrays rather than null, so callers can enumerate them without a null check.
            Name = name;
            ReferenceNo = referenceNo;
            SupportedFunction = supportedFunction;
            DataType = dataType;
            SupportedAlarms = supportedAlarms;
            PrimaryParams = primaryParams;
            _converter = converter;
            _getStatus = getStatus;
        }
 
        /// <summary>
        /// 受信データを変換し、データを返す
        /// </summary>
        /// <param name="receiveData">受信データ</param>
        /// <param name="primaryDatas">プライマリデータ</param>
        /// <returns>計測値</returns>
        public Object GetData(Byte[] receiveData, IDictionary<IParameterInfo, Object> primaryDatas)
        {
            // The converter receives the already converted values of the primary parameters, keyed
            // by parameter, so they must be read and converted before this one. A null converter
            // fails here on the first call, not at construction.
            return _converter.Invoke(receiveData, primaryDatas);
        }
 
        /// <summary>
        /// データステータスを取得する
        /// </summary>
        /// <param name="data">計測値</param>
        /// <param name="primaryDatas">プライマリデータ</param>
        /// <returns>データステータス値</returns>
        public DataStatus GetStatus(Object data, IDictionary<IParameterInfo, Object> primaryDatas)
        {
            // Status is derived from the converted value, not the raw bytes, so call this only
            // after GetData.
            return _getStatus.Invoke(data, primaryDatas);
        }
 
        /// <summary>
        /// ステータスのデフォルト取得値（常に正常）
        /// </summary>
        /// <param name="data">計測値</param>
        /// <param name="primaryDatas">プライマリデータ</param>
        /// <returns>データステータス値</returns>
        private static DataStatus DefaultGetStatus(Object data, IDictionary<IParameterInfo, Object> primaryDatas)
        {
            // Used when no status function is supplied, so such parameters never report anything
            // but Normal.
            return DataStatus.Normal;
        }
        #endregion
 
        #region プライベートメンバ変数 
        /// <summary>
        /// データ取得用関数
        /// </summary>
        private readonly Func<Byte[], IDictionary<IParameterInfo, Object>, Object> _converter;
 
        /// <summary>
        /// データステータス取得
        /// </summary>
        private readonly Func<Object, IDictionary<IParameterInfo, Object>, DataStatus> _getStatus;
        #endregion
    }
 
    /// <summary>
    /// アラームステータスクラス
    /// </summary>
    /// <remarks>
    /// 装置およびコンピュータのアラーム状態を表わすクラス
    /// </remarks>
    public class AlarmStatus
    {
        #region プロパティ 
 
        /// <summary>
        /// ステータスを取得する
        /// </summary>
        public bool Status { get; private set; }
 
        /// <summary>
        /// アラーム情報を取得する
        /// </summary>
        public AlarmInfo Info { get; private set; }
 
        #endregion
 
        #region コンストラクタ
 
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        private AlarmStatus() : this(false, AlarmInfo.Unknown)
        {
        }
 
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="status">ステータス</param>
        /// <param name="alarmInfo">アラーム情報</param>
        private AlarmStatus(bool status, AlarmInfo alarmInfo)
        {
            // Instances are immutable and only made through Create, or Empty for a placeholder.
            Status = status;
            Info = alarmInfo;
        }
        #endregion
 
        #region メソッド
 
        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        /// <param name="status">アラームステータス</param>
        /// <param name="alarmInfo">アラーム情報</param>
        /// <returns>インスタンス</returns>
        public static AlarmStatus Create(bool status, AlarmInfo alarmInfo)
        {
            // Each call builds a new instance, so compare states by Status and Info rather than by
            // reference.
            return new AlarmStatus(status, alarmInfo);
        }
 
        #endregion
 
        #region フィールド 
        /// <summary>
        /// 空のインスタンス（未作成インスタンス用のPlaceholderとして使用すること）
        /// </summary>
        public static readonly AlarmStatus Empty = new AlarmStatus();
        #endregion
    }
 
    /// <summary>
    /// 装置アラームステータスパラメータ情報クラス
    /// </summary>
    /// <remarks>
    /// 記録運転中に取得する装置アラームステータスの仕様を表わすクラス
    /// </remarks>
    public class AlarmStatusParameterInfo : IParameterInfo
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
        /// 読込む際に使用すべきコマンドを取得する
        /// </summary>
        public DeviceFunction SupportedFunction { get; private set; }
 
        /// <summary>
        /// 読込んだデータの型を取得する
        /// </summary>
        public Type DataType
        {
            // Fixed to the converter's return type, so it cannot disagree with what GetData
            // yields.
            get { return typeof(AlarmInfo); }
        }
 
        #endregion
 
        #region メソッド 
 
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="referenceNo">参照番号</param>
        /// <param name="supportedFunction">コマンド</param>
        /// <param name="converter">データ変換</param>
        public AlarmStatusParameterInfo(string name, int referenceNo,
            DeviceFunction supportedFunction, Func<Byte[], AlarmInfo> converter)
        {
            // Takes no primary parameters, since an alarm status is decoded from its own received
            // bytes alone.
            Name = name;
            ReferenceNo = referenceNo;
            SupportedFunction = supportedFunction;
            _converter = converter;
        }
 
        /// <summary>
        /// 受信データを変換し、データを返す
        /// </summary>
        /// <param name="receiveData">受信データ</param>
        /// <returns>計測値</returns>
        public AlarmInfo GetData(Byte[] receiveData)
        {
            return _converter.Invoke(receiveData);
        }
 
        /// <summary>
        /// 受信データを変換し、データを返す
        /// </summary>
        /// <param name="receiveData">受信データ</param>
        /// <param name="primaryDatas">不使用</param>
        /// <returns>計測値</returns>
        public Object GetData(Byte[] receiveData, IDictionary<IParameterInfo, Object> primaryDatas)
        {
            // The primary values are ignored, so this parameter may be read in any order relative
            // to others.
            return GetData(receiveData);
        }
 
        #endregion
 
        #region プライベートメンバ変数 
        /// <summary>
        /// データ取得用関数
        /// </summary>
        private readonly Func<Byte[], AlarmInfo> _converter;
        #endregion
    }
}
