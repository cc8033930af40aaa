/*
 * Exercises the data memory settings dialog opened from the Recorder's status window. The tests
 * check that it shows a group's saved settings, limits choices by licence and enables fields by
 * recording mode and file split. They also check that it refuses empty or invalid file names,
 * saves its settings when recording starts, and asks before closing with unsaved changes. Message
 * boxes are answered by MessageBoxAnswer, which also collects their texts and buttons, and private
 * handlers are run through Call. Settings are read back from the group's XML file to show what was
 * saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorroRio.IO;
using NorroRio.ProjectARC.License;
using NorroRio.ProjectARC.Recorder;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Recorder
{
    public class DataMemoryConfigDialogTests : RecorderTestBase
    {
        static object[] Values(ComboBox comboBox)
        {
            // Each combo box item exposes its value as Item1; this reads it by reflection so the
            // offered values can be compared as a list.
            return comboBox.Items.Cast<object>().Select(r => r.GetType().GetProperty("Item1").GetValue(r)).ToArray();
        }

        [Fact]
        public void OpensFromStatusWindowWithTheGroupsSettings()
        {
            // Group 2 gets distinct settings, so the dialog can be shown to load that group rather
            // than group 1.
            WriteMemoryConfig(2, r => { r.FileName = "second"; r.IntervalUnit = IntervalUnitType.Minute; r.IntervalValue = 5; });
            StartProgram();

            var dialog = OpenSettings(2);

            Assert.EndsWith("[Group 2]", dialog.Text);
            Assert.Equal("second", Field<TextBox>(dialog, "fileNameTextBox").Text);
            Assert.Equal(IntervalUnitType.Minute, Field<ComboBox>(dialog, "intervalUnitComboBox").SelectedValue);
            Assert.Equal(5, Field<ComboBox>(dialog, "intervalValueComboBox").SelectedValue);
            Assert.Equal(Enum.GetValues(typeof(IntervalUnitType)).Cast<object>(), Values(Field<ComboBox>(dialog, "intervalUnitComboBox")));
            // Opening the same group again returns the open dialog instead of a second one.
            Assert.Same(dialog, OpenSettings(2));
        }

        [Fact]
        public void FreeLicence_OffersOneGroupAndSecondsUpToTen()
        {
            SetLicense(LicenseType.Free);
            StartProgram();

            // Under the free licence, the second row has no user data in column 1.
            Assert.Null(Grid.GetUserData(2, 1));
            var dialog = OpenSettings(1);
            // The free licence offers only seconds, in steps of 1, 5 and 10.
            Assert.Equal(new object[] { IntervalUnitType.Second }, Values(Field<ComboBox>(dialog, "intervalUnitComboBox")));
            Assert.Equal(new object[] { 1, 5, 10 }, Values(Field<ComboBox>(dialog, "intervalValueComboBox")));
        }

        [Fact]
        public void EnablesTimeAndSuffixFieldsByModeAndSplit()
        {
            StartProgram();
            var dialog = OpenSettings(1);
            Func<string, bool> enabled = name => Field<Control>(dialog, name).Enabled;
            Func<string, RadioButton> radio = name => Field<RadioButton>(dialog, name);

            // In the starting mode the time picker and the suffix list are off; choosing set time
            // turns on both the start and end pickers.
            Assert.False(enabled("startTimeDateTimePicker"));
            Assert.False(enabled("suffixComboBox"));
            radio("setTimeRadioButton").Checked = true;
            Assert.True(enabled("startTimeDateTimePicker"));
            Assert.True(enabled("endTimeDateTimePicker"));

            // A monthly split turns on its own picker and the suffix list but not the daily
            // picker; choosing none turns both off again.
            radio("onceMonthRadioButton").Checked = true;
            Assert.True(enabled("onceMonthDateTimePicker"));
            Assert.False(enabled("everydayDateTimePicker"));
            Assert.True(enabled("suffixComboBox"));
            radio("noneRadioButton").Checked = true;
            Assert.False(enabled("onceMonthDateTimePicker"));
            Assert.False(enabled("suffixComboBox"));
        }

        [Fact]
        public void StartRefusesEmptyOrInvalidFileNameWithAMessage()
        {
            WriteMemoryConfig(1);
            StartProgram();
            var dialog = OpenSettings(1);
            var fileName = Field<TextBox>(dialog, "fileNameTextBox");

            using (var box = new MessageBoxAnswer(DialogResult.OK))
            {
                // An empty name and a name containing "/" are each refused with their own message,
                // shown in that order.
                fileName.Text = string.Empty;
                Call(dialog, "MemoryStartButton_Click", null, EventArgs.Empty);
                fileName.Text = "a/b";
                Call(dialog, "MemoryStartButton_Click", null, EventArgs.Empty);

                Assert.Equal(new[] { RecorderText("DataMemoryConfigForm_FileNameEmpty"), RecorderText("DataMemoryConfigForm_FileNameImpossibility") }, box.Texts);
            }
            // Neither attempt started recording for group 1.
            Assert.Equal(DataMemoryStatus.Stop, DataStorageThreadManager.Instance.GetDataMemoryWorker(1).Status);
        }

        [Fact]
        public void SavesWhatIsShownWhenRecordingStarts()
        {
            WriteMemoryConfig(1);
            StartProgram();
            var dialog = OpenSettings(1);
            Field<TextBox>(dialog, "fileNameTextBox").Text = "saved";

            // Starting writes the name shown in the dialog to the group's config file, which the
            // read-back checks.
            Call(dialog, "MemoryStartButton_Click", null, EventArgs.Empty);

            Assert.Equal(DataMemoryStatus.Recording, DataStorageThreadManager.Instance.GetDataMemoryWorker(1).Status);
            Assert.Equal("saved", XmlFileSerializer.Deserialize<DataMemoryConfigRecord>(DirectoryHierarchy.GetDataMemoryConfigPath(1), FileMode.Open).FileName);
            // While recording, the name field is locked and stop is enabled; stopping unlocks the
            // field and leaves saved.zil in TempDirectory.
            Assert.False(Field<Control>(dialog, "fileNameTextBox").Enabled);
            Assert.True(Field<Control>(dialog, "memoryStopButton").Enabled);

            Call(dialog, "MemoryStopButton_Click", null, EventArgs.Empty);
            Assert.True(Field<Control>(dialog, "fileNameTextBox").Enabled);
            Assert.True(File.Exists(Path.Combine(TempDirectory, "saved.zil")));
        }

        [Fact]
        public void ClosingWithChangesAsksToSave()
        {
            WriteMemoryConfig(1);
            StartProgram();

            using (var box = new MessageBoxAnswer(DialogResult.Yes))
            {
                // Closing without a change asks nothing.
                OpenSettings(1).Close();
                Assert.Empty(box.Texts);

                var dialog = OpenSettings(1);
                Field<TextBox>(dialog, "fileNameTextBox").Text = "changed";
                dialog.Close();

                // After a change, closing shows one save question with Yes, No and Cancel, and the
                // answer Yes saves the new name.
                Assert.Equal(new[] { RecorderText("DataMemoryConfigForm_SaveConfirm") }, box.Texts);
                Assert.Equal(MessageBoxButtons.YesNoCancel, Assert.Single(box.Buttons));
            }
            Assert.Equal("changed", XmlFileSerializer.Deserialize<DataMemoryConfigRecord>(DirectoryHierarchy.GetDataMemoryConfigPath(1), FileMode.Open).FileName);
        }
    }
}
