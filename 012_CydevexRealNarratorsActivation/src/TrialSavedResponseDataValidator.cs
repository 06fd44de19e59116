/*
 * Accepts a stored trial activation timestamp only when its local date is no later than today and
 * at most DaysLimit days earlier, with both ends inclusive. Each rejection is logged with the
 * elapsed day count, and parse or range errors are logged and thrown again.
 */
using System;
using System.Text;
using NLog;

namespace Cydevex.RealNarrators.Activation
{
    class TrialSavedResponseDataValidator : IResponseDataValidator
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Counted in calendar days: an activation 60 days ago still passes, and one 61 days ago
        /// fails.
        /// </summary>
        private const int DaysLimit = 60;

        public bool IsInvalid(byte[] decrypted)
        {
            try
            {
                var unixTimeSeconds = long.Parse(Encoding.UTF8.GetString(decrypted));
                var activeDatetime = DateTimeOffset.FromUnixTimeSeconds(unixTimeSeconds).LocalDateTime;
                var now = DateTime.Now;
                // Subtracting two midnights gives a whole number of days, which is negative when
                // the stored date is ahead of the local clock.
                var daysElapsed = (now.Date - activeDatetime.Date).TotalDays;
                _logger.Info($"Now={now}, ActivateDate={activeDatetime}, daysElapsed={daysElapsed}");
                // A future activation date gets rejected here, for example when the system clock
                // reads earlier than the stored timestamp.
                if (daysElapsed < 0)
                {
                    _logger.Info($"daysElapsed={daysElapsed} < 0");
                    return true;
                }
                // Strictly greater than, so the boundary day itself is allowed.
                if (daysElapsed > DaysLimit)
                {
                    _logger.Info($"daysElapsed={daysElapsed} > {DaysLimit}");
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                _logger.Error(e, "TrialSavedResponseDataValidator validation error.");
                throw;
            }
        }
    }
}
