/*
 * Accepts a stored activation timestamp unless its local date lies after today, so any past date
 * passes however old it is. Malformed text or an out-of-range value is logged and thrown again.
 */
using System;
using System.Text;
using NLog;

namespace Cydevex.RealNarrators.Activation
{
    class SavedResponseDataValidator : IResponseDataValidator
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public bool IsInvalid(byte[] decrypted)
        {
            try
            {
                var unixTimeSeconds = long.Parse(Encoding.UTF8.GetString(decrypted));
                var activeDatetime = DateTimeOffset.FromUnixTimeSeconds(unixTimeSeconds).LocalDateTime;
                var now = DateTime.Now;
                // Used only for the log line. Both operands are midnight values, so the result is
                // a whole number of days.
                var daysElapsed = (now.Date - activeDatetime.Date).TotalDays;
                _logger.Info($"Now={now}, ActivateDate={activeDatetime}, daysElapsed={daysElapsed}");

                // Example: a timestamp dated tomorrow gives daysElapsed of -1 and returns true;
                // one dated a year ago returns false.
                return now.Date < activeDatetime.Date;
            }
            catch (Exception e)
            {
                _logger.Error(e, "SavedResponseDataValidator validation error.");
                throw;
            }
        }
    }
}
