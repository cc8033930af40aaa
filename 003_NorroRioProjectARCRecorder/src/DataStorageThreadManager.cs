/*
 * Holds one DataMemoryWorker per group, keyed by group number, in a single shared instance.
 * Initialize stops running workers before rebuilding the table. The status form looks workers up
 * through it, and Program stops them all on exit.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// グループ毎のデータメモリ記録を管理する
    /// </summary>
    public class DataStorageThreadManager
    {
        /// <summary> 唯一のインスタンス </summary>
        static readonly DataStorageThreadManager _instance = new DataStorageThreadManager();

        /// <summary> グループ番号毎の記録 </summary>
        readonly Dictionary<int, DataMemoryWorker> _workers = new Dictionary<int, DataMemoryWorker>();

        /// <summary> インスタンスを取得する </summary>
        public static DataStorageThreadManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 記録をグループ毎に作り直す（データ項目の無いグループには作らない）
        /// </summary>
        /// <param name="config">グループ構成</param>
        public void Initialize(EntryGroupConfig config)
        {
            // Stopping first means no thread of a replaced worker keeps writing after that worker
            // is dropped.
            StopAll();
            _workers.Clear();
            // Groups with no items get no worker, so lookups for them return null.
            foreach (var group in config.Groups.Where(r => r.EntryDatas.Count > 0))
            {
                // Add throws if two groups share a GroupIndex.
                _workers.Add(group.GroupIndex, new DataMemoryWorker(group));
            }
        }

        /// <summary>
        /// グループの記録を取得する（無ければ null）
        /// </summary>
        /// <param name="groupIndex">グループ番号</param>
        public DataMemoryWorker GetDataMemoryWorker(int groupIndex)
        {
            DataMemoryWorker worker;
            return _workers.TryGetValue(groupIndex, out worker) ? worker : null;
        }

        /// <summary>
        /// 全ての記録を停止する
        /// </summary>
        public void StopAll()
        {
            foreach (var worker in _workers.Values)
            {
                // Called with a null owner; workers that are already stopped return at once.
                worker.Stop(null);
            }
        }
    }
}
