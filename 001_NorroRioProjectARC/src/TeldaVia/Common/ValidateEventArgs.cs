/*
 * Carries a value to validate; a handler rejects it by setting Error, which Validate throws.
 */
using System;

namespace TeldaVia.Common
{
    public class ValidateEventArgs<T> : EventArgs
    {
        public Exception Error { get; set; }
        public T Value { get; private set; }
        public ValidateEventArgs(T val)
        {
            Value = val;
        }
    }
}
