/*
 * Checks the Recorder's group status window: which groups its grid lists and shows, how the status
 * and alarm columns follow the data, and how the play and stop buttons drive group 1's worker. The
 * first test saves a third group with no memory settings into the entry configuration before the
 * start, so the program loads it together with the groups Load returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorroRio.IO;
using NorroRio.ProjectARC.Recorder;
using NorroRio.ProjectARC.Recorder.Recording;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Recorder
{
    public class GroupStatusWindowTests : RecorderTestBase
    {
        [Fact]
        public void ListsGroupsWithMemoryStatusAndAlarm_AndHidesGroupWithoutWorker()
        {
            var config = EntryGroupConfig.Load();
            config.Groups.Add(new EntryGroupConfigRecord { GroupIndex = 3, GroupName = "Empty" });
            Directory.CreateDirectory(Path.GetDirectoryName(DirectoryHierarchy.GetEntryConfigFilePath()));
            XmlFileSerializer.Serialize(DirectoryHierarchy.GetEntryConfigFilePath(), config, FileMode.Create);

            StartProgram();

            Assert.Equal(new object[] { "Group 1", "Group 2", "Empty" }, new[] { Grid.GetData(1, 1), Grid.GetData(2, 1), Grid.GetData(3, 1) });
            Assert.Equal(DataMemoryStatus.Stop.GetDisplayName(), Grid.GetUserData(1, 3));
            Assert.NotNull(Grid.GetCellImage(2, 3));
            // Group 3 has no saved memory settings and so no worker, which is why its row is
            // hidden while group 2's row stays visible.
            Assert.True(Grid.Rows[2].Visible);
            Assert.False(Grid.Rows[3].Visible);

            // Item 1 (group 1) has an upper limit alarm; group 2's items have none.
            Func<bool, Dictionary<int, DataEntry>> values = on => new Dictionary<int, DataEntry>
            {
                { 1, DataEntry.Create(on ? 95 : 50, DataStatus.Normal, AlarmStatus.Create(on, AlarmInfo.ComputerH), AlarmStatus.Empty, AlarmStatus.Empty, AlarmStatus.Empty) },
            };
            SetDataMap(values(false));
            // Column 2 holds the alarm image, and it stays empty while item 1 is at 50 with its
            // alarm off.
            PumpUntil(() => Grid.GetCellImage(1, 2) == null);
            Assert.Null(Grid.GetCellImage(1, 2));
            // The polling is already stopped, so the map is written directly to switch item 1's
            // upper limit alarm on.
            DataMap.Instance.SetDatas(values(true));
            PumpUntil(() => Grid.GetCellImage(1, 2) != null);
            Assert.NotNull(Grid.GetCellImage(1, 2));
            Assert.Null(Grid.GetCellImage(2, 2));
        }

        [Fact]
        public void StartAndStop_RecordTheSelectedGroup_AndTheRowFollows()
        {
            WriteMemoryConfig(1);
            StartProgram();
            var play = Field<ToolStripButton>(Form, "playToolButton");
            var stop = Field<ToolStripButton>(Form, "stopToolButton");
            var worker = DataStorageThreadManager.Instance.GetDataMemoryWorker(1);

            SelectRow(1);
            Assert.True(play.Enabled);
            Assert.False(stop.Enabled);

            // The status, the row text and the buttons are asserted straight after the handler
            // returns, without pumping messages.
            Call(Form, "PlayToolButton_Click", play, EventArgs.Empty);
            Assert.Equal(DataMemoryStatus.Recording, worker.Status);
            Assert.Equal(DataMemoryStatus.Recording.GetDisplayName(), Grid.GetUserData(1, 3));
            Assert.Equal(DataMemoryStatus.Stop.GetDisplayName(), Grid.GetUserData(2, 3));
            Assert.False(play.Enabled);
            Assert.True(stop.Enabled);

            Call(Form, "StopToolButton_Click", stop, EventArgs.Empty);
            Assert.Equal(DataMemoryStatus.Stop, worker.Status);
            Assert.Equal(DataMemoryStatus.Stop.GetDisplayName(), Grid.GetUserData(1, 3));
            Assert.True(play.Enabled);
            Assert.True(File.Exists(Path.Combine(TempDirectory, "rec.zil")));
            var logged = SummaryManager.Instance.SummaryRecords.Where(r => r.Classification == Classification.Memory).Select(r => r.GroupName);
            // Both Memory summary entries of this one recording carry the group's name.
            Assert.Equal(new[] { "Group 1", "Group 1" }, logged);
        }
    }
}
