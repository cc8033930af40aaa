/*
 * Tells whether a cursor mode lets the marker position be set; only AlwaysEnabled does.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// <see cref="CursorMode"/>の拡張メソッドを保有するクラスです。
    /// </summary>
    public static class CursorModeExtensions
    {
        /// <summary>
        /// <see cref="CursorMode"/>がマーカーの操作権を有するかを取得します。
        /// </summary>
        public static bool CanSetPosition(this CursorMode mode)
        {
            switch (mode)
            {
                case CursorMode.OnFocus:
                    return false;
                case CursorMode.AlwaysEnabled:
                    return true;
                default:
                    // Any value other than OnFocus and AlwaysEnabled, such as a cast integer,
                    // throws instead of returning false.
                    throw new System.ComponentModel.InvalidEnumArgumentException("mode", (int)mode, typeof(CursorMode));
            }
        }
    }
}
