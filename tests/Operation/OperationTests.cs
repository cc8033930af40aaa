/*
 * Drives the Operation main window and its summary search dialog through their private controls.
 * The constructor sets a free licence and keeps the current summary file bytes, or notes that
 * there are none. It then writes a nine-record log to the summary path and only after that builds
 * and shows the main form, so the form starts with those records; Dispose undoes each of these
 * steps. Tests reach controls with reflection via Get, press buttons with PerformClick and pump
 * the message queue with Application.DoEvents, so the handlers have run before anything is
 * asserted. The nine records are arranged so that exactly A and B pass the conditions set by
 * OpenSearchWithConditions, which lets the search, double-click and next/previous tests predict
 * the selected row.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.ComponentOne.Controls;
using NorroRio.ProjectARC.License;
using NorroRio.ProjectARC.Operation;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Operation
{
    /// <summary>
    /// Operation program: the main window as its start builds it, and the summary search dialog it opens.
    /// </summary>
    public class OperationTests : IDisposable
    {
        /// <summary>
        /// All records fall on this one day and differ only in hour and minute, which keeps the
        /// time window of the search easy to trace.
        /// </summary>
        static readonly DateTime Day = new DateTime(2024, 5, 1);

        readonly string _summaryPath = DirectoryHierarchy.GetSummaryInfoFilePath();
        readonly string _productDirectory = Path.Combine(DirectoryHierarchy.ProgramDataDirectory, AppConfigUtil.ProductName);
        readonly bool _productDirectoryExisted;
        readonly byte[] _oldSummary;
        readonly SummaryForm _form;

        // Two records (A, B) meet every condition of SearchAll; each other one fails exactly one.
        readonly SummaryRecord A = Rec(EventType.Error, 11, 0, Classification.Communicate, "G1", "timeout", "check cable");
        readonly SummaryRecord B = Rec(EventType.Warning, 10, 0, Classification.Communicate, "G1", "timeout A", "check");
        /// <summary>
        /// NotContent fails only the content condition, since "lost" does not contain "time"; at
        /// 10:40 it lies between B at 10:00 and A at 11:00, which the nearest-match test relies on.
        /// </summary>
        readonly SummaryRecord NotContent = Rec(EventType.Error, 10, 40, Classification.Communicate, "G1", "lost", "check");

        public OperationTests()
        {
            TestLicense.Set(LicenseType.Free);

            // Both values are taken before the file is written, so Dispose can tell whether to
            // restore the old bytes, delete only the file, or delete the product directory.
            _productDirectoryExisted = Directory.Exists(_productDirectory);
            _oldSummary = File.Exists(_summaryPath) ? File.ReadAllBytes(_summaryPath) : null;
            var info = new SummaryInfo();
            info.Records.AddRange(new[]
            {
                Rec(EventType.Error, 9, 0, Classification.Communicate, "G1", "timeout", "check"),
                B,
                Rec(EventType.Information, 10, 15, Classification.Communicate, "G1", "timeout", "check"),
                Rec(EventType.Error, 10, 20, Classification.Alarm, "G1", "timeout", "check"),
                Rec(EventType.Warning, 10, 30, Classification.Communicate, "G2", "timeout", "check"),
                NotContent,
                Rec(EventType.Error, 10, 50, Classification.Communicate, "G1", "timeout", ""),
                A,
                Rec(EventType.Error, 12, 0, Classification.Communicate, "G1", "timeout", "check"),
            });
            // The file is written before CreateMainForm so the main window starts with these nine
            // records, as SummaryWindow_ListsTheLogNewestFirst counts.
            info.WriteFile(_summaryPath);

            _form = Program.CreateMainForm();
            _form.Show();
            // Lets the messages posted while showing the form be handled before a test reads the
            // grid.
            Application.DoEvents();
        }

        public void Dispose()
        {
            _form.Close();
            // Replaces the SummaryManager singleton's records with an empty log so records from
            // this test do not reach the next one.
            SummaryManager.Instance.InitializeSummaryInfo(new SummaryInfo(), 5000);
            // Clears the static _license field of LicenseUtil so that the free licence, and the
            // FTP flag one test switches on, do not carry into later tests.
            typeof(LicenseUtil).GetField("_license", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (_oldSummary != null)
            {
                File.WriteAllBytes(_summaryPath, _oldSummary);
            }
            else if (!_productDirectoryExisted)
            {
                // The product directory is deleted recursively only when there was no old file and
                // the directory did not exist before the constructor ran.
                Directory.Delete(_productDirectory, true);
            }
            else
            {
                // Otherwise the directory was already there, and only the file written by the
                // constructor is removed.
                File.Delete(_summaryPath);
            }
        }

        /// <summary>
        /// Each record gets a fresh Guid, so rows can be found by ID; the time is Day plus the hour
        /// and minute, for example hour 10 and minute 40 give 10:40 on Day.
        /// </summary>
        static SummaryRecord Rec(EventType type, int hour, int minute, Classification classification, string group, string content, string comment)
        {
            return new SummaryRecord(Guid.NewGuid(), type, Day.AddHours(hour).AddMinutes(minute), classification, group, content, comment);
        }

        static T Get<T>(object owner, string name)
        {
            // Reads a private instance field by name; GetField returns null for a wrong name, so a
            // misspelt control name fails here with a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        FlexGridEx SummaryGrid { get { return Get<FlexGridEx>(_form, "summaryViewFlexGridEx"); } }

        /// <summary>
        /// Column 0 of each summary row carries the record's Guid as user data; this reads it for
        /// the current row.
        /// </summary>
        Guid SelectedID { get { return (Guid)SummaryGrid.GetUserData(SummaryGrid.Row, 0); } }

        SummarySearchForm OpenSearch()
        {
            Get<Button>(_form, "searchButton").PerformClick();
            Application.DoEvents();
            // The dialog is found among the forms owned by the main window; Last takes the most
            // recently added one.
            return _form.OwnedForms.OfType<SummarySearchForm>().Last();
        }

        /// <summary>Sets the conditions under which exactly A and B match; the end time is before the start time.</summary>
        SummarySearchForm OpenSearchWithConditions()
        {
            var dialog = OpenSearch();
            Get<CheckBox>(dialog, "infomationCheckBox").Checked = false;
            Get<CheckBox>(dialog, "warningCheckBox").Checked = true;
            Get<CheckBox>(dialog, "errorCheckBox").Checked = true;
            foreach (var name in new[] { "startTimeCheckBox", "endTimeCheckBox", "classificationCheckBox", "groupNameCheckBox", "contentCheckBox", "commentCheckBox" })
            {
                Get<CheckBox>(dialog, name).Checked = true;
            }
            Get<DateTimePicker>(dialog, "startTimeDateTimePicker").Value = Day.AddHours(11.5);
            // The end time is set two hours before the start time on purpose; the search uses the
            // window 9:30 to 11:30, which keeps out the records at 9:00 and 12:00.
            Get<DateTimePicker>(dialog, "endTimeDateTimePicker").Value = Day.AddHours(9.5);
            Get<ComboBox>(dialog, "classificationComboBox").Text = Classification.Communicate.GetDisplayName();
            Get<TextBox>(dialog, "groupNameTextBox").Text = "G1";
            // "time" is found inside "timeout" and "timeout A" but not inside "lost", which is
            // what excludes NotContent.
            Get<TextBox>(dialog, "contentTextBox").Text = "time";
            Get<TextBox>(dialog, "commentTextBox").Text = "check";
            return dialog;
        }

        void Press(SummarySearchForm dialog, string button)
        {
            Get<Button>(dialog, button).PerformClick();
            Application.DoEvents();
        }

        void SelectSummary(SummaryRecord record)
        {
            var grid = SummaryGrid;
            // Searches only the rows below the fixed header rows, and First throws if the record
            // is not in the grid; Equals compares the record's ID with the boxed Guid in the user
            // data.
            grid.Row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).First(r => record.ID.Equals(grid.GetUserData(r, 0)));
        }

        [Fact]
        public void SummaryWindow_ListsTheLogNewestFirst()
        {
            var grid = SummaryGrid;
            // One row per record written in the constructor.
            Assert.Equal(grid.Rows.Fixed + 9, grid.Rows.Count);
            var times = Enumerable.Range(grid.Rows.Fixed, 9).Select(r => (DateTime)grid.GetData(r, 1)).ToList();
            Assert.Equal(times.OrderByDescending(t => t), times);
            // Row Fixed holds the 12:00 record, so A at 11:00 is the second data row when the grid
            // is sorted newest first.
            int rowA = grid.Rows.Fixed + 1;
            Assert.Equal(A.ID, grid.GetUserData(rowA, 0));
            // Columns 0 to 4 hold type, time, classification display name, group and content,
            // checked in that order.
            Assert.Equal(new object[] { EventType.Error, A.Time, Classification.Communicate.GetDisplayName(), "G1", "timeout" },
                         Enumerable.Range(0, 5).Select(c => grid.GetData(rowA, c)).ToArray());
        }

        [Fact]
        public void SummaryWindow_ShowsAnAddedRecordAtTheTop()
        {
            // The grid is read right after AddRecord with no DoEvents, so the new record must
            // already be shown in the top row.
            SummaryManager.Instance.AddRecord(EventType.Warning, Classification.Memory, "G3", "added");
            Assert.Equal(SummaryGrid.Rows.Fixed + 10, SummaryGrid.Rows.Count);
            Assert.Equal("added", SummaryGrid.GetData(SummaryGrid.Rows.Fixed, 4));
        }

        [Fact]
        public void SearchDialog_OpensWithKeptConditionsLicensedClassificationsAndHiddenResults()
        {
            // The main window keeps the search conditions in this private object; changing it
            // before opening shows that the dialog is filled from it.
            var config = Get<SummarySearchConfig>(_form, "_summarySearchConfig");
            config.SearchWarning = false;
            config.SearchGroupName = true;
            config.GroupNameValue = "G1";
            var dialog = OpenSearch();
            Assert.Same(_form, dialog.Owner);
            Assert.False(Get<CheckBox>(dialog, "warningCheckBox").Checked);
            Assert.True(Get<CheckBox>(dialog, "groupNameCheckBox").Checked);
            Assert.Equal("G1", Get<TextBox>(dialog, "groupNameTextBox").Text);
            var combo = Get<ComboBox>(dialog, "classificationComboBox");
            // Under the free licence every Classification except AutoCollection is offered, in
            // enum order.
            var expected = Enum.GetValues(typeof(Classification)).Cast<Classification>().Where(c => c != Classification.AutoCollection);
            Assert.Equal(expected.Select(c => c.GetDisplayName()), combo.Items.Cast<object>().Select(combo.GetItemText));
            // The result list stays hidden until a search is run.
            Assert.False(Get<FlexGridEx>(dialog, "resultListFlexGridEx").Visible);
        }

        [Fact]
        public void SearchDialog_OffersAutoCollectionWhenTheLicenceAllowsFtpDownload()
        {
            // Switching on FTP auto download in the licence info adds AutoCollection to the list,
            // making 10 entries.
            LicenseUtil.Info.Operation.EnabledAutoDownloadFtp = true;
            var dialog = OpenSearch();
            Assert.Equal(10, Get<ComboBox>(dialog, "classificationComboBox").Items.Count);
        }

        [Fact]
        public void SearchAll_ShowsTheMatchesNewestFirstAndKeepsTheSwappedTimes()
        {
            var dialog = OpenSearchWithConditions();
            Press(dialog, "allSearchButton");

            var results = Get<FlexGridEx>(dialog, "resultListFlexGridEx");
            Assert.True(results.Visible);
            var ids = Enumerable.Range(results.Rows.Fixed, results.Rows.Count - results.Rows.Fixed).Select(r => results.GetUserData(r, 0));
            // A at 11:00 comes before B at 10:00, newest first, and no other row appears.
            Assert.Equal(new object[] { A.ID, B.ID }, ids);
            Assert.Equal("timeout", results.GetData(results.Rows.Fixed, 2));
            var config = Get<SummarySearchConfig>(_form, "_summarySearchConfig");
            // The kept conditions hold the swapped pair: start 9:30 and end 11:30.
            Assert.Equal(Day.AddHours(9.5), config.StartTimeValue);
            Assert.Equal(Day.AddHours(11.5), config.EndTimeValue);
        }

        [Fact]
        public void SearchAll_WithNoEventTypeCheckedFindsNothing()
        {
            var dialog = OpenSearch();
            foreach (var name in new[] { "infomationCheckBox", "warningCheckBox", "errorCheckBox" })
            {
                Get<CheckBox>(dialog, name).Checked = false;
            }
            Press(dialog, "allSearchButton");
            var results = Get<FlexGridEx>(dialog, "resultListFlexGridEx");
            // With no event type checked, only the fixed header rows remain.
            Assert.Equal(results.Rows.Fixed, results.Rows.Count);
        }

        [Fact]
        public void DoubleClickingAMatch_SelectsItInTheSummaryWindow()
        {
            var dialog = OpenSearchWithConditions();
            Press(dialog, "allSearchButton");
            var results = Get<FlexGridEx>(dialog, "resultListFlexGridEx");
            // The second result row is B.
            results.Row = results.Rows.Fixed + 1;
            // There is no PerformClick for a double-click, so the public handler is called
            // directly with the result grid as sender.
            dialog.ResultListFlexGridEx_DoubleClick(results, EventArgs.Empty);
            Assert.Equal(B.ID, SelectedID);
        }

        [Fact]
        public void NextAndPrevious_StepThroughTheMatchesAndWrap()
        {
            var dialog = OpenSearchWithConditions();
            // Next moves down the newest-first list from A to B, then past the last match back to
            // A; Previous runs the other way, wrapping from A to B and returning from B to A.
            SelectSummary(A);
            Press(dialog, "nextButton");
            Assert.Equal(B.ID, SelectedID);
            Press(dialog, "nextButton");
            Assert.Equal(A.ID, SelectedID);
            Press(dialog, "previousButton");
            Assert.Equal(B.ID, SelectedID);
            Press(dialog, "previousButton");
            Assert.Equal(A.ID, SelectedID);
        }

        [Fact]
        public void NextAndPrevious_FromARowThatIsNoMatch_GoToTheNearestOlderOrNewerMatch()
        {
            var dialog = OpenSearchWithConditions();
            // From 10:40, the next older match is B and the next newer match is A.
            SelectSummary(NotContent);
            Press(dialog, "nextButton");
            Assert.Equal(B.ID, SelectedID);
            SelectSummary(NotContent);
            Press(dialog, "previousButton");
            Assert.Equal(A.ID, SelectedID);
        }

        [Fact]
        public void NextAndPrevious_WithNoRowSelected_GoToTheNewestOrOldestMatch()
        {
            var dialog = OpenSearchWithConditions();
            // Row -1 means no summary row is selected; Next then takes the first match from the
            // top, A, and Previous takes the last one, B.
            SummaryGrid.Row = -1;
            Press(dialog, "nextButton");
            Assert.Equal(A.ID, SelectedID);
            SummaryGrid.Row = -1;
            Press(dialog, "previousButton");
            Assert.Equal(B.ID, SelectedID);
        }
    }
}
