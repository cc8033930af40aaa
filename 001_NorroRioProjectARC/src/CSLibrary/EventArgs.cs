/*
 * Two generic event-argument classes that each carry one value, set once in the constructor and
 * read-only afterwards; the second also inherits a Cancel flag that handlers can set.
 */
namespace CSLibrary
{
    /// <summary>
    /// 値を１つ持つイベント引数
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    /// <summary>
    /// 値を１つ持つ、取り消し可能なイベント引数
    /// </summary>
    public class CancelEventArgs<T> : System.ComponentModel.CancelEventArgs
    {
        public CancelEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
