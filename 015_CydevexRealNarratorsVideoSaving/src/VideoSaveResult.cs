/*
 * Describes a save outcome as a kind plus an optional exception, both fixed at construction. The
 * parameterless constructor means success. The single-exception constructor tells cancellation
 * apart from errors. The two-argument one sets both values directly.
 */
using System;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.VideoSaving
{
    public class VideoSaveResult
    {
        /// <summary>
        /// A single shared instance whose NotSupportedException is created once and reused.
        /// </summary>
        public static VideoSaveResult Unsupported { get; } = new VideoSaveResult(VideoSaveResultKind.Unsupported, new NotSupportedException());

        public VideoSaveResult()
        {
            Kind = VideoSaveResultKind.Ok;
            Exception = null;
        }

        public VideoSaveResult(Exception exception)
        {
            Exception = exception;
            switch (exception)
            {
                // TaskCanceledException derives from OperationCanceledException, so both map to
                // Cancel. Anything else, including a null exception, falls to the default case and
                // becomes Error.
                case TaskCanceledException _:
                case OperationCanceledException _:
                    Kind = VideoSaveResultKind.Cancel;
                    break;

                default:
                    Kind = VideoSaveResultKind.Error;
                    break;
            }
        }

        public VideoSaveResult(VideoSaveResultKind kind, Exception exception)
        {
            Kind = kind;
            Exception = exception;
        }

        public VideoSaveResultKind Kind { get; }
        public Exception Exception { get; }

        public enum VideoSaveResultKind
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
