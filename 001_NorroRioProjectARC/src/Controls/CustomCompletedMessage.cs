/*
 * A dialog that shows a message beside an info image, with a read-only detail text box and an OK
 * button, titled from AppConfigUtil.Title. The constructor builds the controls and then fills them
 * in. The OK button carries DialogResult.OK, which ShowDialog returns when that button is clicked.
 */
namespace NorroRio.ProjectARC.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class CustomCompletedMessage : Form
    {
        #region Constructors (1)

        public CustomCompletedMessage(string message, string detail)
        {
            // Must run before the assignments below, because every control field is null until it
            // is created here.
            InitializeComponent();

            Text = AppConfigUtil.Title;
            messageLabel.Text = message;
            // Replaces whatever font the resources gave the label with the form's own font.
            messageLabel.Font = Font;
            detailTextBox.Text = detail;
        }

        #endregion Constructors

        #region Methods (2)

        // Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and this check keeps
            // Dispose from throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods

        #region Durable Subroutines (2)
        #region Windows Form Designer generated code (1)

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomCompletedMessage));
            this.okButton = new System.Windows.Forms.Button();
            this.messageLabel = new System.Windows.Forms.Label();
            this.detailTextBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // messageLabel
            // 
            resources.ApplyResources(this.messageLabel, "messageLabel");
            this.messageLabel.Name = "messageLabel";
            // 
            // detailTextBox
            // 
            resources.ApplyResources(this.detailTextBox, "detailTextBox");
            this.detailTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.detailTextBox.Name = "detailTextBox";
            this.detailTextBox.ReadOnly = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.pictureBox);
            this.panel1.Controls.Add(this.messageLabel);
            this.panel1.Name = "panel1";
            // 
            // pictureBox
            // 
            this.pictureBox.BackgroundImage = global::NorroRio.ProjectARC.Properties.Resources.Info;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // CustomCompletedMessage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.detailTextBox);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomCompletedMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code
        #endregion Subroutines

        #region Private Fields (6)

        private System.Windows.Forms.TextBox detailTextBox;
        private IContainer components;
        private Label messageLabel;
        private Button okButton;
        private Panel panel1;
        private PictureBox pictureBox;

        #endregion Private Fields
    }
}
