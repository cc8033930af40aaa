/*
 * Keeps the single, process-wide list of summary records, caps its length, writes it to the
 * summary file after each change and notifies listeners of additions. All reads and changes of the
 * record list happen under one lock. The file is rewritten inside that lock, so writes follow the
 * order of the changes. SummaryRecords returns a newest-first copy. Failures in adding, commenting
 * or deleting are caught and sent to the trace log instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorroRio.ProjectARC
{
    /// <summary> 概要記録を管理するクラスです。 </summary>
    public class SummaryManager
    {
        #region プロパティ

        /// <summary>
        /// インスタンスを取得します。
        /// </summary>
        public static SummaryManager Instance { get { return _instance; } }
        /// <summary>
        /// Created by the static initializer, and the constructor is private, so Instance is the
        /// only instance.
        /// </summary>
        private static SummaryManager _instance = new SummaryManager();

        private SummaryInfo _summaryInfo;

        /// <summary>
        /// Scratch list that SummaryRecords refills under the lock, so reversing it leaves the
        /// stored order untouched.
        /// </summary>
        private List<SummaryRecord> _tempRecords;

        private readonly object _syncObject = new object();

        public IEnumerable<SummaryRecord> SummaryRecords
        {
            get
            {
                // A copy of the shared list is returned; the shared list is refilled on every read,
                // so callers need not copy it before another read or a concurrent add.
                lock (_syncObject)
                {
                    // 最新のデータを先頭にして返却
                    _tempRecords.Clear();

                    _tempRecords.AddRange(_summaryInfo.Records);
                    // Records are appended at the end, so reversing puts the newest first.
                    _tempRecords.Reverse();
                    return _tempRecords.ToList();
                }
            }
        }

        /// <summary>
        /// 5000 until InitializeSummaryInfo sets it to the buffer sample count.
        /// </summary>
        public int ListMax { get; set; }
        #endregion

        #region イベント

        /// <summary>
        /// 概要記録が追加されたときに発生します。
        /// </summary>
        public event EventHandler<SummaryEventArgs> RecordAdded;

        /// <summary>
        /// 概要記録の追加時に呼び出されます。
        /// </summary>
        /// <param name="e">追加された記録を含む <see cref="SummaryEventArgs"/></param>
        protected virtual void OnRecordAdded(SummaryEventArgs e)
        {
            if (this.RecordAdded != null)
                this.RecordAdded(this, e);
        }

        #endregion

        #region コンストラクタ

        private SummaryManager()
        {
            _summaryInfo = new SummaryInfo();
            _tempRecords = new List<SummaryRecord>();
            ListMax = 5000;
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 概要を初期化します。
        /// </summary>
        /// <param name="info">概要情報</param>
        /// <param name="bufferSampleCount">トレンドグラフのサンプリング数</param>
        public void InitializeSummaryInfo(SummaryInfo info, int bufferSampleCount)
        {
            // The new list is not trimmed here; AddRecord trims it on the next addition.
            _summaryInfo = info;
            ListMax = bufferSampleCount;
        }

        /// <summary>
        /// 概要記録を追加します。
        /// </summary>
        /// <param name="eventType">イベントの種類</param>
        /// <param name="classification">分類</param>
        /// <param name="groupName">グループ名</param>
        /// <param name="message">メッセージ</param>
        public void AddRecord(EventType eventType, Classification classification, string groupName, string message)
        {
            // Each record gets a new Guid as its ID, the current local time and an empty comment;
            // SetComment and DeleteRecord look records up by that ID.
            this.AddRecord(new SummaryRecord(Guid.NewGuid(), eventType, DateTime.Now, classification, groupName, message, string.Empty));
        }

        /// <summary>
        /// 概要記録を表すインスタンスを追加します。
        /// </summary>
        /// <param name="record">概要記録を表す SummaryRecord のインスタンス</param>
        private void AddRecord(SummaryRecord record)
        {
            try
            {
                // Trimming, appending and writing the file happen under one lock. RecordAdded is
                // raised after the lock is released, and only if none of these steps threw.
                lock (_syncObject)
                {
                    #region 記録数を ListMax 以内に制限

                    // 最大数を超える場合の処理
                    if (_summaryInfo.Records.Count >= this.ListMax)
                    {
                        // 超えた件数分を先頭から削除する
                        var overRange = _summaryInfo.Records.Count - this.ListMax + 1;  // 余分な記録数
                        // Removes the oldest records so the count is ListMax after the append.
                        // Example: ListMax 5000 with 5000 stored gives overRange 1. With ListMax
                        // 0, overRange exceeds the count and RemoveRange throws, which the catch
                        // logs, and the record is not added.
                        _summaryInfo.Records.RemoveRange(0, overRange);                 // 余分な記録の削除
                    }

                    #endregion

                    // 記録の追加
                    _summaryInfo.Records.Add(record);

                    // 結果の書き込み
                    this.Write();
                }

                // 追加イベントの通知
                this.OnRecordAdded(new SummaryEventArgs(record));       // 追加事象
            }
            catch (Exception ex)
            {
                // Only the stack trace text is logged, and the exception is not passed on to the
                // caller.
                NorroRio.Log.TraceLog.TraceError(ex.StackTrace);
            }
        }

        /// <summary>
        /// コメントを設定します。
        /// </summary>
        /// <param name="id">概要記録の自己識別子</param>
        /// <param name="comment">概要記録のコメント</param>
        /// <remarks>
        /// 指定された id に対する概要記録が見つからない場合は、InvalidOperationException 型の例外をトレースログに記録する。
        /// </remarks>
        public void SetComment(Guid id, string comment)
        {
            try
            {
                lock (_syncObject)
                {
                    // Find returns the first record with this ID or null, so if two records shared
                    // an ID only the first would change.
                    var record = _summaryInfo.Records.Find(item => item.ID == id);
                    if (record != null)
                    {
                        record.Comment = comment;
                        this.Write();
                    }
                    else
                    {
                        throw new InvalidOperationException(Properties.Resources.Summary_NotExistenceRecordMessageFormat);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.TraceLog.TraceError(ex);
            }
        }

        /// <summary>
        /// 概要記録を削除します。
        /// </summary>
        /// <param name="id">概要記録の自己識別子</param>
        /// <remarks>
        /// 指定された id に対する概要記録が見つからない場合は、InvalidOperationException 型の例外をトレースログに記録する。
        /// </remarks>
        public void DeleteRecord(Guid id)
        {
            try
            {
                lock (_syncObject)
                {
                    var record = _summaryInfo.Records.Find(item => item.ID == id);
                    if (record != null)
                    {
                        _summaryInfo.Records.Remove(record);
                        this.Write();
                    }
                    else
                    {
                        throw new InvalidOperationException(Properties.Resources.Summary_NotExistenceRecordMessageFormat);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.TraceLog.TraceError(ex);
            }
        }

        private void Write()
        {
            // Rewrites the summary file at the path from DirectoryHierarchy with the whole current
            // record list; every caller holds _syncObject.
            _summaryInfo.WriteFile(DirectoryHierarchy.GetSummaryInfoFilePath());
        }
        #endregion
    }
}
