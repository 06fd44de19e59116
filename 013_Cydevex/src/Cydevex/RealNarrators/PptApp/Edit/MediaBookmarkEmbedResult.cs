/*
 * Immutable result records for embedding media playback at a media bookmark, together with its
 * narration and optional caption animations. MediaBookmarkEmbedResult gathers each effect that was
 * produced. Its Success depends only on NarrationEffect being non-null, so a result that carries a
 * Type and a MediaPlayEffect but no narration effect still reports failure. BookMarkInfo copies a
 * MediaBookmark's name and position out of the COM object into plain .NET values.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    /// <summary>
    /// ブックマークへのメディアの再生とそのナレーション再生アニメーションの追加結果を表現します。
    /// </summary>
    public class MediaBookmarkEmbedResult
    {
        /// <summary>
        /// 引数を格納してこのクラスのインスタンスを初期化します。
        /// </summary>
        public MediaBookmarkEmbedResult(
            BookmarkEmbedResultType type,
            BookMarkInfo bookMarkInfo,
            EffectInfo mediaPlayEffect,
            Narration narration,
            Caption caption = null,
            EffectInfo narrationEffect = null,
            EffectInfo captionEffect = null,
            EffectInfo captionHideEffect = null)
        {
            // Caption and the three trailing effects default to null, so callers that omit them
            // leave those properties null, and only narrationEffect affects Success.
            Type = type;
            BookMarkInfo = bookMarkInfo;
            MediaPlayEffect = mediaPlayEffect;
            NarrationEffect = narrationEffect;
            Narration = narration;
            CaptionEffect = captionEffect;
            CaptionHideEffect = captionHideEffect;
            Caption = caption;
        }

        /// <summary>
        /// 結果を取得します。
        /// </summary>
        public BookmarkEmbedResultType Type { get; }

        /// <summary>
        /// <see cref="Microsoft.Office.Interop.PowerPoint.MediaBookmark"/>より作成した値を取得します。
        /// </summary>
        public BookMarkInfo BookMarkInfo { get; }

        /// <summary>
        /// メディアの再生アニメーション情報を取得します。
        /// </summary>
        public EffectInfo MediaPlayEffect { get; }

        /// <summary>
        /// ナレーションの再生アニメーション情報を取得します。
        /// </summary>
        public EffectInfo NarrationEffect { get; }

        /// <summary>
        /// 格納先のオーディオファイルを取得します。
        /// </summary>
        public Narration Narration { get; }

        /// <summary>
        /// <see cref="Caption"/>再生アニメーションの情報を取得します。
        /// </summary>
        public EffectInfo CaptionEffect { get; }

        /// <summary>
        /// <see cref="CaptionEffect"/>に対する<see cref="Caption"/>非表示アニメーションの情報を取得します。
        /// </summary>
        public EffectInfo CaptionHideEffect { get; }

        /// <summary>
        /// <see cref="Narration"/>の字幕を取得します。
        /// </summary>
        public Caption Caption { get; }

        /// <summary>
        /// 格納および追加処理が成功したかを取得します。
        /// </summary>
        public bool Success => NarrationEffect != null;
    }

    /// <summary>
    /// <see cref="Microsoft.Office.Interop.PowerPoint.MediaBookmark"/>から取得できる情報を保持します。
    /// </summary>
    public class BookMarkInfo
    {
        /// <summary>
        /// 引数から値を取得して、このクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="mediaBookmark"> <see cref="Microsoft.Office.Interop.PowerPoint.MediaBookmark"/> </param>
        public BookMarkInfo(MediaBookmark mediaBookmark)
        {
            // Both values are copied here at construction, so later reads of Name and Position do
            // not touch the MediaBookmark COM object.
            Name = mediaBookmark.Name;
            // Position is taken as milliseconds, so 1500 becomes a TimeSpan of 00:00:01.5.
            Position = TimeSpan.FromMilliseconds(mediaBookmark.Position);
        }

        /// <summary>
        /// ブックマーク名を取得します。
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 再生開始位置を取得します。
        /// </summary>
        public TimeSpan Position { get; }

        /// <summary>
        /// 格納されている値を示す文字列を返します。
        /// </summary>
        /// <returns>格納されている値を示す文字列</returns>
        public override string ToString()
        {
            // A bookmark named Intro at 1500 ms gives "Name: Intro, Position: 00:00:01.5000000".
            return $"{nameof(Name)}: {Name}, {nameof(Position)}: {Position}";
        }
    }
}
