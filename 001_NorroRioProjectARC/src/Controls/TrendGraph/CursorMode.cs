namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// Explicit numbers, so the existing values must stay fixed.
    /// </summary>
    public enum CursorMode
    {
        /// <summary>
        /// フォーカスがあるときのみカーソルを有効にします
        /// </summary>
        OnFocus = 0,
        /// <summary>
        /// 常にカーソルを有効にします
        /// </summary>
        AlwaysEnabled = 1
    }
}
