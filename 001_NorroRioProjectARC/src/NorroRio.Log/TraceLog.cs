/*
 * Writes errors to the System.Diagnostics.Trace listeners, either as an exception's full ToString
 * text (type, message and stack trace) or as a plain message.
 */
using System;
using System.Diagnostics;

namespace NorroRio.Log
{
    /// <summary>
    /// トレースへのログ出力
    /// </summary>
    public static class TraceLog
    {
        /// <summary>
        /// 例外をエラーとして出力する。
        /// </summary>
        public static void TraceError(Exception ex)
        {
            Trace.TraceError(ex.ToString());
        }

        /// <summary>
        /// 文字列をエラーとして出力する。
        /// </summary>
        public static void TraceError(string message)
        {
            Trace.TraceError(message);
        }
    }
}
