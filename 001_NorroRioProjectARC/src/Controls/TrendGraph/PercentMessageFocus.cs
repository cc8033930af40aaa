/*
 * Moves a percent-positioned trend-graph message by a step given in scale-length units. The step
 * is converted into a percentage of the scale length, and the new value is passed through
 * RoundingRange with bounds 0 and 100.
 */
using NorroRio.Extensions;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// フォーカスの状態を表します。
    /// </summary>
    public class PercentMessageFocus : MessageFocus
    {
        #region Property
        /// <summary>
        /// 操作対象を取得します。
        /// </summary>
        protected internal PercentMessageInfo Message
        {
            get
            {
                return (PercentMessageInfo)_message;
            }
        }
        #endregion

        /// <summary>
        /// <see cref="PercentMessageFocus"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="parent">親グラフ</param>
        /// <param name="message">操作対象のメッセージ情報</param>
        public PercentMessageFocus(TrendGraph parent, PercentMessageInfo message) : base(parent, message) { }

        /// <summary>
        /// メッセージの値を増減させます。
        /// </summary>
        /// <param name="increment">増減させる値</param>
        public override void IncrementScale(int increment)
        {
            int range = _message.OrientationPainter.GetScaleLength();

            // Example: a scale length of 200 and an increment of 5 give 5 × 100 / 200 = 2.5
            // percent. A length of zero yields an infinite step, or NaN when the increment is also
            // zero.
            float percentIncrement = increment * 100F / range;

            float percentValue = Message.Value + percentIncrement;

            Message.Value = percentValue.RoundingRange(0F, 100F);
        }
    }
}
