/*
 * BGM placement modes; CreateBgm cuts a separate BGM track only for MixToMovie.
 */
namespace Cydevex.RealNarrators.VideoSaving
{
    public enum VideoBgmMode
    {
        [EnumDisplayName("スライドに埋め込み")]
        EmbedToSlide,
        [EnumDisplayName("動画音声にミックス")]
        MixToMovie,
    }
}
