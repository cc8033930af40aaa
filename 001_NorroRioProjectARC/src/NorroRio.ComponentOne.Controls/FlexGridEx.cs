using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace NorroRio.ComponentOne.Controls
{
    /// <summary>
    /// Delete キーでセルの値を消せるグリッド
    /// </summary>
    public class FlexGridEx : C1FlexGrid
    {
        /// <summary>
        /// Delete キーで現在のセルの値を消せるかどうか（既定は true）
        /// </summary>
        public bool AllowCellDelete { get; set; } = true;

        /// <summary>
        /// 許可されていれば Delete キーで現在のセルの値を消します
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (AllowCellDelete && e.KeyCode == Keys.Delete && Row >= 0 && Col >= 0)
            {
                SetData(Row, Col, null);
            }
        }
    }
}
