/*
 * A value type holding a decimal end-cell value that displays the reserved value 3276.7 as the
 * text CONTROL instead of a number.
 */
namespace NorroRio.ProjectARC
{
    /// <summary>
    /// エンドセルの値を扱うクラスです。
    /// </summary>
    public struct EndCellObject
    {
        /// <summary>
        /// 無効値を取得します。
        /// </summary>
        public static readonly decimal InvalidValue = 3276.7M;

        /// <summary>
        /// エンドセルの値を取得または設定します。
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// このインスタンスの値の文字列表現を返します。
        /// </summary>
        /// <returns>このインスタンスの値の文字列表現。</returns>
        public override string ToString()
        {
            // Decimal equality ignores scale, so 3276.70 also shows CONTROL; a default instance
            // holds 0 and shows "0".
            if (this.Value == InvalidValue)
            {
                return "CONTROL";
            }
            else
            {
                return this.Value.ToString();
            }
        }
    }
}
