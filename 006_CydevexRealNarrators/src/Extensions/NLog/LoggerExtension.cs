/*
 * Gates logging calls on the NLog Trace level.
 */
using NLog;

namespace Cydevex.RealNarrators.Extensions.NLog
{
    public static class LoggerExtension
    {
        /// <summary>
        /// Traceログが有効の場合のみ、Loggerを返す。
        /// 何かゲットの都度ログログ汚されるのをトレース時に限って取り込みたい場合に使う
        /// </summary>
        public static ILogger IfTrace(this ILogger self)
        {
            // Returning null lets callers write logger.IfTrace()?.Trace(...), so the argument
            // expression is never evaluated when Trace is off.
            if (self.IsTraceEnabled) return self;
            return null;
        }
    }
}
