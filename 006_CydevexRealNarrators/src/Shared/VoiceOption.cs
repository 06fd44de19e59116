/*
 * Voice option enums for two engine versions, each with None as zero.
 */
namespace Cydevex.RealNarrators.Shared {
	internal enum HitachiV3VoiceOption {
		None = 0,

		Use2 = 2,

		/// <summary> f2f音声 </summary>
		Use10 = 10
	}

	internal enum HitachiV4VoiceOption {
		None = 0,
		Use2 = 2
	}
}
