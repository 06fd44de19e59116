/*
 * Wraps the injected receiver so callers can publish progress text with a percentage and then a
 * reset message. Because Dispose sends the reset, a using block clears the display even when the
 * work throws.
 */
using System;

namespace Cydevex.RealNarrators.Works
{
    public class RnProgressSender : IDisposable
    {
        private readonly RnProgressReciever _progressReciever;

        /// <summary>
        /// Unity resolves the sender through this constructor and passes in the receiver registered
        /// in the container.
        /// </summary>
        [Unity.InjectionConstructor]
        public RnProgressSender(RnProgressReciever progressReciever)
        {
            _progressReciever = progressReciever;
        }

        public void Report(string message, double progressPercent)
        {
            var rpv = new RnProgressMessage(message, progressPercent);

            _progressReciever.Report(rpv);
        }

        public void ReportEnd()
        {
            var rpv = new RnProgressMessage();
            _progressReciever.Report(rpv);
        }

        public void Dispose()
        {
            ReportEnd();
        }

    }

}
