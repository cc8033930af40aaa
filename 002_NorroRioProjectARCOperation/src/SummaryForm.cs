/*
 * The main window lists summary records in a grid and keeps it in step with the shared
 * SummaryManager. The constructor maps the first column's event-type values to display names and
 * icons, fills the grid and subscribes to RecordAdded; closing the form unsubscribes again. Each
 * refresh rebuilds every data row from a copy of the records and stores each record's ID as that
 * row's user data in the first column. The search button opens a modeless search window, and all
 * such windows share one search-condition object. Their Search event selects the first row whose
 * stored ID equals the ID that was found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace NorroRio.ProjectARC.Operation
{
  /// <summary>
  /// サマリ画面 (メイン画面)。
  /// </summary>
  public partial class SummaryForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// サマリ情報のイベント種類列インデックス (ユーザーデータにIDを持つ)
    /// </summary>
    const int EventTypeColumn = 0;

    /// <summary>
    /// 検索条件。画面を閉じるまで保持する。
    /// </summary>
    private readonly SummarySearchConfig _summarySearchConfig = new SummarySearchConfig();

    /// <summary>
    /// サマリ画面を初期化する。
    /// </summary>
    public SummaryForm()
    {
      this.InitializeComponent();
      // The DataMap shows the GetDisplayName text while the cell value stays the EventType, so the
      // ImageMap below can key on the same value.
      this.summaryViewFlexGridEx.Cols[EventTypeColumn].DataMap = Enum.GetValues(typeof(EventType)).Cast<EventType>().ToDictionary(r => r, r => r.GetDisplayName());
      this.summaryViewFlexGridEx.Cols[EventTypeColumn].ImageMap = Enum.GetValues(typeof(EventType)).Cast<EventType>().ToDictionary(r => r, r => (Image)r.GetImage());
      // Both shows the mapped image and the text together in each type cell.
      this.summaryViewFlexGridEx.Cols[EventTypeColumn].StyleDisplay.Display = DisplayEnum.Both;
      this.UpdateSummaryView();
      SummaryManager.Instance.RecordAdded += this.SummaryManager_RecordAdded;
    }

    /// <summary>
    /// サマリ情報の一覧を最新順に表示する。
    /// </summary>
    private void UpdateSummaryView()
    {
      // BeginUpdate and EndUpdate suspend repainting while all rows are rebuilt.
      this.summaryViewFlexGridEx.BeginUpdate();
      int row = this.summaryViewFlexGridEx.Rows.Fixed;
      // Cutting the count back to the fixed header rows removes all data rows; rows are then added
      // one per record.
      this.summaryViewFlexGridEx.Rows.Count = row;
      // ToList copies the records before any grid row is written.
      foreach (var record in SummaryManager.Instance.SummaryRecords.ToList())
      {
        this.summaryViewFlexGridEx.Rows.Count += 1;
        // SummarySearchForm_Search matches against the ID stored here as user data.
        this.summaryViewFlexGridEx.SetUserData(row, EventTypeColumn, record.ID);
        this.summaryViewFlexGridEx.SetData(row, EventTypeColumn, record.EventType);
        // Columns 1 to 4 are the date-time, classification, group and content columns set up in
        // the designer's ColumnInfo.
        this.summaryViewFlexGridEx.SetData(row, 1, record.Time);
        this.summaryViewFlexGridEx.SetData(row, 2, record.Classification.GetDisplayName());
        this.summaryViewFlexGridEx.SetData(row, 3, record.GroupName);
        this.summaryViewFlexGridEx.SetData(row, 4, record.Content);
        row++;
      }
      this.summaryViewFlexGridEx.EndUpdate();
    }

    #region イベントメソッド

    /// <summary>
    /// サマリ情報が追加された時の処理。
    /// </summary>
    private void SummaryManager_RecordAdded(object sender, SummaryEventArgs e)
    {
      // The whole grid is rebuilt for each added record, not just the new row, so the row order
      // always follows SummaryRecords.
      this.UpdateSummaryView();
    }

    /// <summary>
    /// 検索ボタンをクリックした時の処理。
    /// </summary>
    private void SearchButton_Click(object sender, EventArgs e)
    {
      // Every click opens a new search window, but all of them edit the same _summarySearchConfig,
      // so the conditions carry over between searches.
      var searchForm = new SummarySearchForm(this._summarySearchConfig);
      searchForm.Search += this.SummarySearchForm_Search;
      // Show with an owner keeps the window modeless and above the summary form.
      searchForm.Show(this);
    }

    /// <summary>
    /// 検索画面で検索された時の処理。検索されたサマリの行を選択する。
    /// </summary>
    private void SummarySearchForm_Search(object sender, EventArgs e)
    {
      // The sender is cast to SummarySearchForm, so this handler fits only that form's Search
      // event.
      var searchID = ((SummarySearchForm)sender).SearchID;
      for (int row = this.summaryViewFlexGridEx.Rows.Fixed; row < this.summaryViewFlexGridEx.Rows.Count; row++)
      {
        // Rows are scanned top to bottom and the first match is selected; if no row matches, the
        // current selection stays.
        if (searchID.Equals(this.summaryViewFlexGridEx.GetUserData(row, EventTypeColumn)))
        {
          this.summaryViewFlexGridEx.Row = row;
          return;
        }
      }
    }

    /// <summary>
    /// 画面を閉じた時の処理。
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      // Removing the handler drops the singleton's reference to this form, so records added later
      // don't refresh a closed form.
      SummaryManager.Instance.RecordAdded -= this.SummaryManager_RecordAdded;
      base.OnFormClosed(e);
    }

    #endregion
  }
}
