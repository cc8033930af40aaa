using NorroRio.ComponentOne.Controls;
namespace NorroRio.ProjectARC.Operation
{
    partial class SummaryForm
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
            this.searchButton = new System.Windows.Forms.Button();
            this.summaryViewFlexGridEx = new ComponentOne.Controls.FlexGridEx();
            ((System.ComponentModel.ISupportInitialize)(this.summaryViewFlexGridEx)).BeginInit();
            this.SuspendLayout();
            // 
            // searchButton
            // 
            this.searchButton.Location = new System.Drawing.Point(12, 12);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(90, 25);
            this.searchButton.TabIndex = 0;
            this.searchButton.Text = "検索...";
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // summaryViewFlexGridEx
            // 
            this.summaryViewFlexGridEx.AllowCellDelete = false;
            this.summaryViewFlexGridEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.summaryViewFlexGridEx.ColumnInfo = "0;種類,100,True;日時,150,True;分類,110,True;グループ,120,True;内容,330,True";
            this.summaryViewFlexGridEx.Location = new System.Drawing.Point(12, 43);
            this.summaryViewFlexGridEx.Name = "summaryViewFlexGridEx";
            this.summaryViewFlexGridEx.Rows.Count = 1;
            this.summaryViewFlexGridEx.Rows.DefaultSize = 18;
            this.summaryViewFlexGridEx.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.summaryViewFlexGridEx.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.summaryViewFlexGridEx.Size = new System.Drawing.Size(836, 406);
            this.summaryViewFlexGridEx.TabIndex = 1;
            // 
            // SummaryForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 461);
            this.Controls.Add(this.summaryViewFlexGridEx);
            this.Controls.Add(this.searchButton);
            this.Name = "SummaryForm";
            this.Text = "サマリ";
            ((System.ComponentModel.ISupportInitialize)(this.summaryViewFlexGridEx)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button searchButton;
        internal FlexGridEx summaryViewFlexGridEx;
    }
}
