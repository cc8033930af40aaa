using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NorroRio.ComponentOne.Controls;
using NorroRio.ProjectARC.License;
using NorroRio.ProjectARC.Recorder;
using NorroRio.ProjectARC.Recorder.Recording;

namespace NorroRio.ProjectARC.Tests.Recorder
{
    /// <summary>
    /// Starts the Recorder behind the licence check as its Main does, with the data-memory files in a
    /// fresh temp folder, and removes what the run wrote.
    /// </summary>
    public abstract class RecorderTestBase : IDisposable
    {
        protected readonly string TempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly SynchronizationContext _oldContext = SynchronizationContext.Current;
        protected GroupStatusManagerForm Form;

        protected RecorderTestBase()
        {
            SetLicense(LicenseType.Paid);
            // Application.Run installs this context in the program; the workers report to it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Directory.CreateDirectory(TempDirectory);
            DeleteConfiguration();
        }

        public void Dispose()
        {
            Program.Exit();
            if (Form != null)
            {
                // Disposing skips the settings dialogs' save question; closing ends the window's subscriptions.
                foreach (var dialog in Form.OwnedForms) dialog.Dispose();
                Form.Close();
                Form.Dispose();
            }
            SynchronizationContext.SetSynchronizationContext(_oldContext);
            DeleteConfiguration();
            Directory.Delete(TempDirectory, true);
        }

        static void DeleteConfiguration()
        {
            File.Delete(DirectoryHierarchy.GetEntryConfigFilePath());
            File.Delete(DirectoryHierarchy.GetSummaryInfoFilePath());
            for (int group = 1; group <= 3; group++)
            {
                var directory = DirectoryHierarchy.GetConfigDirectory(group);
                if (Directory.Exists(directory)) Directory.Delete(directory, true);
            }
        }

        protected static void SetLicense(LicenseType type)
        {
            var info = TestLicense.Set(type);
            if (type == LicenseType.Paid) info.Recorder.GroupsLimit = RecorderInfo.Paid.DefaultGroupsLimit;
        }

        /// <summary>Saves a group's data-memory settings (file "rec" in the temp folder) for the start to load.</summary>
        protected void WriteMemoryConfig(int groupIndex, Action<DataMemoryConfigRecord> change = null)
        {
            var group = new EntryGroupConfigRecord { GroupIndex = groupIndex };
            group.DataMemoryConfigRecord.DirectoryName = TempDirectory;
            group.DataMemoryConfigRecord.FileName = "rec";
            if (change != null) change(group.DataMemoryConfigRecord);
            group.WriteDataMemoryConfig();
        }

        protected GroupStatusManagerForm StartProgram()
        {
            Form = Program.Start();
            Form.Show();
            Application.DoEvents();
            return Form;
        }

        protected FlexGridEx Grid
        {
            get { return Field<FlexGridEx>(Form, "statusFlexGridEx"); }
        }

        /// <summary>Selects a row of the status window as a click does.</summary>
        protected void SelectRow(int row)
        {
            Grid.Row = row;
            Call(Form, "StatusFlexGridEx_Click", Grid, EventArgs.Empty);
        }

        /// <summary>Double-clicks a row of the status window and returns the settings dialog it opened.</summary>
        protected DataMemoryConfigForm OpenSettings(int row)
        {
            Grid.Row = row;
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Grid, new object[] { EventArgs.Empty });
            Application.DoEvents();
            var group = (EntryGroupConfigRecord)Grid.GetUserData(row, 1);
            return Form.OwnedForms.OfType<DataMemoryConfigForm>().Single(r => r.GroupIndex == group.GroupIndex);
        }

        /// <summary>Ends the polling and puts fixed values into the data map.</summary>
        protected static void SetDataMap(IDictionary<int, DataEntry> values)
        {
            PeriodicCommunication.Instance.Stop();
            Thread.Sleep(200);
            DataMap.Instance.SetDatas(values);
        }

        protected static void PumpUntil(Func<bool> condition, int timeoutMilliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMilliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        protected static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        protected static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        protected static string RecorderText(string name)
        {
            return new System.Resources.ResourceManager("NorroRio.ProjectARC.Recorder.Properties.Resources", typeof(Program).Assembly).GetString(name);
        }
    }

    /// <summary>
    /// Answers the message boxes shown while it lives and keeps their texts and buttons. Mono's
    /// MessageBox is a form listed in Application.OpenForms; its timer ticks inside the box's loop.
    /// </summary>
    sealed class MessageBoxAnswer : IDisposable
    {
        readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };
        public readonly List<string> Texts = new List<string>();
        public readonly List<MessageBoxButtons> Buttons = new List<MessageBoxButtons>();

        public MessageBoxAnswer(DialogResult answer)
        {
            _timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(r => r.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                Texts.Add((string)box.GetType().GetField("msgbox_text", flags).GetValue(box));
                Buttons.Add((MessageBoxButtons)box.GetType().GetField("msgbox_buttons", flags).GetValue(box));
                box.DialogResult = answer;
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
