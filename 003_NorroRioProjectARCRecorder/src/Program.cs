/*
 * Starts the recorder. It sets the culture from app configuration, loads the licence, builds the
 * main window through Start and runs Exit when the message loop ends. Start loads the summary,
 * group and memory settings, creates one worker per group, sets up alarms and begins periodic
 * communication with a simulated device. Exit stops the workers and then the communication.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NorroRio.Communication;
using NorroRio.ProjectARC.License;
using NorroRio.ProjectARC.Recorder.Recording;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// レコーダーの起動
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The formatting culture and the UI culture use the same configured name.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(AppConfigUtil.Culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(AppConfigUtil.Culture);

            // Without a valid licence the program shows why and ends.
            try
            {
                // The licence is looked up at the root of the drive the program runs from, with
                // the trailing backslash removed, so "C:\" becomes "C:".
                LicenseUtil.Load(Path.GetPathRoot(Application.StartupPath).TrimEnd('\\'));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AppConfigUtil.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The finally block runs Exit even if Start or the form throws, so recording threads
            // and communication are stopped.
            try
            {
                Application.Run(Start());
            }
            finally
            {
                Exit();
            }
        }

        /// <summary>
        /// 概要記録・グループ構成・データメモリ設定を読み込み、グループ毎の記録を作り、
        /// 模擬装置の定周期通信を始めて、主画面（グループ状態画面）を返す。
        /// </summary>
        public static GroupStatusManagerForm Start()
        {
            SummaryManager.Instance.InitializeSummaryInfo(
                SummaryInfo.ReadFile(DirectoryHierarchy.GetSummaryInfoFilePath()), LicenseUtil.Info.Recorder.GetRegisterTrendSamples());

            var groups = EntryGroupConfig.Load();
            // Workers are created before communication starts and stay stopped until a user starts
            // them.
            DataStorageThreadManager.Instance.Initialize(groups);

            // The merged list has one item per data number across all groups, and it is shared by
            // the alarms, the communication and the data map manager.
            var entries = groups.GetEntryDataConfig();
            AlarmManager.Instance.Initialize(entries);
            var device = new SimulatedDevice(1);
            PeriodicCommunication.Instance.Start(
                new InitializeParams(device.Slave, device, TimeSpan.Zero, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1)),
                entries, new DataMapManager(entries));

            return new GroupStatusManagerForm(groups, () => true);
        }

        /// <summary>
        /// 全グループの記録と定周期通信を止める
        /// </summary>
        public static void Exit()
        {
            // Waits for each recording thread to end before communication is stopped.
            DataStorageThreadManager.Instance.StopAll();
            PeriodicCommunication.Instance.Stop();
        }
    }
}
