/*
 * Turns one batch of raw parameter values into indexed DataEntry records and publishes them to the
 * DataMap singleton. Update returns at once and does the work on a thread-pool task. That task
 * sets the configured culture on its thread, then builds the entries inside a lock. For each
 * configured entry present in the main data, it converts the value to double, takes its status
 * from the primary data, and evaluates four alarm slots. Because of the lock, only one batch is
 * built and published at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;

namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// データマップを管理するクラス。
    /// </summary>
    public class DataMapManager
    {
        #region private fields

        /// <summary>
        /// Shared by every task started from Update, so two overlapping batches never build or
        /// publish their entries at the same time.
        /// </summary>
        readonly object _syncObject = new object();
        readonly EntryDataConfig _dataConfig;
        #endregion

        #region public method

        public DataMapManager(EntryDataConfig dataConfig)
        {
            this._dataConfig = dataConfig;
        }

        /// <summary>
        /// データマップを更新する。
        /// </summary>
        public void Update(IDictionary<IParameterInfo, object> mainDatas, IDictionary<IParameterInfo, object> primaryDatas)
        {
            // Both dictionaries travel as a single state array. UpdateProcess expects exactly two
            // elements: main data at index 0 and primary data at index 1.
            var task = Task.Factory.StartNew(this.UpdateProcess, new[] { mainDatas, primaryDatas, });
            task.ContinueWith(t =>
            {
                t.Dispose();
            });
        }
        #endregion

        #region private method

        /// <summary>
        /// データマップを更新する。
        /// </summary>
        private void UpdateProcess(object state)
        {
            //スレッドのカルチャー設定
            Thread.CurrentThread.CurrentCulture = new CultureInfo(AppConfigUtil.Culture);

            //スレッドのUIカルチャー設定
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(AppConfigUtil.Culture);

            lock (this._syncObject)
            {
                var datas = state as IDictionary<IParameterInfo, object>[];
                // A state of the wrong shape ends the task quietly, and the map is left untouched.
                if (datas == null || datas.Length != 2) return;

                var mainDatas = datas[0];
                var primaryDatas = datas[1];
                var entries = new Dictionary<int, DataEntry>();
                foreach (var data in this._dataConfig.EntryDatas)
                {
                    object valueObj;
                    // A configured entry whose parameter is absent from the main data is left out
                    // of the batch entirely. A parameter that is present but null still yields a
                    // NoData entry.
                    if (!mainDatas.TryGetValue(data.RecordData, out valueObj)) continue;

                    // Stays a NoData entry with NaN when the value is null or cannot convert to
                    // double.
                    var entry = DataEntry.GetInstance(DataStatus.NoData);
                    if (valueObj != null)
                    {
                        var status = data.RecordData.GetStatus(valueObj, primaryDatas);
                        var converted = valueObj as IConvertible;
                        if (converted != null)
                        {
                            // With a null provider, a string value is parsed using the thread
                            // culture set above, and a non-numeric string throws inside the task.
                            var value = converted.ToDouble(null);
                            // The four alarm slots are evaluated independently, each against the
                            // same value and status.
                            var alarm1 = this.CreateAlarmStatus(value, status, data.AlarmConfig1, mainDatas);
                            var alarm2 = this.CreateAlarmStatus(value, status, data.AlarmConfig2, mainDatas);
                            var alarm3 = this.CreateAlarmStatus(value, status, data.AlarmConfig3, mainDatas);
                            var alarm4 = this.CreateAlarmStatus(value, status, data.AlarmConfig4, mainDatas);
                            entry = DataEntry.Create(value, status, alarm1, alarm2, alarm3, alarm4);
                        }
                    }
                    // Dictionary.Add throws if two configured entries share a DataIndex, which
                    // ends the batch before anything is published.
                    entries.Add(data.DataIndex, entry);
                }

                // If no configured parameter was found, SetDatas is not called, so the map keeps
                // whatever it held before.
                if (entries.Count > 0)
                {
                    DataMap.Instance.SetDatas(entries);
                }
            }
        }

        private AlarmStatus CreateAlarmStatus(double data, DataStatus status, AlarmConfig alarmConfig, IDictionary<IParameterInfo, object> mainDatas)
        {
            switch (alarmConfig.AlarmMember.Type)
            {
                case AlarmType.DeviceAlarm:
                    #region 装置アラームの場合
                    // Device alarms ignore the converted value and its status and read their on
                    // flag and info straight from the main data.
                    return this.CreateDeviceAlarmStatus(alarmConfig.AlarmMember.ParameterInfo, mainDatas);
                #endregion
                case AlarmType.UpperLimitAlarm:
                    //異常値(Minus,None,Over)時は空
                    if (status != DataStatus.Normal) return AlarmStatus.Empty;
                    return this.CreateComputerAlarmHStatus(data, alarmConfig);
                case AlarmType.LowerLimitAlarm:
                    //異常値(Minus,None,Over)時は空
                    if (status != DataStatus.Normal) return AlarmStatus.Empty;
                    return this.CreateComputerAlarmLStatus(data, alarmConfig);
                case AlarmType.Non:
                default:
                    return AlarmStatus.Empty;
            }
        }

        /// <summary>
        /// 装置アラーム状態生成
        /// </summary>
        private AlarmStatus CreateDeviceAlarmStatus(AlarmParameterInfo alarmParamInfo, IDictionary<IParameterInfo, object> mainDatas)
        {
            // The indexer throws if either parameter is missing from the main data. A value that
            // is not a bool counts as off, and missing alarm info becomes Unknown.
            bool on = mainDatas[alarmParamInfo] as bool? ?? false;
            var alarmInfo = mainDatas[alarmParamInfo.StatusParam] as AlarmInfo ?? AlarmInfo.Unknown;

            return AlarmStatus.Create(on, alarmInfo);
        }

        /// <summary>
        /// 上限計算アラーム状態生成
        /// </summary>
        private AlarmStatus CreateComputerAlarmHStatus(double data, AlarmConfig alarmConfig)
        {
            // The upper limit is inclusive: with an AlarmValue of 50 and a reading of 50.0, the
            // alarm is on.
            var on = data >= decimal.ToDouble(alarmConfig.AlarmValue);

            return AlarmStatus.Create(on, AlarmInfo.ComputerH);
        }

        /// <summary>
        /// 下限計算アラーム状態生成
        /// </summary>
        private AlarmStatus CreateComputerAlarmLStatus(double data, AlarmConfig alarmConfig)
        {
            // The lower limit is also inclusive: with an AlarmValue of 10 and a reading of 10.0,
            // the alarm is on, while 10.1 leaves it off.
            var on = data <= decimal.ToDouble(alarmConfig.AlarmValue);

            return AlarmStatus.Create(on, AlarmInfo.ComputerL);
        }
        #endregion
    }
}
