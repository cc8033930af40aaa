/*
 * Keeps the latest DataEntry for each data number in one shared instance. SetDatas merges new
 * values under a lock and then raises Updated on the caller's thread. GetDatas returns a copy
 * taken under the same lock, so a reader sees either all of one update or none of it.
 */
using System;
using System.Collections.Generic;

namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// データマップ（データ番号ごとの最新データ）
    /// </summary>
    public class DataMap
    {
        #region プロパティ

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static DataMap Instance { get { return _instance; } }

        #endregion

        #region イベント

        /// <summary>
        /// データが更新されたときに発生する（更新したスレッドで発生する）
        /// </summary>
        public event EventHandler Updated;

        #endregion

        #region メソッド

        /// <summary>
        /// Private, so Instance is the only map.
        /// </summary>
        private DataMap()
        {
        }

        /// <summary>
        /// データを設定する。含まれないデータ番号のデータはそのまま残る
        /// </summary>
        /// <param name="datas">データ番号ごとのデータ</param>
        public void SetDatas(IDictionary<int, DataEntry> datas)
        {
            lock (_syncObject)
            {
                foreach (var data in datas)
                {
                    // Overwrites the entry for each given number; numbers not given keep their
                    // earlier value, and nothing is ever removed.
                    _datas[data.Key] = data.Value;
                }
            }

            // Raised after the lock is released, so handlers do not run while it is held.
            var handler = Updated;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// データ番号ごとの最新データの複製を取得する
        /// </summary>
        public IDictionary<int, DataEntry> GetDatas()
        {
            lock (_syncObject)
            {
                // Copies the dictionary, not the entries; later SetDatas calls replace entries in
                // _datas, not in this copy.
                return new Dictionary<int, DataEntry>(_datas);
            }
        }

        #endregion

        #region フィールド

        private static readonly DataMap _instance = new DataMap();

        private readonly object _syncObject = new object();

        private readonly Dictionary<int, DataEntry> _datas = new Dictionary<int, DataEntry>();

        #endregion
    }
}
