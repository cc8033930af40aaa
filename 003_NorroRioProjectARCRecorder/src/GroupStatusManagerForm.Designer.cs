using System.ComponentModel;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Recorder
{
    partial class GroupStatusManagerForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupStatusManagerForm));
            this.statusFlexGridEx = new NorroRio.ComponentOne.Controls.FlexGridEx();
            this.menuToolStrip = new System.Windows.Forms.ToolStrip();
            this.playToolButton = new System.Windows.Forms.ToolStripButton();
            this.stopToolButton = new System.Windows.Forms.ToolStripButton();
            this.statusToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.statusFlexGridEx)).BeginInit();
            this.menuToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusFlexGridEx
            // 
            resources.ApplyResources(this.statusFlexGridEx, "statusFlexGridEx");
            this.statusFlexGridEx.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.statusFlexGridEx.Name = "statusFlexGridEx";
            this.statusFlexGridEx.Rows.Count = 11;
            this.statusFlexGridEx.Rows.DefaultSize = 18;
            this.statusFlexGridEx.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.statusFlexGridEx.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.statusToolTip.SetToolTip(this.statusFlexGridEx, resources.GetString("statusFlexGridEx.ToolTip"));
            this.statusFlexGridEx.Click += new System.EventHandler(this.StatusFlexGridEx_Click);
            this.statusFlexGridEx.KeyUp += new System.Windows.Forms.KeyEventHandler(this.StatusFlexGridEx_KeyUp);
            // 
            // menuToolStrip
            // 
            resources.ApplyResources(this.menuToolStrip, "menuToolStrip");
            this.menuToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.menuToolStrip.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.menuToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playToolButton,
            this.stopToolButton});
            this.menuToolStrip.Name = "menuToolStrip";
            this.statusToolTip.SetToolTip(this.menuToolStrip, resources.GetString("menuToolStrip.ToolTip"));
            // 
            // playToolButton
            // 
            resources.ApplyResources(this.playToolButton, "playToolButton");
            this.playToolButton.AutoToolTip = false;
            this.playToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.playToolButton.Image = global::NorroRio.ProjectARC.Recorder.Properties.Resources.Play;
            this.playToolButton.Name = "playToolButton";
            this.playToolButton.Click += new System.EventHandler(this.PlayToolButton_Click);
            // 
            // stopToolButton
            // 
            resources.ApplyResources(this.stopToolButton, "stopToolButton");
            this.stopToolButton.AutoToolTip = false;
            this.stopToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopToolButton.Image = global::NorroRio.ProjectARC.Recorder.Properties.Resources.Stop;
            this.stopToolButton.Name = "stopToolButton";
            this.stopToolButton.Click += new System.EventHandler(this.StopToolButton_Click);
            // 
            // statusToolTip
            // 
            this.statusToolTip.UseAnimation = false;
            // 
            // GroupStatusManagerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.menuToolStrip);
            this.Controls.Add(this.statusFlexGridEx);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupStatusManagerForm";
            this.statusToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GroupStatusManagerForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.statusFlexGridEx)).EndInit();
            this.menuToolStrip.ResumeLayout(false);
            this.menuToolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ToolStrip menuToolStrip;
        private System.Windows.Forms.ToolStripButton playToolButton;
        private System.Windows.Forms.ToolStripButton stopToolButton;
        private NorroRio.ComponentOne.Controls.FlexGridEx statusFlexGridEx;
        private System.Windows.Forms.ToolTip statusToolTip;

    }
}
