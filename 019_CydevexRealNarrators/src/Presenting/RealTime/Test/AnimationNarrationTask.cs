/*
 * Bundles a running narration task with its timing and its cancellation source so they can be
 * tracked and released together.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Voices.Playback;

namespace Cydevex.RealNarrators.Presenting.RealTime.Test
{
	internal class AnimationNarrationTask : IDisposable
	{
		public AnimationNarrationTask(NarrationTiming state, Task task, CancellationTokenSource cancellationTokenSource)
		{
			State = state;
			Task = task;
			CancellationTokenSource = cancellationTokenSource;
		}

		public NarrationTiming State { get; }
		public Task Task { get; }
		public CancellationTokenSource CancellationTokenSource { get; }

		/// <summary>
		/// Task.Dispose throws if the task has not completed, so callers should cancel and await it
		/// before disposing.
		/// </summary>
		public void Dispose()
		{
			Task?.Dispose();
			CancellationTokenSource?.Dispose();
		}
	}

}
