/*
 * Starts the operation program. It sets visual styles, applies the configured culture to the UI
 * thread, loads the license tied to the drive the program runs from, then builds and runs the
 * summary form. If the license fails to load, its message is shown and the program ends before any
 * form exists. The main form is built only after the summary manager is filled from the summary
 * file and the license's recorder trend samples.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NorroRio.ProjectARC.License;

namespace NorroRio.ProjectARC.Operation
{
  /// <summary>
  /// 操作プログラムの開始点。
  /// </summary>
  public static class Program
  {
    /// <summary>
    /// 地域設定とライセンスを読み込み、サマリ画面を実行する。
    /// </summary>
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      // Both cultures are set before any form is created, so number and date formatting and
      // resource lookup follow AppConfigUtil.Culture.
      Thread.CurrentThread.CurrentCulture = new CultureInfo(AppConfigUtil.Culture);
      Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

      try
      {
        // ライセンスのハッシュはアプリケーションのあるドライブ (例: "C:") に結び付く
        LicenseUtil.Load(Path.GetPathRoot(Application.StartupPath).TrimEnd('\\'));
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AppConfigUtil.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      Application.Run(CreateMainForm());
    }

    /// <summary>
    /// サマリ情報を読み込み、メイン画面を生成する。
    /// </summary>
    /// <returns>サマリ画面</returns>
    public static SummaryForm CreateMainForm()
    {
      // This must run before the form is constructed, because the SummaryForm constructor reads
      // SummaryManager.Instance.SummaryRecords; it also needs LicenseUtil.Info, which exists only
      // after a successful Load.
      SummaryManager.Instance.InitializeSummaryInfo(SummaryInfo.ReadFile(DirectoryHierarchy.GetSummaryInfoFilePath()),
                                                    LicenseUtil.Info.Recorder.GetRegisterTrendSamples());
      return new SummaryForm();
    }
  }
}
