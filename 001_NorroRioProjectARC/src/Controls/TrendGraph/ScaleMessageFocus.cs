/*
 * Moves a focused message that carries a value on a value axis by stepping it a screen offset, not
 * a fixed amount of value. IncrementScale turns the message value into a client position, adds a
 * pixel offset that depends on orientation, and converts the result back to a value. It does
 * nothing when the message has no axis.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>スケール値を持つメッセージへのフォーカスを制御します。</summary>
    public class ScaleMessageFocus : MessageFocus
    {
        /// <summary>フォーカスを当てている ScaleMessageInfo を取得します。</summary>
        protected internal ScaleMessageInfo Message => (ScaleMessageInfo)_message;

        /// <summary>指定した TrendGraph と ScaleMessageInfo を保持して、新しいインスタンスを初期化します。</summary>
        /// <param name="parent">親コントロール</param>
        /// <param name="message">保持するメッセージ</param>
        public ScaleMessageFocus(TrendGraph parent, ScaleMessageInfo message) : base(parent, message)
        {
        }

        #region Implements of MessageFocus

        /// <summary>フォーカスを当てているメッセージを移動します。</summary>
        /// <param name="increment">移動するスケール値</param>
        public override void IncrementScale(int increment)
        {
            var axis = Message.GetAxisScale();
            if (axis == null) return;

            var point = axis.GetPoint(Message.Value);
            var incOffset = OrientationFocus.GetIncrementScaleOffset(increment);
            var value = axis.GetValueOfClient(point + incOffset);
            Message.Value = decimal.ToDouble(value);
        }

        #endregion
    }
}
