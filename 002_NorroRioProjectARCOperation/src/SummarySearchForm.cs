/*
 * Lets the user enter conditions for searching the shared summary records and either list every
 * match or step to the previous or next match relative to the row selected in the owning
 * SummaryForm. Conditions go from the controls into the held SummarySearchConfig through
 * ReflectSearchConfig, and SearchRecords then filters SummaryManager.Instance.SummaryRecords by
 * them, returning the matches newest first. The result list shows that sequence and keeps each
 * record's ID on its first column. Every navigation path ends by setting SearchID and raising
 * Search, so subscribers read SearchID inside their handler to find the record to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRio.ProjectARC;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NorroRio.ProjectARC.Extentions;
using NorroRio.ProjectARC.License;
using NorroRio.Extensions;

namespace NorroRio.ProjectARC.Operation
{
  /// <summary>
  /// サマリ情報検索画面。
  /// </summary>
  public partial class SummarySearchForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// 検索したサマリ情報のイベント種類列インデックス
    /// </summary>
    const int EventTypeColumn = 0;

    /// <summary>
    /// 検索したサマリ情報の日時列インデックス
    /// </summary>
    const int TimeColumn = 1;

    /// <summary>
    /// 検索したサマリ情報の内容列インデックス
    /// </summary>
    const int ContentColumn = 2;

    /// <summary>
    /// サマリ検索条件。
    /// </summary>
    private SummarySearchConfig _summarySearchConfig;

    /// <summary>
    /// 表示した検索結果
    /// </summary>
    private IEnumerable<SummaryRecord> _searchRecords;

    /// <summary>
    /// 検索ボタンのクリックにより検索を実行したサマリのID。
    /// </summary>
    public Guid SearchID { get; private set; }

    /// <summary>
    /// サマリ情報検索フォームを初期化する。
    /// </summary>
    /// <param name="summarySearchConfig">サマリ情報検索条件</param>
    public SummarySearchForm(SummarySearchConfig summarySearchConfig)
    {
      this.InitializeComponent();
      // The config is kept in a field because each button handler writes the current control
      // values back into it before searching, and the same object is used to fill the controls
      // here.
      this._summarySearchConfig = summarySearchConfig;
      this.Initialize(this._summarySearchConfig);
    }

    /// <summary>
    /// 初期化を行う。
    /// </summary>
    private void Initialize(SummarySearchConfig summarySearchConfig)
    {
      // Layout runs first so the classification combo box already has its data source before
      // InitializeDisplay assigns the saved classification text to it.
      this.InitializeLayout();
      this.InitializeDisplay(summarySearchConfig);
    }

    /// <summary>
    /// レイアウトの初期化を行う。
    /// </summary>
    private void InitializeLayout()
    {
      // Minimum and maximum are set to the same compact size, which locks the form at
      // search-conditions-only height; AllSearchButton_Click relaxes both limits when it reveals
      // the result list.
      this.MinimumSize = new System.Drawing.Size(763, 234);
      this.MaximumSize = this.MinimumSize;
      this.Size = this.MinimumSize;
      this.resultListLabel.Visible = false;
      this.resultListFlexGridEx.Visible = false;

      // 分類名のコンボボックスを設定
      var targetClassifications = Enum.GetValues(typeof(Classification))
                                          .Cast<Classification>()
                                          .Where(r => r.GetLicenseEnabled(LicenseUtil.Info));
      // Only Classification values that GetLicenseEnabled accepts for LicenseUtil.Info are
      // offered, each shown by its display name.
      this.classificationComboBox.ApplyDataSource(targetClassifications, r => r.GetDisplayName());

      //イベント種類のデータソースを生成
      this.resultListFlexGridEx.Cols[EventTypeColumn].DataMap = GetMap<EventType, string>(item => item.GetDisplayName());
      // Column 0 stores raw EventType values; the DataMap turns each into its display name and the
      // ImageMap into its image, and DisplayEnum.Both below draws the text and the image together
      // in one cell.
      this.resultListFlexGridEx.Cols[EventTypeColumn].ImageMap = GetMap<EventType, Image>(item => item.GetImage());
      this.resultListFlexGridEx.Cols[EventTypeColumn].StyleDisplay.Display = DisplayEnum.Both;
    }

    /// <summary>
    /// Builds a lookup holding one entry per value that Enum.GetValues returns for T1, with the
    /// converter's output as the value; T1 must be an enum type or Enum.GetValues throws.
    /// </summary>
    private Dictionary<T1, T2> GetMap<T1, T2>(Func<T1, T2> converter)
    {
      Dictionary<T1, T2> source = new Dictionary<T1, T2>();
      foreach (T1 item in Enum.GetValues(typeof(T1)))
      {
        // Dictionary.Add throws ArgumentException on a repeated key, so an enum declaring two
        // names with the same underlying value would make this throw.
        source.Add(item, converter.Invoke(item));
      }
      return source;
    }

    /// <summary>
    /// 旧の検索条件の表示を行う。
    /// </summary>
    private void InitializeDisplay(SummarySearchConfig summarySearchConfig)
    {
      // Restores the conditions of an earlier search, so the form reopens with the same check
      // boxes and values that ReflectSearchConfig last stored.
      this.infomationCheckBox.Checked = summarySearchConfig.SearchInformation;
      this.warningCheckBox.Checked = summarySearchConfig.SearchWarning;
      this.errorCheckBox.Checked = summarySearchConfig.SearchError;

      this.startTimeCheckBox.Checked = summarySearchConfig.SearchStartTime;
      this.endTimeCheckBox.Checked = summarySearchConfig.SearchEndTime;

      this.classificationCheckBox.Checked = summarySearchConfig.SearchClassification;
      this.groupNameCheckBox.Checked = summarySearchConfig.SearchGroupName;
      this.contentCheckBox.Checked = summarySearchConfig.SearchContent;
      this.commentCheckBox.Checked = summarySearchConfig.SearchComment;

      // DateTimePicker.Value throws ArgumentOutOfRangeException when the value falls outside the
      // picker's MinDate to MaxDate range.
      this.startTimeDateTimePicker.Value = summarySearchConfig.StartTimeValue;
      this.endTimeDateTimePicker.Value = summarySearchConfig.EndTimeValue;
      this.classificationComboBox.Text = summarySearchConfig.ClassificationValue;
      this.groupNameTextBox.Text = summarySearchConfig.GroupNameValue;
      this.contentTextBox.Text = summarySearchConfig.ContentValue;
      this.commentTextBox.Text = summarySearchConfig.CommentValue;
    }

    /// <summary>
    /// Pairs each enum value with the converter's text, in the order Enum.GetValues returns them,
    /// which is sorted by underlying value rather than declaration order.
    /// </summary>
    private IEnumerable<Tuple<T, string>> CreateDataSource<T>(Func<T, string> converter)
    {
      List<Tuple<T, string>> results = new List<Tuple<T, string>>();
      foreach (T item in Enum.GetValues(typeof(T)))
      {
        results.Add(Tuple.Create(item, converter.Invoke(item)));
      }
      return results;
    }

    /// <summary>
    /// 画面に入力された内容を検索条件に反映する。
    /// </summary>
    private void ReflectSearchConfig()
    {
      // Copies every control value into the held config; each search handler calls this first so
      // that SearchRecords filters on what is on screen now.
      this._summarySearchConfig.SearchInformation = this.infomationCheckBox.Checked;
      this._summarySearchConfig.SearchWarning = this.warningCheckBox.Checked;
      this._summarySearchConfig.SearchError = this.errorCheckBox.Checked;

      this._summarySearchConfig.SearchStartTime = this.startTimeCheckBox.Checked;
      this._summarySearchConfig.SearchEndTime = this.endTimeCheckBox.Checked;
      this._summarySearchConfig.SearchClassification = this.classificationCheckBox.Checked;
      this._summarySearchConfig.SearchGroupName = this.groupNameCheckBox.Checked;
      this._summarySearchConfig.SearchContent = this.contentCheckBox.Checked;
      this._summarySearchConfig.SearchComment = this.commentCheckBox.Checked;

      //開始日時を終了日時が開始日時より大きい場合は、交換する
      if (this.startTimeDateTimePicker.Value <= this.endTimeDateTimePicker.Value)
      {
        // The pickers are compared so the stored range is always ascending, for example start
        // 10:00 and end 09:00 are stored as start 09:00 and end 10:00; the pickers themselves keep
        // showing what the user typed.
        this._summarySearchConfig.StartTimeValue = this.startTimeDateTimePicker.Value;
        this._summarySearchConfig.EndTimeValue = this.endTimeDateTimePicker.Value;
      }
      else
      {
        this._summarySearchConfig.StartTimeValue = this.endTimeDateTimePicker.Value;
        this._summarySearchConfig.EndTimeValue = this.startTimeDateTimePicker.Value;
      }
      // The combo box Text is stored rather than a selected item, so a value typed by hand is kept
      // and later used as a substring in SearchRecords.
      this._summarySearchConfig.ClassificationValue = this.classificationComboBox.Text;
      this._summarySearchConfig.GroupNameValue = this.groupNameTextBox.Text;
      this._summarySearchConfig.ContentValue = this.contentTextBox.Text;
      this._summarySearchConfig.CommentValue = this.commentTextBox.Text;
    }

    /// <summary>
    /// 検索結果の一覧を更新する。
    /// </summary>
    private void UpdateSearchResult(IEnumerable<SummaryRecord> searchRecords)
    {
      // BeginUpdate and EndUpdate hold back repainting while every row is rewritten, so the grid
      // redraws once at the end.
      this.resultListFlexGridEx.BeginUpdate();
      int row = this.resultListFlexGridEx.Rows.Fixed;
      // Shrinking Rows.Count to the fixed header rows drops every data row from the previous
      // search before the new rows are appended.
      this.resultListFlexGridEx.Rows.Count = row;

      foreach (var searchRecord in searchRecords)
      {
        this.resultListFlexGridEx.Rows.Count += 1;
        // The record ID is kept as user data on column 0 so ResultListFlexGridEx_DoubleClick can
        // read it back from the clicked row.
        resultListFlexGridEx.SetUserData(row, EventTypeColumn, searchRecord.ID);
        resultListFlexGridEx.SetData(row, EventTypeColumn, searchRecord.EventType);
        resultListFlexGridEx.SetData(row, TimeColumn, searchRecord.Time);
        resultListFlexGridEx.SetData(row, ContentColumn, searchRecord.Content);
        row++;
      }
      this.resultListFlexGridEx.EndUpdate();
    }

    /// <summary>
    /// 条件に一致するサマリ情報を探し出す。
    /// </summary>
    /// <param name="summarySearchConfig">保守サマリ情報の検索条件</param>
    /// <returns>条件に一致するサマリ情報。</returns>
    private IEnumerable<SummaryRecord> SearchRecords(SummarySearchConfig summarySearchConfig)
    {
      // Starts from every record held by SummaryManager.Instance and narrows it down step by step.
      IEnumerable<SummaryRecord> searchRecords = SummaryManager.Instance.SummaryRecords;

      // The three event-type filters are combined as a union into a new list, so when none of the
      // three boxes is checked the result is empty whatever the other conditions are.
      var typeRecords = new List<SummaryRecord>();
      if (summarySearchConfig.SearchInformation)
      {
        typeRecords.AddRange(searchRecords.Where(item => item.EventType == EventType.Information));
      }
      if (summarySearchConfig.SearchWarning)
      {
        typeRecords.AddRange(searchRecords.Where(item => item.EventType == EventType.Warning));
      }
      if (summarySearchConfig.SearchError)
      {
        typeRecords.AddRange(searchRecords.Where(item => item.EventType == EventType.Error));
      }
      searchRecords = typeRecords;

      //開始日時
      if (summarySearchConfig.SearchStartTime)
      {
        // The one-second margin makes the bound inclusive with slack: start 10:00:00 becomes
        // 09:59:59, so a record at 09:59:59 still passes.
        DateTime targetTime = summarySearchConfig.StartTimeValue.AddSeconds(-1);
        searchRecords = searchRecords.Where(item => targetTime <= item.Time);
      }

      //終了日時
      if (summarySearchConfig.SearchEndTime)
      {
        // Likewise end 18:00:00 becomes 18:00:01, so a record stamped 18:00:01 is still included.
        DateTime targetTime = summarySearchConfig.EndTimeValue.AddSeconds(1);
        searchRecords = searchRecords.Where(item => item.Time <= targetTime);
      }

      //分類名
      if (summarySearchConfig.SearchClassification)
      {
        // String.Contains is an ordinal, case-sensitive substring test, and an empty search value
        // matches every record, so a checked condition with an empty box filters nothing out.
        searchRecords = searchRecords.Where(item => item.Classification.GetDisplayName().Contains(summarySearchConfig.ClassificationValue));
      }

      //グループ名
      if (summarySearchConfig.SearchGroupName)
      {
        searchRecords = searchRecords.Where(item => item.GroupName.Contains(summarySearchConfig.GroupNameValue));
      }

      //操作内容
      if (summarySearchConfig.SearchContent)
      {
        searchRecords = searchRecords.Where(item => item.Content.Contains(summarySearchConfig.ContentValue));
      }
      if (summarySearchConfig.SearchComment)
      {
        searchRecords = searchRecords.Where(item => item.Comment.Contains(summarySearchConfig.CommentValue));
      }

      // The Where filters and this sort run lazily and reread the config each time the sequence is
      // enumerated, so every Any, First or Last call by the handlers repeats the filtering and
      // sorting; OrderByDescending is stable, so records with equal times stay in information,
      // warning, error order.
      return searchRecords.OrderByDescending(item => item.Time);
    }

    #region イベントメソッド

    /// <summary>
    /// 前のボタンをクリックした時の処理。
    /// </summary>
    private void PreviousButton_Click(object sender, EventArgs e)
    {
      // The owner's grid is read for the selected row, with the record ID as user data on column 0
      // and the time as data on column 1.
      var owner = this.Owner as SummaryForm;

      //画面に入力された検索データを検索条件に反映する。
      this.ReflectSearchConfig();

      //検索を再実行する。
      this._searchRecords = SearchRecords(_summarySearchConfig);

      // With no matches nothing is raised and SearchID keeps its earlier value.
      if (this._searchRecords.Any() == false)
      {
        //検索結果が存在しない場合は終了する
        return;
      }

      //表示している行が存在する場合
      if (0 < owner.summaryViewFlexGridEx.Row)
      {
        //選択行からIDを探す
        var rowID = (Guid)owner.summaryViewFlexGridEx.GetUserData(owner.summaryViewFlexGridEx.Row, 0);
        // The search result is newest first, so stepping back through it moves toward newer
        // records.
        if (this._searchRecords.Any(r => r.ID == rowID))
        {
          //一致する場合は前のIDを取得する
          SummaryRecord selectedRecord = this._searchRecords.Last(r => r.ID == rowID);
          // When the selected record has no predecessor, the code wraps to Last(), the oldest
          // match.
          SummaryRecord previousRecord = this._searchRecords.PrevOrDefault(selectedRecord);
          if (previousRecord == null)
          {
            //存在しない場合は、最後の行をキーにして検索する
            previousRecord = this._searchRecords.Last();
          }
          SearchID = previousRecord.ID; //前行のIDを設定
          this.OnSearch(new EventArgs());
          return;
        }
        else
        {
          //一致しない場合は、選択行と同じか直近の時刻の行を探す(画面リサイズに対応して一致する行無しも探す)
          DateTime dateTime = (DateTime)owner.summaryViewFlexGridEx.GetData(owner.summaryViewFlexGridEx.Row,
                                                                          1);
          // The selected row is not a match, so the nearest match at or after its time is taken:
          // with matches 12:00, 11:00, 10:00 and a selected time of 10:30, the filter keeps 12:00
          // and 11:00 and Last() gives 11:00; if the selected time is newer than every match, the
          // code falls back to the oldest.
          IEnumerable<SummaryRecord> filterd = this._searchRecords.Where(r => dateTime <= r.Time);
          SummaryRecord searchedRecord = null;
          if (filterd.Any())
          {
            searchedRecord = filterd.Last();
          }
          if (searchedRecord == null)
          {
            //対応するデータが存在しない
            searchedRecord = this._searchRecords.Last();
          }
          this.SearchID = searchedRecord.ID;
          this.OnSearch(new EventArgs());
          return;
        }
      }
      else
      {
        //表示している検索結果が一行も無い状態
        if (this._searchRecords.Any())
        {
          // With no row selected in the owner, the oldest match is shown.
          this.SearchID = this._searchRecords.Last().ID; //最下行の要素を取得して再表示する
          this.OnSearch(new System.EventArgs());
        }
      }
    }

    /// <summary>
    /// 次のボタンをクリックした時の処理。
    /// </summary>
    private void NextButton_Click(object sender, EventArgs e)
    {
      // Mirrors PreviousButton_Click in the other direction: stepping forward through the
      // newest-first result moves toward older records.
      var owner = this.Owner as SummaryForm;
      this.ReflectSearchConfig();

      //検索を再実行する。
      this._searchRecords = SearchRecords(_summarySearchConfig);

      if (this._searchRecords.Any() == false)
      {
        //検索結果が存在しない場合は終了する
        return;
      }

      //表示している行が存在する場合
      if (0 < owner.summaryViewFlexGridEx.Row)
      {
        //選択行からIDを探す
        var rowID = (Guid)owner.summaryViewFlexGridEx.GetUserData(owner.summaryViewFlexGridEx.Row, 0);
        if (this._searchRecords.Any(r => r.ID == rowID))
        {
          //一致する場合は次のIDを取得する
          SummaryRecord selectedRecord = this._searchRecords.First(r => r.ID == rowID);
          // When the selected record is the last match, the code wraps to First(), the newest
          // match.
          SummaryRecord nextRecord = this._searchRecords.NextOrDefault(selectedRecord);
          if (nextRecord == null)
          {
            //存在しない場合は、先頭の行をキーにして検索する
            nextRecord = this._searchRecords.First();
          }
          SearchID = nextRecord.ID; //次行のIDを設定
          this.OnSearch(new EventArgs());
          return;
        }
        else
        {
          //一致しない場合は、選択行と同じか直近の時刻の行を探す(画面リサイズに対応して一致する行無しも探す)
          DateTime dateTime = (DateTime)owner.summaryViewFlexGridEx.GetData(owner.summaryViewFlexGridEx.Row,
                                              1);
          // Takes the nearest match at or before the selected time: with matches 12:00, 11:00,
          // 10:00 and a selected time of 10:30, the filter keeps 10:00 and First() gives it; if
          // every match is newer than the selected time, the newest match is used.
          IEnumerable<SummaryRecord> filterd = this._searchRecords.Where(r => r.Time <= dateTime);
          SummaryRecord searchedRecord = null;
          if (filterd.Any())
          {
            searchedRecord = filterd.First();
          }
          if (searchedRecord == null)
          {
            //対応する過去のデータが存在しない
            searchedRecord = this._searchRecords.First();
          }
          this.SearchID = searchedRecord.ID;
          this.OnSearch(new EventArgs());
          return;
        }
      }
      else
      {
        //表示している検索結果が一行も無い状態
        this.SearchID = this._searchRecords.First().ID; //先頭の要素を取得して再表示する
        // With no row selected in the owner, the newest match is shown.
        this.OnSearch(new System.EventArgs());
      }
    }

    /// <summary>
    /// 検索結果表示フィールドのダブルクリック時の処理。
    /// </summary>
    public void ResultListFlexGridEx_DoubleClick(object sender, EventArgs e)
    {
      int row = resultListFlexGridEx.Row;
      // Rows below Rows.Fixed are header rows and carry no record ID, so a double-click on them
      // raises nothing.
      if (row >= this.resultListFlexGridEx.Rows.Fixed)
      {
        SearchID = (Guid)this.resultListFlexGridEx.GetUserData(row, EventTypeColumn); //サマリID
        this.OnSearch(new EventArgs());
      }
    }

    /// <summary>
    /// 全検索ボタンをクリックした時の処理。
    /// </summary>
    private void AllSearchButton_Click(object sender, EventArgs e)
    {
      // The result list is revealed only on the first full search; later clicks keep whatever size
      // the user has given the form.
      if (this.resultListLabel.Visible == false || this.resultListFlexGridEx.Visible == false)
      {
        int minHeight = 445;
        // The maximum size becomes the bounds of the screen showing the form, so the form can now
        // be resized up to full screen.
        this.MaximumSize = new Size(Screen.GetBounds(this).Width, Screen.GetBounds(this).Height);
        this.MinimumSize = new Size(764, minHeight);
        this.Size = this.MinimumSize;
        this.resultListLabel.Visible = true;
        this.resultListFlexGridEx.Visible = true;
      }

      //検索条件を検索フォームから読み込む
      this.ReflectSearchConfig();

      //サマリ情報から検索条件に一致するサマリ情報を取り出して検索結果一覧に表示する
      this._searchRecords = this.SearchRecords(_summarySearchConfig);
      // The same newest-first sequence kept in _searchRecords fills the grid, so the list order
      // matches the order the previous and next buttons step through.
      this.UpdateSearchResult(this._searchRecords);
    }

    /// <summary>
    /// 検索を開始した後に発生する処理のデリゲートを定義する。
    /// </summary>
    public event EventHandler<EventArgs> Search;

    /// <summary>
    /// 検索を開始した後に発生する処理。
    /// </summary>
    protected virtual void OnSearch(EventArgs e)
    {
      // Handlers run synchronously, so SearchID already holds the chosen record's ID while each
      // subscriber runs.
      if (this.Search != null)
      {
        this.Search(this, e);
      }
    }

    #endregion
  }
}
