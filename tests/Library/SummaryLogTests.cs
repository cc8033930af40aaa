/*
 * Drives the summary log through the SummaryManager singleton. Records are added with a
 * RecordAdded event, commented, deleted and capped at ListMax, and the manager saves them to
 * Summary.xml, which is read back with SummaryInfo.ReadFile. Further tests cover unknown IDs,
 * which are only written to Trace, missing, broken and blocked files, and the names, images and
 * licence rules of the event types and classifications.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using NorroRio.ProjectARC.License;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Library
{
    /// <summary>
    /// The summary log through the SummaryManager singleton; each test puts back its list, its
    /// ListMax and the Summary.xml it found.
    /// </summary>
    public class SummaryLogTests : IDisposable
    {
        readonly SummaryManager _manager = SummaryManager.Instance;
        readonly string _path = DirectoryHierarchy.GetSummaryInfoFilePath();
        readonly SummaryInfo _oldInfo;
        readonly int _oldMax;
        readonly byte[] _oldFile;
        /// <summary>
        /// Field initializers run before the constructor body, so these are the folders missing
        /// before the test. The Config folder comes before its parent, and Dispose filters them
        /// lazily, so the parent is checked for emptiness only after the Config folder inside it
        /// has been removed.
        /// </summary>
        readonly string[] _missingFolders = new[] { DirectoryHierarchy.ConfigFile, Path.GetDirectoryName(DirectoryHierarchy.ConfigFile) }.Where(d => !Directory.Exists(d)).ToArray();
        readonly string _temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SummaryLogTests()
        {
            // The current info is reachable only through the private _summaryInfo field.
            _oldInfo = (SummaryInfo)typeof(SummaryManager).GetField("_summaryInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_manager);
            _oldMax = _manager.ListMax;
            // Null marks that no Summary.xml existed, so Dispose deletes any file the test wrote.
            _oldFile = File.Exists(_path) ? File.ReadAllBytes(_path) : null;
            Directory.CreateDirectory(_temp);
        }

        /// <summary>
        /// xUnit creates a new instance for every test, so this runs after each one and undoes what
        /// it changed.
        /// </summary>
        public void Dispose()
        {
            _manager.InitializeSummaryInfo(_oldInfo, _oldMax);
            if (_oldFile != null) File.WriteAllBytes(_path, _oldFile);
            else if (File.Exists(_path)) File.Delete(_path);
            // Folders the test made go again when nothing else was put there.
            foreach (var folder in _missingFolders.Where(d => Directory.Exists(d) && !Directory.EnumerateFileSystemEntries(d).Any())) Directory.Delete(folder);
            Directory.Delete(_temp, true);
        }

        [Fact]
        public void RecordsAreAddedCommentedDeletedCappedAndReadBackFromSummaryXml()
        {
            _manager.InitializeSummaryInfo(new SummaryInfo(), 3);
            var added = new System.Collections.Generic.List<SummaryRecord>();
            EventHandler<SummaryEventArgs> handler = (s, e) => added.Add(e.Record);
            // The handler is detached in finally because the singleton would otherwise keep
            // calling it in later tests.
            _manager.RecordAdded += handler;
            try
            {
                _manager.AddRecord(EventType.Warning, Classification.Alarm, "G1", "first");
                _manager.AddRecord(EventType.Error, Classification.Communicate, "G2", "second");
                _manager.AddRecord(EventType.Information, Classification.Record, "G1", "third");
                _manager.SetComment(added[1].ID, "checked");
                _manager.AddRecord(EventType.Information, Classification.Memory, "G3", "fourth");
                _manager.DeleteRecord(added[2].ID);
            }
            finally
            {
                _manager.RecordAdded -= handler;
            }

            Assert.Equal(new[] { "first", "second", "third", "fourth" }, added.Select(r => r.Content));
            // ListMax 3 dropped the oldest when the fourth came; "third" was deleted. Newest first.
            Assert.Equal(new[] { "fourth", "second" }, _manager.SummaryRecords.Select(r => r.Content).ToArray());

            // Nothing saves explicitly, yet the file reflects every change, and it lists the
            // oldest record first, the reverse of SummaryRecords.
            var read = SummaryInfo.ReadFile(_path);
            Assert.Equal(new[] { "second", "fourth" }, read.Records.Select(r => r.Content));
            var second = read.Records[0];
            Assert.Equal(added[1].ID, second.ID);
            Assert.Equal(EventType.Error, second.EventType);
            Assert.Equal(Classification.Communicate, second.Classification);
            Assert.Equal("G2", second.GroupName);
            Assert.Equal("checked", second.Comment);
            Assert.Equal(added[1].Time, second.Time);
            Assert.Equal("異状", second.EventType.GetDisplayName());
            Assert.Equal("通信状態", second.Classification.GetDisplayName());
            Assert.NotNull(second.EventType.GetImage());
        }

        [Fact]
        public void CommentOrDeleteOfAnUnknownRecordIsOnlyTraced()
        {
            _manager.InitializeSummaryInfo(new SummaryInfo(), 10);
            _manager.AddRecord(EventType.Information, Classification.OS, "", "kept");
            var listener = new StringListener();
            // Trace.Listeners is global, so the listener is removed in finally.
            Trace.Listeners.Add(listener);
            try
            {
                _manager.SetComment(Guid.NewGuid(), "lost");
                _manager.DeleteRecord(Guid.NewGuid());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // Each unknown ID yields one traced message naming InvalidOperationException with the
            // Japanese text, and no exception reaches the caller.
            Assert.Equal(2, listener.Lines.Count(l => l.Contains("InvalidOperationException") && l.Contains("の記録値が存在しません")));
            var record = SummaryInfo.ReadFile(_path).Records.Single();
            Assert.Equal("kept", record.Content);
            // An uncommented record reads back with an empty comment, not null.
            Assert.Equal(string.Empty, record.Comment);
        }

        [Fact]
        public void ReadingAMissingOrBrokenFileGivesAnEmptyInfo()
        {
            var broken = Path.Combine(_temp, "Summary.xml");
            // The XML is cut off after the opening tags, so it cannot be parsed.
            File.WriteAllText(broken, "<SummaryInfo><Records>");

            Assert.Empty(SummaryInfo.ReadFile(Path.Combine(_temp, "none.xml")).Records);
            Assert.Empty(SummaryInfo.ReadFile(broken).Records);
        }

        [Fact]
        public void WritingMakesTheFolderAndAFailedWriteThrowsFieldAccess()
        {
            var info = new SummaryInfo();
            info.Records.Add(new SummaryRecord());
            var path = Path.Combine(_temp, "Config", "Summary.xml");
            // WriteFile creates the missing Config folder under the temporary folder before
            // writing.
            info.WriteFile(path);
            Assert.Single(SummaryInfo.ReadFile(path).Records);

            // A folder in the file's place cannot be written.
            var blocked = Path.Combine(_temp, "Blocked.xml");
            Directory.CreateDirectory(blocked);
            // The failed write surfaces as FieldAccessException.
            Assert.Throws<FieldAccessException>(() => info.WriteFile(blocked));
        }

        [Fact]
        public void EventTypesAndClassificationsHaveNamesImagesAndLicenceRules()
        {
            Assert.Equal(new[] { "情報", "警告", "異状" }, new[] { EventType.Information, EventType.Warning, EventType.Error }.Select(t => t.GetDisplayName()));
            Assert.All(Enum.GetValues(typeof(EventType)).Cast<EventType>(), t => Assert.NotNull(t.GetImage()));
            // Enum.GetValues lists values in ascending order, so the ten names follow the
            // Classification values in that order.
            Assert.Equal(
                new[] { "OS", "予約", "記録値", "通信状態", "アラーム", "トレンド項目", "一覧項目", "メモリ項目", "一覧表示", "自動収集記録値" },
                Enum.GetValues(typeof(Classification)).Cast<Classification>().Select(c => c.GetDisplayName()));
            // 3 and 10 are not defined values and are refused by both lookups.
            Assert.Throws<InvalidEnumArgumentException>(() => ((EventType)3).GetDisplayName());
            Assert.Throws<InvalidEnumArgumentException>(() => ((EventType)3).GetImage());
            Assert.Throws<InvalidEnumArgumentException>(() => ((Classification)10).GetDisplayName());

            // Only AutoCollection reads the licence; the others need none.
            var license = (LicenseInfo)Activator.CreateInstance(typeof(LicenseInfo), true);
            // Alarm does not read the licence, so even null is accepted, while a fresh licence has
            // auto download off but an Operation object ready to set.
            Assert.True(Classification.Alarm.GetLicenseEnabled(null));
            Assert.False(Classification.AutoCollection.GetLicenseEnabled(license));
            license.Operation.EnabledAutoDownloadFtp = true;
            Assert.True(Classification.AutoCollection.GetLicenseEnabled(license));
        }

        /// <summary>
        /// Collects every Write and WriteLine message, so a match must fall within a single
        /// message.
        /// </summary>
        class StringListener : TraceListener
        {
            public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
            public override void Write(string message) { Lines.Add(message); }
            public override void WriteLine(string message) { Lines.Add(message); }
        }
    }
}
