/*
 * Holds the search window's conditions. There is one flag per event type, all on by default. Each
 * of the other criteria has an on/off flag, off by default, beside its value. The times default to
 * today through tomorrow at midnight, and the texts default to empty strings rather than null.
 */
using System;

namespace NorroRio.ProjectARC.Operation
{
  /// <summary>
  /// サマリ情報の検索条件。
  /// </summary>
  public class SummarySearchConfig
  {
    public bool SearchInformation { get; set; } = true;
    public bool SearchWarning { get; set; } = true;
    public bool SearchError { get; set; } = true;

    public bool SearchStartTime { get; set; }
    public bool SearchEndTime { get; set; }
    public bool SearchClassification { get; set; }
    public bool SearchGroupName { get; set; }
    public bool SearchContent { get; set; }
    public bool SearchComment { get; set; }

    /// <summary>
    /// DateTimePicker が受け付ける日時 (1753年以降) を初期値とする。
    /// </summary>
    public DateTime StartTimeValue { get; set; } = DateTime.Today;
    public DateTime EndTimeValue { get; set; } = DateTime.Today.AddDays(1);

    public string ClassificationValue { get; set; } = string.Empty;
    public string GroupNameValue { get; set; } = string.Empty;
    public string ContentValue { get; set; } = string.Empty;
    public string CommentValue { get; set; } = string.Empty;
  }
}
