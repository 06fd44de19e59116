/*
 * Carries one request to narrate at a bookmark: the shape it belongs to, its time within the
 * media, the narration to insert, and the media play effect that owns it.
 */
using System;
using System.Collections.Generic;

using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;

namespace Cydevex.RealNarrators.SlideEditing
{
    /// <summary>
    /// ナレーションを挿入する、
    /// ブックマークの情報を保持したオブジェクト
    /// </summary>
    public class BookmarkEmbedInfo
    {
        /// <summary>
        /// mediaPlayEffect is null when EmbedInfoFactory finds no media effect with the same shape
        /// id, and such bookmarks sort last.
        /// </summary>
        public BookmarkEmbedInfo(
            int shapeId,
            TimeSpan position,
            IReadOnlyList<IReadingInfo> narration,
            EffectInfo mediaPlayEffect)
        {
            ShapeId = shapeId;
            Position = position;
            Narration = narration;
            MediaPlayEffect = mediaPlayEffect;
        }

        /// <summary>
        /// 所属する図形の CId
        /// </summary>
        public int ShapeId { get; }

        /// <summary>
        /// メディアの再生時間上のブックマークの時間
        /// </summary>
        public TimeSpan Position { get; }

        /// <summary>
        /// ナレーション
        /// </summary>
        public IReadOnlyList<IReadingInfo> Narration { get; }

        /// <summary>
        /// ブックマークを所有する再生エフェクト
        /// </summary>
        public EffectInfo MediaPlayEffect { get; }

        /// <summary>
        /// Shows only the shape and the position, not the narration or the effect.
        /// </summary>
        public override string ToString() => $"{nameof(ShapeId)}: {ShapeId}, {nameof(Position)}: {Position}";
    }
}
