/*
 * Prints what a form shows. The form is drawn into a bitmap of its outer size, and a print dialog
 * is shown whose only page draws that bitmap into the page's print bounds through
 * DrawImageKeepAspectRatio. SetLandscape gets true when the bitmap is at least as wide as it is
 * tall, and AllowOrientation is turned off.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

using NorroRio.Extensions;
using NorroRio.Controls;

namespace NorroRio.ProjectARC.Extentions
{
    /// <summary>
    /// <see cref="Form"/> の拡張メソッドです。
    /// </summary>
    public static class FormExtensions
    {
        #region 公開メソッド

        /// <summary>
        /// フォーム上に表示されている内容を印刷します。
        /// </summary>
        /// <param name="form"><see cref="Form"/> のインスタンス</param>
        public static void PrintHardCopy(this Form form)
        {
            // 印刷内容となるイメージの作成
            using (var bmp = new Bitmap(form.Width, form.Height))
            {
                form.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));

                // 印刷ダイアログによる印刷操作
                using (var doc = new PrintDocument())
                using (var dialog = new PrintOperationDialog())
                {
                    dialog.Document = doc;
                    dialog.SetLandscape(bmp.Width >= bmp.Height);
                    dialog.AllowOrientation = false;

                    // The handler draws bmp, so printing has to finish inside ShowDialog, before
                    // the using blocks dispose the bitmap and the document.
                    doc.PrintPage += (sender, e) =>
                        {
                            // 印刷結果調整のため空白領域を除いた矩形(_)を算出
                            //  _________
                            // |  _____  |
                            // | |     | |
                            // | |     | |
                            // | |_____| |
                            // |_________|
                            var doc_ = (PrintDocument)sender;
                            var bounds = doc_.DefaultPageSettings.GetPrintBounds();
                            e.Graphics.DrawImageKeepAspectRatio(bmp, bounds); // KeepAspectRatio=アスペクト比維持
                            e.HasMorePages = false;
                        };

                    dialog.ShowDialog(form);
                }
            }
        }

        #endregion
    }
}
