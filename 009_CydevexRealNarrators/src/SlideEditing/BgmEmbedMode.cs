/*
 * Chooses where background music goes: a new dedicated slide, the first slide, or movie
 * composition.
 */
namespace Cydevex.RealNarrators.SlideEditing
{
	#region Embed BGM

	public enum BgmEmbedMode
	{
		/// <summary>新しいBGM埋め込み用スライドを作る</summary>
		EmbedToBgmSlide,

		/// <summary>最初のスライドにBGMを埋め込む</summary>
		EmbedToFirstSlide,

		/// <summary>動画合成モード</summary>
		MovieComposition,
	};

	#endregion Embed BGM
}
