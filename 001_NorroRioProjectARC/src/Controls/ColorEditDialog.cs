/*
 * Shows a ColorEditorPanel in a fixed-size dialog with no minimize or maximize box and no taskbar
 * button, and passes the panel's color through as its own. SelectedColor reads and writes the
 * panel's value directly. The panel's change event is raised again from the dialog, so callers
 * only deal with the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls
{
    /// <summary>
    /// カラー選択ダイアログです.
    /// </summary>
    public class ColorEditDialog : Form
    {
        private IContainer components;
        private ColorEditorPanel colorEditorPanel1;

        /// <summary>
        /// 使用しているリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run when no component container was created; the panel
            // is a child control and is disposed by the base form.
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorEditDialog));
            this.colorEditorPanel1 = new ColorEditorPanel();
            this.SuspendLayout();

            // colorEditorPanel1
            resources.ApplyResources(this.colorEditorPanel1, "colorEditorPanel1");
            this.colorEditorPanel1.Name = "colorEditorPanel1";
            this.colorEditorPanel1.SelectedColor = System.Drawing.Color.Empty;
            this.colorEditorPanel1.SelectedColorChanged += new System.EventHandler(this.colorEditorPanel_SelectedColorChanged);

            // this
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.colorEditorPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorEditDialog";
            this.ShowInTaskbar = false;

            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// 現在選択されているカラー取得または設定します.
        /// </summary>
        public Color SelectedColor
        {
            get { return this.colorEditorPanel1.SelectedColor; }
            set { this.colorEditorPanel1.SelectedColor = value; }
        }

        /// <summary>
        /// 現在選択されているカラーが変更されたときに発生します。
        /// </summary>
        public event EventHandler SelectedColorChanged;

        /// <summary>
        /// 選択中のカラー変更時に呼び出されます。
        /// </summary>
        /// <param name="e">空のイベントデータを含む <see cref="EventArgs"/></param>
        protected virtual void OnSelectedColorChanged(EventArgs e)
        {
            if (this.SelectedColorChanged != null)
                this.SelectedColorChanged(this, e);
        }

        /// <summary>
        /// <see cref="ColorEditDialog"/> クラスの新しいインスタンスを初期化します.
        /// </summary>
        public ColorEditDialog()
        {
            // Must stay first, because SelectedColor reads and writes the panel that this call
            // creates.
            InitializeComponent();
        }

        /// <summary>
        /// Raises the event with the dialog rather than the panel as sender, and with
        /// EventArgs.Empty, so subscribers of the dialog see the dialog as the source.
        /// </summary>
        private void colorEditorPanel_SelectedColorChanged(object sender, EventArgs e)
        {
            this.OnSelectedColorChanged(EventArgs.Empty);
        }
    }
}
