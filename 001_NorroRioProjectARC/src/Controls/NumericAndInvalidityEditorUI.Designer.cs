using System.Windows.Forms;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls
{
    partial class NumericAndInvalidityEditorUI
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumericAndInvalidityEditorUI));
            this.nudNumeric = new NorroRio.ProjectARC.Controls.NumericUpDownEx();
            this.chkInvalid = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // nudNumeric
            // 
            resources.ApplyResources(this.nudNumeric, "nudNumeric");
            this.nudNumeric.Name = "nudNumeric";
            this.nudNumeric.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudNumeric_KeyDown);
            // 
            // chkInvalid
            // 
            resources.ApplyResources(this.chkInvalid, "chkInvalid");
            this.chkInvalid.Name = "chkInvalid";
            this.chkInvalid.UseVisualStyleBackColor = true;
            this.chkInvalid.CheckedChanged += new System.EventHandler(this.chkInvalid_CheckedChanged);
            this.chkInvalid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chkInvalid_KeyDown);
            // 
            // NumericAndInvalidityEditorUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.chkInvalid);
            this.Controls.Add(this.nudNumeric);
            this.Name = "NumericAndInvalidityEditorUI";
            ((System.ComponentModel.ISupportInitialize)(this.nudNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private NumericUpDownEx nudNumeric;
        private CheckBox chkInvalid;

    }
}
