/*
 * Runs one background loop that, every recording interval, reads each registered parameter from
 * the device and hands the results to the data map manager. Start creates a cancellation source
 * and a long-running task. Stop cancels it, which wakes the wait at once, but a read pass already
 * in progress still finishes. Each pass fills two new dictionaries, one for primary values and one
 * for main values. Read skips a parameter already present in its target dictionary, so a parameter
 * instance shared by several entries is fetched once per pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// 定期通信クラス
    /// </summary>
    /// <remarks>
    /// 記録間隔ごとに登録データのパラメータを装置から読込み、データマップを更新する
    /// </remarks>
    public class PeriodicCommunication
    {
        #region プロパティ

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static PeriodicCommunication Instance { get { return _instance; } }

        /// <summary>
        /// 通信中かどうかを取得する
        /// </summary>
        public bool IsRunning { get { return _task != null; } }

        #endregion

        #region メソッド

        /// <summary>
        /// The only instance is the one held by Instance.
        /// </summary>
        private PeriodicCommunication()
        {
        }

        /// <summary>
        /// 定期通信を開始する
        /// </summary>
        /// <param name="initializeParams">記録運転初期化パラメータ</param>
        /// <param name="entryDataConfig">読込む登録データ</param>
        /// <param name="dataMapManager">読込んだデータを渡すデータマップ管理</param>
        public void Start(InitializeParams initializeParams, EntryDataConfig entryDataConfig, DataMapManager dataMapManager)
        {
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            // LongRunning gives the loop its own thread, since it blocks on waits and sleeps for
            // its whole life.
            _task = Task.Factory.StartNew(() =>
            {
                // Reads once before the first wait, so the first record comes at once. WaitOne
                // returns true when cancelled, which ends the loop, and false on timeout, which
                // starts the next pass.
                do
                {
                    this.Communicate(initializeParams, entryDataConfig, dataMapManager);
                }
                while (!token.WaitHandle.WaitOne(initializeParams.RecordingInterval));
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// 定期通信を終了する（通信中の読込みが終わるまで待つ）
        /// </summary>
        public void Stop()
        {
            if (_task == null) return;
            _cancellation.Cancel();
            // The empty continuation finishes normally even if the loop faulted, so Stop waits for
            // the task without rethrowing its exception.
            _task.ContinueWith(t => { }).Wait();
            // Disposed only after the task has ended, so the loop no longer touches the token's
            // wait handle.
            _cancellation.Dispose();
            // Clearing the task makes IsRunning false and lets a later Stop return at once.
            _task = null;
        }

        /// <summary>
        /// 全登録データのパラメータを1回読込み、データマップ管理に渡す
        /// </summary>
        private void Communicate(InitializeParams initializeParams, EntryDataConfig entryDataConfig, DataMapManager dataMapManager)
        {
            // New dictionaries each pass, so every value is read again instead of carried over.
            var mainDatas = new Dictionary<IParameterInfo, object>();
            var primaryDatas = new Dictionary<IParameterInfo, object>();
            foreach (var data in entryDataConfig.EntryDatas)
            {
                foreach (var primary in data.RecordData.PrimaryParams)
                {
                    // Primary values go into primaryDatas before the main value is read, because
                    // the main parameter's GetData looks them up, e.g. the decimal point.
                    this.Read(initializeParams, primary, primaryDatas, primaryDatas);
                }
                this.Read(initializeParams, data.RecordData, mainDatas, primaryDatas);
                // Only device alarms need reading; each one adds its alarm bit and its status
                // register to the main values.
                foreach (var alarmConfig in new[] { data.AlarmConfig1, data.AlarmConfig2, data.AlarmConfig3, data.AlarmConfig4 })
                {
                    if (alarmConfig.AlarmMember.Type != AlarmType.DeviceAlarm) continue;
                    this.Read(initializeParams, alarmConfig.AlarmMember.ParameterInfo, mainDatas, primaryDatas);
                    this.Read(initializeParams, alarmConfig.AlarmMember.ParameterInfo.StatusParam, mainDatas, primaryDatas);
                }
            }

            // Called once per pass, after every entry has been read.
            dataMapManager.Update(mainDatas, primaryDatas);
        }

        /// <summary>
        /// パラメータを読込み、変換した値を格納する（読込み済みなら何もしない）
        /// </summary>
        private void Read(InitializeParams initializeParams, IParameterInfo parameter, IDictionary<IParameterInfo, object> datas, IDictionary<IParameterInfo, object> primaryDatas)
        {
            if (datas.ContainsKey(parameter)) return;

            // The device is asked only for parameters not yet read in this pass.
            var receiveData = initializeParams.CommObject.Read(initializeParams.Slave, parameter.SupportedFunction, parameter.ReferenceNo);
            datas[parameter] = parameter.GetData(receiveData, primaryDatas);
            // The pause follows each actual read but not skipped ones. For example, 10 reads with
            // a 50 ms interval add at least 500 ms to a pass.
            Thread.Sleep(initializeParams.CommandInterval);
        }

        #endregion

        #region フィールド

        /// <summary>
        /// Created eagerly when the type initialises.
        /// </summary>
        private static readonly PeriodicCommunication _instance = new PeriodicCommunication();

        private CancellationTokenSource _cancellation;

        /// <summary>
        /// Null while stopped; IsRunning is based on it.
        /// </summary>
        private Task _task;

        #endregion
    }
}
