/*
 * Converts a ScaleDivide member to the number of divisions it names, from 2 to 20. The result
 * comes from an explicit case for each member, not from the enum's underlying integer, so the two
 * need not be equal.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// Enum<see cref="ScaleDivide"/>の拡張メソッドを提供します。
    /// </summary>
    public static class ScaleDivideExtensions
    {
        /// <summary>
        /// <see cref="ScaleDivide"/>を整数値に変換 します。
        /// </summary>
        /// <param name="divide">変換する<see cref="ScaleDivide"/>。</param>
        /// <returns>変換後の整数値。</returns>
        public static int GetValue(this ScaleDivide divide)
        {
            switch (divide)
            {
                case ScaleDivide.Two:   return 2;
                case ScaleDivide.Three: return 3;
                case ScaleDivide.Four:  return 4;
                case ScaleDivide.Five:  return 5;
                case ScaleDivide.Six:   return 6;
                case ScaleDivide.Seven: return 7;
                case ScaleDivide.Eight: return 8;
                case ScaleDivide.Nine:  return 9;
                case ScaleDivide.Ten:   return 10;
                case ScaleDivide.Eleven:return 11;
                case ScaleDivide.Twelve:return 12;
                case ScaleDivide.Thirteen: return 13;
                case ScaleDivide.Fourteen: return 14;
                case ScaleDivide.Fifteen: return 15;
                case ScaleDivide.Sixteen: return 16;
                case ScaleDivide.Seventeen: return 17;
                case ScaleDivide.Eighteen: return 18;
                case ScaleDivide.Nineteen: return 19;
                case ScaleDivide.Twenty: return 20;
                // Any value without a case, including a cast integer, throws
                // InvalidEnumArgumentException rather than returning a count.
                default: throw new System.ComponentModel.InvalidEnumArgumentException("divide", (int)divide, typeof(ScaleDivide));
            }
        }
    }
}
