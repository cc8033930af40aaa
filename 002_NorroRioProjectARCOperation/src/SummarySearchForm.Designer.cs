using NorroRio.ComponentOne.Controls;
namespace NorroRio.ProjectARC.Operation
{
    partial class SummarySearchForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummarySearchForm));
            this.eventKindGroupBox = new System.Windows.Forms.GroupBox();
            this.warningCheckBox = new System.Windows.Forms.CheckBox();
            this.infomationCheckBox = new System.Windows.Forms.CheckBox();
            this.errorCheckBox = new System.Windows.Forms.CheckBox();
            this.label = new System.Windows.Forms.Label();
            this.startTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.endTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.startTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.endTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.classificationComboBox = new System.Windows.Forms.ComboBox();
            this.classificationCheckBox = new System.Windows.Forms.CheckBox();
            this.contentCheckBox = new System.Windows.Forms.CheckBox();
            this.contentTextBox = new System.Windows.Forms.TextBox();
            this.groupNameTextBox = new System.Windows.Forms.TextBox();
            this.groupNameCheckBox = new System.Windows.Forms.CheckBox();
            this.commentTextBox = new System.Windows.Forms.TextBox();
            this.commentCheckBox = new System.Windows.Forms.CheckBox();
            this.nextButton = new System.Windows.Forms.Button();
            this.previousButton = new System.Windows.Forms.Button();
            this.allSearchButton = new System.Windows.Forms.Button();
            this.resultListFlexGridEx = new ComponentOne.Controls.FlexGridEx();
            this.resultListLabel = new System.Windows.Forms.Label();
            this.eventKindGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resultListFlexGridEx)).BeginInit();
            this.SuspendLayout();
            // 
            // eventKindGroupBox
            // 
            resources.ApplyResources(this.eventKindGroupBox, "eventKindGroupBox");
            this.eventKindGroupBox.Controls.Add(this.warningCheckBox);
            this.eventKindGroupBox.Controls.Add(this.infomationCheckBox);
            this.eventKindGroupBox.Controls.Add(this.errorCheckBox);
            this.eventKindGroupBox.Name = "eventKindGroupBox";
            this.eventKindGroupBox.TabStop = false;
            // 
            // warningCheckBox
            // 
            resources.ApplyResources(this.warningCheckBox, "warningCheckBox");
            this.warningCheckBox.Name = "warningCheckBox";
            this.warningCheckBox.UseVisualStyleBackColor = true;
            // 
            // infomationCheckBox
            // 
            resources.ApplyResources(this.infomationCheckBox, "infomationCheckBox");
            this.infomationCheckBox.Name = "infomationCheckBox";
            this.infomationCheckBox.UseVisualStyleBackColor = true;
            // 
            // errorCheckBox
            // 
            resources.ApplyResources(this.errorCheckBox, "errorCheckBox");
            this.errorCheckBox.Name = "errorCheckBox";
            this.errorCheckBox.UseVisualStyleBackColor = true;
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // startTimeDateTimePicker
            // 
            resources.ApplyResources(this.startTimeDateTimePicker, "startTimeDateTimePicker");
            this.startTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.startTimeDateTimePicker.Name = "startTimeDateTimePicker";
            this.startTimeDateTimePicker.ShowUpDown = true;
            // 
            // endTimeDateTimePicker
            // 
            resources.ApplyResources(this.endTimeDateTimePicker, "endTimeDateTimePicker");
            this.endTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.endTimeDateTimePicker.Name = "endTimeDateTimePicker";
            this.endTimeDateTimePicker.ShowUpDown = true;
            // 
            // startTimeCheckBox
            // 
            resources.ApplyResources(this.startTimeCheckBox, "startTimeCheckBox");
            this.startTimeCheckBox.Name = "startTimeCheckBox";
            this.startTimeCheckBox.UseVisualStyleBackColor = true;
            // 
            // endTimeCheckBox
            // 
            resources.ApplyResources(this.endTimeCheckBox, "endTimeCheckBox");
            this.endTimeCheckBox.Name = "endTimeCheckBox";
            this.endTimeCheckBox.UseVisualStyleBackColor = true;
            // 
            // classificationComboBox
            // 
            resources.ApplyResources(this.classificationComboBox, "classificationComboBox");
            this.classificationComboBox.FormattingEnabled = true;
            this.classificationComboBox.Name = "classificationComboBox";
            // 
            // classificationCheckBox
            // 
            resources.ApplyResources(this.classificationCheckBox, "classificationCheckBox");
            this.classificationCheckBox.Name = "classificationCheckBox";
            this.classificationCheckBox.UseVisualStyleBackColor = true;
            // 
            // contentCheckBox
            // 
            resources.ApplyResources(this.contentCheckBox, "contentCheckBox");
            this.contentCheckBox.Name = "contentCheckBox";
            this.contentCheckBox.UseVisualStyleBackColor = true;
            // 
            // contentTextBox
            // 
            resources.ApplyResources(this.contentTextBox, "contentTextBox");
            this.contentTextBox.Name = "contentTextBox";
            // 
            // groupNameTextBox
            // 
            resources.ApplyResources(this.groupNameTextBox, "groupNameTextBox");
            this.groupNameTextBox.Name = "groupNameTextBox";
            // 
            // groupNameCheckBox
            // 
            resources.ApplyResources(this.groupNameCheckBox, "groupNameCheckBox");
            this.groupNameCheckBox.Name = "groupNameCheckBox";
            this.groupNameCheckBox.UseVisualStyleBackColor = true;
            // 
            // commentTextBox
            // 
            resources.ApplyResources(this.commentTextBox, "commentTextBox");
            this.commentTextBox.Name = "commentTextBox";
            // 
            // commentCheckBox
            // 
            resources.ApplyResources(this.commentCheckBox, "commentCheckBox");
            this.commentCheckBox.Name = "commentCheckBox";
            this.commentCheckBox.UseVisualStyleBackColor = true;
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // previousButton
            // 
            resources.ApplyResources(this.previousButton, "previousButton");
            this.previousButton.Name = "previousButton";
            this.previousButton.UseVisualStyleBackColor = true;
            this.previousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // allSearchButton
            // 
            resources.ApplyResources(this.allSearchButton, "allSearchButton");
            this.allSearchButton.Name = "allSearchButton";
            this.allSearchButton.UseVisualStyleBackColor = true;
            this.allSearchButton.Click += new System.EventHandler(this.AllSearchButton_Click);
            // 
            // resultListFlexGridEx
            // 
            resources.ApplyResources(this.resultListFlexGridEx, "resultListFlexGridEx");
            this.resultListFlexGridEx.AllowCellDelete = false;
            this.resultListFlexGridEx.Name = "resultListFlexGridEx";
            this.resultListFlexGridEx.Rows.Count = 10;
            this.resultListFlexGridEx.Rows.DefaultSize = 18;
            this.resultListFlexGridEx.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.resultListFlexGridEx.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll;
            this.resultListFlexGridEx.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.resultListFlexGridEx.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.resultListFlexGridEx.DoubleClick += new System.EventHandler(this.ResultListFlexGridEx_DoubleClick);
            // 
            // resultListLabel
            // 
            resources.ApplyResources(this.resultListLabel, "resultListLabel");
            this.resultListLabel.Name = "resultListLabel";
            // 
            // SummarySearchForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.resultListLabel);
            this.Controls.Add(this.resultListFlexGridEx);
            this.Controls.Add(this.allSearchButton);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.commentTextBox);
            this.Controls.Add(this.commentCheckBox);
            this.Controls.Add(this.groupNameTextBox);
            this.Controls.Add(this.groupNameCheckBox);
            this.Controls.Add(this.contentTextBox);
            this.Controls.Add(this.contentCheckBox);
            this.Controls.Add(this.classificationCheckBox);
            this.Controls.Add(this.classificationComboBox);
            this.Controls.Add(this.endTimeCheckBox);
            this.Controls.Add(this.startTimeCheckBox);
            this.Controls.Add(this.label);
            this.Controls.Add(this.startTimeDateTimePicker);
            this.Controls.Add(this.endTimeDateTimePicker);
            this.Controls.Add(this.eventKindGroupBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SummarySearchForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.eventKindGroupBox.ResumeLayout(false);
            this.eventKindGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resultListFlexGridEx)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox eventKindGroupBox;
        private System.Windows.Forms.CheckBox warningCheckBox;
        private System.Windows.Forms.CheckBox infomationCheckBox;
        private System.Windows.Forms.CheckBox errorCheckBox;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.DateTimePicker startTimeDateTimePicker;
        private System.Windows.Forms.DateTimePicker endTimeDateTimePicker;
        private System.Windows.Forms.CheckBox startTimeCheckBox;
        private System.Windows.Forms.CheckBox endTimeCheckBox;
        private System.Windows.Forms.ComboBox classificationComboBox;
        private System.Windows.Forms.CheckBox classificationCheckBox;
        private System.Windows.Forms.CheckBox contentCheckBox;
        private System.Windows.Forms.TextBox contentTextBox;
        private System.Windows.Forms.TextBox groupNameTextBox;
        private System.Windows.Forms.CheckBox groupNameCheckBox;
        private System.Windows.Forms.TextBox commentTextBox;
        private System.Windows.Forms.CheckBox commentCheckBox;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button allSearchButton;
        private FlexGridEx resultListFlexGridEx;
        private System.Windows.Forms.Label resultListLabel;
    }
}
