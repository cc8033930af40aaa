/*
 * Shows one grid row per configured recording group, with its name, an alarm marker and the state
 * of its data memory worker, and lets the user start or stop the worker of the selected row. The
 * constructor fills the grid from the group config, then UpdateEnabled sets the buttons from the
 * selected row's worker state. Each group record is stored as user data in the name column, and
 * every handler looks the worker up again from that record's GroupIndex. Worker status events and
 * AlarmManager updates refresh the grid while the form is open, and these subscriptions are
 * removed when it closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Extentions;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// グループの状態管理フォーム
    /// </summary>
    public partial class GroupStatusManagerForm : Form
    {
        #region 列定義

        /// <summary> 行ヘッダーの列 定数 </summary>
        int RowHeaderColumn = 0;

        /// <summary> グループ名の列 定数 </summary>
        int GroupNameColumn = 1;

        /// <summary> 警報状態の列 定数 </summary>
        int AlarmSatusColumn = 2;

        /// <summary> データメモリ状態の列 定数 </summary>
        int MemoryStatusColumn = 3;

        #endregion

        /// <summary> グループ設定 </summary>
        EntryGroupConfig _entryGroupConfig;

        /// <summary> 設定の反映処理デリゲート </summary>
        Func<bool> _reflectConfig;

        /// <summary>
        /// GroupStatusManagerFormクラスのデフォルトコンストラクタ
        /// </summary>
        /// <param name="entryGroupConfig">グループ設定</param>
        /// <param name="reflectConfig">反映処理デリゲート</param>
        public GroupStatusManagerForm(EntryGroupConfig entryGroupConfig, Func<bool> reflectConfig)
        {
            // The controls must exist before Initialize writes into the grid, so this call comes
            // first.
            InitializeComponent();

            _entryGroupConfig = entryGroupConfig;
            _reflectConfig = reflectConfig;

            Initialize(_entryGroupConfig);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="entryGroupConfig">グループ設定</param>
        private void Initialize(EntryGroupConfig entryGroupConfig)
        {
            // Layout runs before display so the row numbers and image alignment are already in
            // place. UpdateEnabled must follow InitializeDisplay because it reads the group record
            // that InitializeDisplay stores in the selected row.
            InitializeLayout();
            InitializeDisplay(entryGroupConfig);

            UpdateEnabled();
            // Subscribed after the grid is filled, so an alarm update finds group rows to mark.
            // GroupStatusManagerForm_FormClosed removes this handler.
            AlarmManager.Instance.Update += Instance_Update;
        }

        /// <summary>
        /// レイアウト初期化
        /// </summary>
        private void InitializeLayout()
        {
            // 行選択色の定義
            statusFlexGridEx.InitializeRowSelectColorStyle(Color.LightCyan);

            // 列項目の初期設定
            // 状態列のグリッド内配置
            statusFlexGridEx.Cols[MemoryStatusColumn].Style.ImageAlign = C1.Win.C1FlexGrid.ImageAlignEnum.Scale;

            // 行ヘッダー
            // 1始まりにする
            int no = 1;
            // Numbers every non-fixed row, not just the rows that get a group. With the designer's
            // 11 rows and, say, one fixed row, rows 1 to 10 get numbers 1 to 10.
            for (int row = statusFlexGridEx.Rows.Fixed; row < statusFlexGridEx.Rows.Count; row++)
            {
                // 項番を設定する
                statusFlexGridEx.SetData(row, RowHeaderColumn, no);
                no++;
            }
        }

        /// <summary>
        /// 初期表示
        /// </summary>
        /// <param name="entryGroupConfig">グループ設定</param>
        private void InitializeDisplay(EntryGroupConfig entryGroupConfig)
        {
            // 固定行数以降を初期化
            int row = statusFlexGridEx.Rows.Fixed;
            // Groups fill rows in list order, starting at the first non-fixed row.
            // UpdateAlarmStatusArea walks the same list in the same order to find a group's row.
            foreach (EntryGroupConfigRecord entryGroupConfigRecord in entryGroupConfig.Groups)
            {
                // グループ
                statusFlexGridEx.SetUserData(row, GroupNameColumn, entryGroupConfigRecord);
                // The record kept as user data is what the button, selection and status handlers
                // read back to find the worker. The cell text is only the name that is shown.
                statusFlexGridEx.SetData(row, GroupNameColumn, entryGroupConfigRecord.GroupName);

                // A null result means there is no worker for this group index, and the row is then
                // hidden below.
                DataMemoryWorker worker = DataStorageThreadManager.Instance.GetDataMemoryWorker(entryGroupConfigRecord.GroupIndex);

                // データメモリ状態
                if (worker != null)
                {
                    // The state name goes into user data and the state picture into the cell. Each
                    // worker found here is subscribed to, and a FormClosed lambda that captures
                    // that same worker later removes the subscription.
                    statusFlexGridEx.SetUserData(row, MemoryStatusColumn, worker.Status.GetDisplayName());
                    statusFlexGridEx.SetCellImage(row, MemoryStatusColumn, worker.Status.GetImage());

                    // データメモリを監視して状態の変化をここで検知するイベント
                    worker.StatusChanged += DataMemoryConfigRecord_StatusChanged;

                    // フォームを消す際に登録したイベントを削除する
                    FormClosed += (senderObject, eventArgs) => worker.StatusChanged -= DataMemoryConfigRecord_StatusChanged;
                }
                // データメモリ処理が無い場合は非表示
                else
                {
                    // The hidden row still holds its group record. Because the worker lookup
                    // returns null, UpdateEnabled and the button handlers do nothing for it.
                    statusFlexGridEx.Rows[row].Visible = false;
                }

                // The row advances for hidden rows too, which keeps each row index aligned with
                // its position in the group list.
                row++;
            }

            // 警報状態
            UpdateAlarmStatusArea();
        }

        /// <summary>
        /// 操作ボタン状態更新
        /// </summary>
        private void UpdateEnabled()
        {
            // Uses the grid's current row. A row without a group record, or whose group has no
            // worker, leaves both buttons as they were.
            int row = statusFlexGridEx.Row;

            object entryGroupConfigRecord = statusFlexGridEx.GetUserData(row, GroupNameColumn);
            if (entryGroupConfigRecord != null && entryGroupConfigRecord is EntryGroupConfigRecord)
            {
                EntryGroupConfigRecord entryGroupConfigRecordConvert = entryGroupConfigRecord as EntryGroupConfigRecord;

                bool isEnabledStart = false;

                DataMemoryWorker worker = DataStorageThreadManager.Instance.GetDataMemoryWorker(entryGroupConfigRecordConvert.GroupIndex);
                if (worker != null)
                {
                    DataMemoryStatus dataMemoryStatus = worker.Status;

                    // 状態が停止状態の場合は開始ボタンを使用可能状態にする
                    if (dataMemoryStatus == DataMemoryStatus.Stop)
                    {
                        isEnabledStart = true;
                    }

                    // Play is enabled only in the Stop state, and Stop in every other state. Once
                    // a worker is found, the two buttons are therefore always opposite.
                    playToolButton.Enabled = isEnabledStart;
                    stopToolButton.Enabled = !isEnabledStart;
                }
            }
        }

        /// <summary>
        /// 警報状態エリア更新
        /// </summary>
        private void UpdateAlarmStatusArea()
        {
            // 先にクリアしておく
            int rowFrom = statusFlexGridEx.Rows.Fixed;
            int rowTo = statusFlexGridEx.Rows.Count - rowFrom;

            // Resets the alarm column of the data rows before the current alarm list is applied.
            statusFlexGridEx.Clear(C1.Win.C1FlexGrid.ClearFlags.Style,
                rowFrom, AlarmSatusColumn, rowTo, AlarmSatusColumn);

            // Only alarms whose IsAccrual flag is set mark rows. For each such alarm, every group
            // whose EntryDatas contain the alarm's EntryDataIndex gets the accrual image in its
            // row.
            foreach (AlarmManageInfo alarmInfoItem in AlarmManager.Instance.AlarmInfoList)
            {
                // 継続状態フラグがONの場合のみ
                if (alarmInfoItem.IsAccrual)
                {
                    // 固定行数以降を初期化
                    int row = statusFlexGridEx.Rows.Fixed;
                    foreach (EntryGroupConfigRecord entryGroupConfigRecord in _entryGroupConfig.Groups)
                    {
                        // 記録項目として存在するか確認する
                        bool hasEntryData = entryGroupConfigRecord.EntryDatas.Any(item => item.DataIndex == alarmInfoItem.EntryDataIndex);
                        // 警報状態
                        bool isEmpty = statusFlexGridEx.GetCellImage(row, AlarmSatusColumn) == null;
                        if (hasEntryData)
                        {
                            // Because of the empty check, a row already marked by an earlier alarm
                            // keeps its image. For example, two accruing alarms on data items of
                            // the same group set the image once.
                            if (isEmpty)
                            {
                                statusFlexGridEx.SetCellImage(row, AlarmSatusColumn, Properties.Resources.Alarm_Accrual);
                            }
                        }

                        // The counter advances once per group, in the same order InitializeDisplay
                        // used, hidden rows included.
                        row++;
                    }
                }
            }
        }

        /// <summary>
        /// 「開始」ボタンクリック
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void PlayToolButton_Click(object sender, EventArgs e)
        {
            int row = statusFlexGridEx.Row;

            string s = statusFlexGridEx.GetDataDisplay(row, GroupNameColumn);
            object entryGroupConfigRecord = statusFlexGridEx.GetUserData(row, GroupNameColumn);
            if (entryGroupConfigRecord != null && entryGroupConfigRecord is EntryGroupConfigRecord)
            {
                EntryGroupConfigRecord entryGroupConfigRecordConvert = entryGroupConfigRecord as EntryGroupConfigRecord;
                if (entryGroupConfigRecordConvert != null)
                {
                    DataMemoryWorker worker = DataStorageThreadManager.Instance.GetDataMemoryWorker(entryGroupConfigRecordConvert.GroupIndex);
                    if (worker != null)
                    {
                        // Starts the selected group's worker, passing this form and the record.
                        // UpdateEnabled then sets the buttons from the worker's new state.
                        worker.Start(this, entryGroupConfigRecordConvert);
                        UpdateEnabled();
                    }
                }
            }
        }

        /// <summary>
        /// 「停止」ボタンクリック
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void StopToolButton_Click(object sender, EventArgs e)
        {
            int row = statusFlexGridEx.Row;

            string s = statusFlexGridEx.GetDataDisplay(row, GroupNameColumn);
            object entryGroupConfigRecord = statusFlexGridEx.GetUserData(row, GroupNameColumn);
            if (entryGroupConfigRecord != null && entryGroupConfigRecord is EntryGroupConfigRecord)
            {
                EntryGroupConfigRecord entryGroupConfigRecordConvert = entryGroupConfigRecord as EntryGroupConfigRecord;
                if (entryGroupConfigRecordConvert != null)
                {
                    DataMemoryWorker worker = DataStorageThreadManager.Instance.GetDataMemoryWorker(entryGroupConfigRecordConvert.GroupIndex);
                    if (worker != null)
                    {
                        // Stop is passed this form, as Start is. The buttons are recomputed right
                        // after, and again by the StatusChanged handler if the worker raises it.
                        worker.Stop(this);
                        UpdateEnabled();
                    }
                }
            }
        }

        /// <summary>
        /// 状態フレックスグリッドEXクリック
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void StatusFlexGridEx_Click(object sender, EventArgs e)
        {
            // A click may change the selected row, so the buttons are recomputed for the row now
            // selected.
            UpdateEnabled();
        }

        /// <summary>
        /// 状態フレックスグリッドEXキーアップ
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void StatusFlexGridEx_KeyUp(object sender, KeyEventArgs e)
        {
            // 「↑」「↓」キー検知
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                // Up and Down move the row selection from the keyboard, so the buttons follow the
                // newly selected row.
                UpdateEnabled();
            }
        }

        /// <summary>
        /// データメモリ状態変更
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void DataMemoryConfigRecord_StatusChanged(object sender, DataMemoryStatusChangedEventArgs e)
        {
            // Refreshes the state cells of every group row, not only the worker that raised the
            // event, because the sender is not used. UpdateEnabled runs once for each row that has
            // a worker.
            for (int row = statusFlexGridEx.Rows.Fixed; row < statusFlexGridEx.Rows.Count; row++)
            {
                object entryGroupConfigRecord = statusFlexGridEx.GetUserData(row, GroupNameColumn);
                if (entryGroupConfigRecord != null && entryGroupConfigRecord is EntryGroupConfigRecord)
                {
                    EntryGroupConfigRecord entryGroupConfigRecordConvert = entryGroupConfigRecord as EntryGroupConfigRecord;

                    DataMemoryWorker worker = DataStorageThreadManager.Instance.GetDataMemoryWorker(entryGroupConfigRecordConvert.GroupIndex);
                    if (worker != null)
                    {
                        // データメモリ状態
                        statusFlexGridEx.SetUserData(row, MemoryStatusColumn, worker.Status.GetDisplayName());
                        statusFlexGridEx.SetCellImage(row, MemoryStatusColumn, worker.Status.GetImage());

                        UpdateEnabled();
                    }
                }
            }
        }

        /// <summary>
        /// 状態フレックスグリッドEXマウスカーソルが別のセル内にくるとき
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void StatusFlexGridEx_MouseEnterCell(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }

        /// <summary>
        /// 警報状態更新
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void Instance_Update(object sender, EventArgs e)
        {
            // The refresh is wrapped so it can be marshalled to the form's thread when needed.
            MethodInvoker callback = () =>
            {
                // 警報状態更新
                UpdateAlarmStatusArea();
            };

            if (this.InvokeRequired)
            {
                // When called off the UI thread, BeginInvoke queues the refresh on the form's
                // thread without waiting for it. On the UI thread it runs at once.
                this.BeginInvoke(callback);
            }
            else
            {
                callback();
            }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void GroupStatusManagerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing the handler stops AlarmManager.Instance from calling into a closed form.
            // The worker StatusChanged handlers are removed separately by the lambdas added in
            // InitializeDisplay.
            AlarmManager.Instance.Update -= Instance_Update;
        }
    }
}
