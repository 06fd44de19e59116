/*
 * Carries progress updates as immutable messages. The two-argument constructor builds a visible
 * update, and the parameterless one builds a reset that hides the display. RnProgressReciever is
 * the scheduled notifier through which these messages are published to subscribers.
 */
using System.Reactive.Linq;
namespace Cydevex.RealNarrators.Works
{
    public class RnProgressMessage
    {
        public RnProgressMessage(string message, double progressPercent)
        {
            Show = true;
            Message = message;
            ProgressPercent = progressPercent;
            Reset = false;
        }

        public RnProgressMessage()
        {
            Show = false;
            Message = string.Empty;
            ProgressPercent = 0;
            Reset = true;
        }

        public bool Show { get; }
        public string Message { get; }
        public double ProgressPercent { get; }
        public bool Reset { get; }
    }

    public class RnProgressReciever : Reactive.Bindings.Notifiers.ScheduledNotifier<RnProgressMessage>
    {
        public RnProgressReciever()
        {
        }

    }

}
