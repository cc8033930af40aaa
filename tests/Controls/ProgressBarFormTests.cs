/*
 * Runs ProgressBarForm with different DoWork handlers and checks how it ends. Completion gives
 * DialogResult OK. The Cancel button or a close request stops the work and gives Cancel. A
 * throwing handler gives Abort, with the exception kept in Error. Run shows the form modelessly
 * and pumps messages itself so the worker's progress and completion are delivered to the form. A
 * form still visible after 10 s fails Run's final assertion.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls.Progress;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class ProgressBarFormTests
    {
        /// <summary>Shows the dialog and pumps messages until the worker has closed it (at most 10 s).</summary>
        private static void Run(ProgressBarForm form, Action<ProgressBarForm> whileRunning = null)
        {
            form.Show();
            var watch = Stopwatch.StartNew();
            var done = false;
            // The loop ends once the form is hidden or after 10 s. Sleep(10) keeps it from
            // spinning at full speed.
            while (form.Visible && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Application.DoEvents();
                // The whileRunning action runs once, after 200 ms, while the worker is left
                // running.
                if (whileRunning != null && !done && watch.ElapsedMilliseconds > 200)
                {
                    whileRunning(form);
                    done = true;
                }
                Thread.Sleep(10);
            }
            Assert.False(form.Visible);
        }

        /// <summary>Works until cancelled (at most 10 s).</summary>
        private static void WaitForCancel(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            var watch = Stopwatch.StartNew();
            while (!worker.CancellationPending && watch.Elapsed < TimeSpan.FromSeconds(10)) Thread.Sleep(10);
            e.Cancel = worker.CancellationPending;
        }

        [Fact]
        public void RunsTheWorkerShowingItsProgress()
        {
            using (var form = new ProgressBarForm((s, e) => { ((BackgroundWorker)s).ReportProgress(40, "読込中"); Thread.Sleep(100); }))
            {
                var seen = "";
                // The assertion below expects the bar and label to be already updated when this
                // handler runs: value 40 and the text passed to ReportProgress.
                form.BackgroundWorker.ProgressChanged += (s, e) =>
                    seen = form.Controls.OfType<ProgressBar>().Single().Value + " " + form.Controls.OfType<Label>().Single().Text;
                Run(form);
                Assert.Equal("40 読込中", seen);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Null(form.Error);
            }
        }

        [Fact]
        public void CancelButtonAndCloseRequestBothCancelTheWork()
        {
            // Two ways to stop are tried in turn, each with a fresh form: clicking the only
            // button, and calling Close.
            foreach (var close in new Action<ProgressBarForm>[] { f => f.Controls.OfType<Button>().Single().PerformClick(), f => f.Close() })
            {
                using (var form = new ProgressBarForm(WaitForCancel))
                {
                    Run(form, close);
                    Assert.Equal(DialogResult.Cancel, form.DialogResult);
                }
            }
        }

        [Fact]
        public void AnErrorInTheWorkerAbortsAndIsKept()
        {
            var error = new InvalidOperationException("x");
            using (var form = new ProgressBarForm((s, e) => { throw error; }))
            {
                Run(form);
                Assert.Equal(DialogResult.Abort, form.DialogResult);
                // Assert.Same checks that the exception object thrown in DoWork is the one kept,
                // not a wrapper around it.
                Assert.Same(error, form.Error);
            }
        }

        [Fact]
        public void ProgressBeyondTheBarIsClampedAndDisablesCancel()
        {
            using (var form = new ProgressBarForm((s, e) => { ((BackgroundWorker)s).ReportProgress(120); Thread.Sleep(100); }))
            {
                var seen = "";
                var canceled = 0;
                form.Canceled += (s, e) => canceled++;
                form.BackgroundWorker.ProgressChanged += (s, e) =>
                    seen = form.Controls.OfType<ProgressBar>().Single().Value + " " + form.Controls.OfType<Button>().Single().Enabled;
                Run(form);
                // The 120 reported is past the bar's range. It shows as 100, the Cancel button is
                // disabled, and Canceled is never raised.
                Assert.Equal("100 False", seen);
                Assert.Equal(0, canceled);
            }
        }
    }
}
