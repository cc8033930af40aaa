/*
 * Event data with a single flag, fixed at construction, telling handlers of a drawing-buffer
 * change whether a wait cursor is supported for the data load.
 */
using System;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 描画ﾊﾞｯﾌｧが更新された事を通知する
    /// </summary>
    public class BufferChangedEventArgs : EventArgs
    {
        /// <summary>
        /// ﾃﾞｰﾀ読み込みのｶｰｿﾙをｻﾎﾟｰﾄするかを取得
        /// </summary>
        public Boolean IsSupportedWaitCursor { get; private set; }

        public BufferChangedEventArgs(Boolean isSupportedWaitCursor)
        {
            IsSupportedWaitCursor = isSupportedWaitCursor;
        }
    }
}
