/*
 * Result of an HTML5 save (video with a WebVTT subtitle file beside it), in the form of
 * VideoSaveResult: Ok, Cancel (cancellation), Error (any other exception) or Unsupported.
 */
using System;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.VideoSaving.Html5
{
    public class Html5SaveResult
    {
        public static Html5SaveResult Unsupported { get; } = new Html5SaveResult(Html5SaveResultKind.Unsupported, new NotSupportedException());

        public Html5SaveResult()
        {
            Kind = Html5SaveResultKind.Ok;
        }

        public Html5SaveResult(Exception exception)
        {
            Exception = exception;
            Kind = exception is TaskCanceledException || exception is OperationCanceledException ? Html5SaveResultKind.Cancel : Html5SaveResultKind.Error;
        }

        public Html5SaveResult(Html5SaveResultKind kind, Exception exception)
        {
            Kind = kind;
            Exception = exception;
        }

        public Html5SaveResultKind Kind { get; }
        public Exception Exception { get; }

        public enum Html5SaveResultKind
        {
            Ok,
            Cancel,
            Error,
            Unsupported
        }

        public override string ToString()
        {
            return $"{nameof(Kind)}: {Kind}, {nameof(Exception)}: {Exception}";
        }
    }
}
