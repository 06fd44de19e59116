/*
 * Bundles a narration task with the slide show position it belongs to and the source used to
 * cancel it, so all three are released together.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Voices.Playback;

namespace Cydevex.RealNarrators.Presenting.RealTime.Test
{
	internal class BookmarkNarrationTask : IDisposable
	{
		public BookmarkNarrationTask(SlideShowPosition showPosition, Task task, CancellationTokenSource cancellationTokenSource)
		{
			Task = task;
			SlideShowPosition = showPosition;
			CancellationTokenSource = cancellationTokenSource;
		}

		public SlideShowPosition SlideShowPosition { get; }
		public Task Task { get; }
		public CancellationTokenSource CancellationTokenSource { get; }

		/// <summary>
		/// Both are null-checked; the task must have reached a completed state first, since
		/// disposing an unfinished Task throws.
		/// </summary>
		public void Dispose()
		{
			Task?.Dispose();
			CancellationTokenSource?.Dispose();
		}
	}

}
