namespace NorroRio.Controls
{
    /// <summary>
    /// NumericTextBox の入力確定時の処理
    /// </summary>
    public enum ValidateRangeAction
    {
        /// <summary>何もしない</summary>
        None,
        /// <summary>小数点以下の桁数に丸め、範囲外なら最も近い限界値にする</summary>
        Rounding,
        /// <summary>範囲外なら最も近い限界値にする</summary>
        Clamp,
    }
}
