/*
 * A singleton that turns data-map updates into alarm raise and clear records. Initialize stores
 * the entry configuration, forgets earlier alarm states and hooks DataMap.Instance.Updated, so
 * nothing is tracked before it runs. On each update the handler compares the four alarm flags of
 * every configured entry with the last known state. It writes a Warning record to SummaryManager
 * when an alarm is raised and an Information record when it clears, then fires Update once if
 * anything changed. Alarm states live in a dictionary guarded by one lock, which Initialize, the
 * handler and AlarmInfoList share; Update is raised outside the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRio.ProjectARC.Recorder.Recording;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// アラーム管理クラス
    /// </summary>
    /// <remarks>
    /// データマップの更新ごとに各登録データのアラーム状態を追跡し、発生と解除を概要記録に残す
    /// </remarks>
    public class AlarmManager
    {
        #region プロパティ

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static AlarmManager Instance { get { return _instance; } }

        /// <summary>
        /// アラーム管理情報一覧（その時点の複製）を取得する
        /// </summary>
        public IEnumerable<AlarmManageInfo> AlarmInfoList
        {
            get
            {
                lock (_syncObject)
                {
                    // ToArray copies the values inside the lock, so callers can enumerate the
                    // result while updates continue.
                    return _alarmInfos.Values.ToArray();
                }
            }
        }

        #endregion

        #region イベント

        /// <summary>
        /// アラーム状態が変わったときに発生する（データマップを更新したスレッドで発生する）
        /// </summary>
        public event EventHandler Update;

        #endregion

        #region メソッド

        /// <summary>
        /// The constructor is private, so Instance is the only object.
        /// </summary>
        private AlarmManager()
        {
        }

        /// <summary>
        /// 登録データを設定し、データマップの更新の監視を始める
        /// </summary>
        /// <param name="entryDataConfig">登録データ（概要記録のデータ名とアラームの種類に使う）</param>
        public void Initialize(EntryDataConfig entryDataConfig)
        {
            lock (_syncObject)
            {
                _entryDataConfig = entryDataConfig;
                // After clearing, an alarm that is still raised under the new configuration is
                // recorded as raised again on the next update.
                _alarmInfos.Clear();
            }
            // Removing the handler before adding it keeps repeated Initialize calls from stacking
            // handlers.
            DataMap.Instance.Updated -= DataMap_Updated;
            DataMap.Instance.Updated += DataMap_Updated;
        }

        /// <summary>
        /// データマップ更新
        /// </summary>
        private void DataMap_Updated(object sender, EventArgs e)
        {
            var changed = false;
            // The data snapshot is taken before locking; entries missing from it are skipped and
            // keep their previous state.
            var datas = DataMap.Instance.GetDatas();
            lock (_syncObject)
            {
                foreach (var data in _entryDataConfig.EntryDatas)
                {
                    DataEntry entry;
                    if (!datas.TryGetValue(data.DataIndex, out entry)) continue;

                    // Index i holds alarm number i + 1, pairing each of the entry's alarm flags
                    // with its config.
                    var alarms = new[] { entry.Alarm1, entry.Alarm2, entry.Alarm3, entry.Alarm4 };
                    var configs = new[] { data.AlarmConfig1, data.AlarmConfig2, data.AlarmConfig3, data.AlarmConfig4 };
                    for (var i = 0; i < alarms.Length; i++)
                    {
                        var key = Tuple.Create(data.DataIndex, i + 1);
                        AlarmManageInfo info;
                        // A slot gets a dictionary entry only the first time its alarm is seen
                        // raised, so a slot that has only ever been clear produces no record.
                        // Example: entry 3 alarm 2 raised for the first time creates key (3, 2)
                        // with IsAccrual false; that differs from true, so the raise is recorded.
                        if (!_alarmInfos.TryGetValue(key, out info))
                        {
                            if (!alarms[i].Status) continue;
                            info = _alarmInfos[key] = new AlarmManageInfo(data.DataIndex, i + 1);
                        }
                        // An unchanged state writes nothing, so each raise and each clear is
                        // recorded once per transition.
                        if (info.IsAccrual == alarms[i].Status) continue;

                        info.IsAccrual = alarms[i].Status;
                        changed = true;
                        // The record text is the entry name plus the alarm type's display name,
                        // inserted into the raise or release message format.
                        var name = string.Format("{0} {1}", data.Name, configs[i].AlarmMember.Type.GetDisplayName());
                        // Raised alarms become Warning events and cleared ones Information events,
                        // both classified as Alarm with an empty group name.
                        SummaryManager.Instance.AddRecord(info.IsAccrual ? EventType.Warning : EventType.Information, Classification.Alarm, string.Empty,
                            string.Format(info.IsAccrual ? Definition.AlarmAccrualMessageFormat : Definition.AlarmReleaseMessageFormat, name));
                    }
                }
            }

            // Copying the delegate first means the null check and the call use the same handler
            // list even if subscribers change in between; the event fires on the thread that
            // updated the data map.
            var handler = Update;
            if (changed && handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region フィールド

        private static readonly AlarmManager _instance = new AlarmManager();

        private readonly object _syncObject = new object();

        /// <summary>
        /// Keyed by (data index, alarm number 1 to 4).
        /// </summary>
        private readonly Dictionary<Tuple<int, int>, AlarmManageInfo> _alarmInfos = new Dictionary<Tuple<int, int>, AlarmManageInfo>();

        /// <summary>
        /// Null until Initialize runs; read and written only under _syncObject.
        /// </summary>
        private EntryDataConfig _entryDataConfig;

        #endregion
    }
}
