/*
 * Opens the data memory settings window for a group when a row of the status grid is
 * double-clicked. Among the windows this form owns, it keeps at most one per group and brings an
 * existing one to the front instead.
 */
using System;
using System.Linq;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// グループの状態管理フォーム（データメモリ設定画面を開く）
    /// </summary>
    public partial class GroupStatusManagerForm
    {
        /// <summary>
        /// 読み込み時にダブルクリックを登録する
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnLoad(EventArgs e)
        {
            statusFlexGridEx.DoubleClick += StatusFlexGridEx_DoubleClick;
            // The handler is attached before base.OnLoad raises the Load event.
            base.OnLoad(e);
        }

        /// <summary>
        /// 状態フレックスグリッドEXダブルクリック：その行のグループのデータメモリ設定を開く
        /// （既に開いていれば前面に出す）
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void StatusFlexGridEx_DoubleClick(object sender, EventArgs e)
        {
            // Rows below Rows.Fixed are header rows and are ignored.
            if (statusFlexGridEx.Row < statusFlexGridEx.Rows.Fixed) return;
            var record = statusFlexGridEx.GetUserData(statusFlexGridEx.Row, GroupNameColumn) as EntryGroupConfigRecord;
            var worker = record == null ? null : DataStorageThreadManager.Instance.GetDataMemoryWorker(record.GroupIndex);
            // Rows without a group record, and groups without a worker because they have no items,
            // open nothing.
            if (worker == null) return;

            // Only windows owned by this form are searched; Show(this) below makes each new window
            // owned by it.
            var opened = OwnedForms.OfType<DataMemoryConfigForm>().FirstOrDefault(r => r.GroupIndex == record.GroupIndex);
            if (opened != null)
            {
                opened.Activate();
                return;
            }
            new DataMemoryConfigForm(record, worker).Show(this);
        }
    }
}
