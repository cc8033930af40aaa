/*
 * Shows a progress dialog while a caller-supplied DoWork handler runs on a BackgroundWorker, then
 * closes itself when the work ends. The worker starts when the form is shown. Its progress reports
 * update the bar and the label. On completion the result becomes the DialogResult. The
 * _canCloseing flag vetoes closing while the work runs and turns each close attempt into a
 * cancellation request; the handler must poll CancellationPending for that request to take effect.
 */
namespace NorroRio.ProjectARC.Controls.Progress {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;

    public class ProgressBarForm : Form {
        /// <summary>
        /// False from Shown until RunWorkerCompleted; while false, FormClosing cancels every close.
        /// </summary>
        private bool _canCloseing;
        private Exception _error;

        private IContainer components = null;
        private ProgressBar progressBar;
        private Label targetStatusLabel;
        private Button cancelButton;
        private BackgroundWorker backgroundWorker;

        public string ProgressFormTitle { set { this.Text = value; } }
        public string ProgressStatusLabel { set { targetStatusLabel.Text = value; } }
        public bool StatusVisible { set { targetStatusLabel.Visible = value; } }
        public bool CancelButtonVisible { set { cancelButton.Visible = value; } }

        public event EventHandler Canceled;
        public Exception Error { get { return _error; } }
        public BackgroundWorker BackgroundWorker { get { return this.backgroundWorker; } }

        protected virtual void OnCanceled(EventArgs e) {
            if (Canceled != null) {
                Canceled(this, e);
            }
        }

        /// <summary>
        /// Only subscribes doWork here; the worker starts when the form is first shown.
        /// </summary>
        public ProgressBarForm(DoWorkEventHandler doWork) {
            InitializeComponent();

            ProgressFormTitle = string.Empty;
            CancelButtonVisible = true;

            Shown += new EventHandler(ProgressDialog_Shown);
            cancelButton.Click += new EventHandler(cancelButton_Click);

            backgroundWorker.DoWork += doWork;
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Shown is not hooked here, so the worker never starts, and closing is allowed from the
        /// outset.
        /// </summary>
        public ProgressBarForm() {
            InitializeComponent();

            ProgressFormTitle = string.Empty;
            CancelButtonVisible = true;
            this._canCloseing = true;

        }

        private void ProgressDialog_Shown(object sender, EventArgs e) {
            _canCloseing = false;
            backgroundWorker.RunWorkerAsync();
        }

        private void cancelButton_Click(object sender, EventArgs e) {
            cancelButton.Enabled = false;
            backgroundWorker.CancelAsync();
            OnCanceled(EventArgs.Empty);
        }

        /// <summary>
        /// Clamps to the bar's range: with Minimum 0 and Maximum 100, a report of 120 shows 100 and
        /// -5 shows 0.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            if (e.ProgressPercentage < progressBar.Minimum)
                progressBar.Value = progressBar.Minimum;
            else
                if (progressBar.Maximum < e.ProgressPercentage)
                    progressBar.Value = progressBar.Maximum;
                else
                    progressBar.Value = e.ProgressPercentage;
            // UserState must be a string or null; any other type makes this cast throw.
            targetStatusLabel.Text = (string)e.UserState;

            // At Maximum the work is treated as finishing, so cancelling is no longer offered.
            if (progressBar.Value == progressBar.Maximum)
                cancelButton.Enabled = false;
        }

        /// <summary>
        /// An error takes precedence over cancellation and gives Abort with Error set; a clean run
        /// gives OK.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Error != null) {
                _error = e.Error;
                DialogResult = DialogResult.Abort;
            } else if (e.Cancelled) {
                DialogResult = DialogResult.Cancel;
            } else {
                DialogResult = DialogResult.OK;
            }

            // Must be set before Close, or FormClosing would veto this close.
            _canCloseing = true;
            Close();
        }

        private void ProgressBarForm_FormClosing(object sender, FormClosingEventArgs e) {
            if (!_canCloseing) {
                // Only the first attempt requests cancellation; the form stays open until
                // completion closes it.
                if (cancelButton.Enabled) {
                    cancelButton.Enabled = false;
                    backgroundWorker.CancelAsync();
                }
                e.Cancel = true;
            }
        }

         /// <summary>
         /// Goes through FormClosing, so while work runs this only requests cancellation.
         /// </summary>
         public void ExitForm() {
             this.Close();
         }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressBarForm));
            this.progressBar = new ProgressBar();
            this.targetStatusLabel = new Label();
            this.cancelButton = new Button();
            this.backgroundWorker = new BackgroundWorker();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = ProgressBarStyle.Marquee;
            // 
            // targetStatusLabel
            // 
            resources.ApplyResources(this.targetStatusLabel, "targetStatusLabel");
            this.targetStatusLabel.Name = "targetStatusLabel";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            // 
            // ProgressBarForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.targetStatusLabel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBarForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.ProgressBarForm_FormClosing);
            this.ResumeLayout(false);
        }

    }
}
