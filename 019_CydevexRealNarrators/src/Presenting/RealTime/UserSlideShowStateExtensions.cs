/*
 * Classifies slide show states: every state except Stop and Pause counts as playing, so IsPausing
 * is also true when stopped.
 */
using Cydevex.RealNarrators.Voices.Playback;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
	static class UserSlideShowStateExtensions
	{
		public static bool IsPlaying(this UserSlideShowState self)
		{
			if (self == UserSlideShowState.Stop) return false;
			if (self == UserSlideShowState.Pause) return false;
			return true;
		}

		public static bool IsPausing(this UserSlideShowState self)
		{
			return !IsPlaying(self);
		}
	}
}
