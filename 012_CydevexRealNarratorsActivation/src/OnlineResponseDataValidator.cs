/*
 * Rejects a decrypted online response whose Unix-seconds timestamp, converted to local time, is
 * not on today's local date. Parse and range errors are logged and then thrown again, so callers
 * see an exception rather than a true result.
 */
using System;
using System.Text;
using NLog;

namespace Cydevex.RealNarrators.Activation
{
    class OnlineResponseDataValidator : IResponseDataValidator
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public bool IsInvalid(byte[] decrypted)
        {
            try
            {
                var unixTimeSeconds = long.Parse(Encoding.UTF8.GetString(decrypted));
                var activeDatetime = DateTimeOffset.FromUnixTimeSeconds(unixTimeSeconds).LocalDateTime;
                var now = DateTime.Now;
                // Dates are compared without times, so any moment earlier today passes and
                // anything on another day fails, whether earlier or later.
                return now.Date != activeDatetime.Date;
            }
            catch (Exception e)
            {
                _logger.Error(e, "OnlineResponseDataValidator validation error.");
                throw;
            }
        }
    }
}
