/*
 * Adds narration audio, caption text boxes, background music and media-bookmark triggers to one
 * PowerPoint slide through the Office interop API, and sets how the slide advances. Each embed
 * method creates a shape and a play or appear effect in a sequence. It then places that effect
 * next to a target effect and returns EffectInfo snapshots, so callers can track what was added
 * and where. Bookmark embedding first looks for an existing bookmark near the requested time. It
 * reuses that bookmark's interactive sequence when one exists and otherwise builds a new sequence.
 * The slide and presentation come from SlideReader, which also supplies every read-only query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using NLog;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class SlideEditor : SlideReader
    {
        internal SlideEditor(Slide slide, Presentation presentation)
            : base(slide, presentation)
        {
            // The base constructor already set a logger, but GetCurrentClassLogger names it after
            // the calling class, so calling it again here makes log entries name SlideEditor
            // instead of SlideReader.
            _logger = LogManager.GetCurrentClassLogger();
        }

        public uint GetSlideId()
        {
            // SlideID is an int in the interop model and is cast to uint, matching the id type
            // GetThumbnail takes.
            return (uint) _slide.SlideID;
        }

        // ナレーションの埋め込み
        public NarrationEmbedResult EmbedNarration(Narration narration, EffectInfo targetInfo,
            EffectOption effectOption, EffectMoveOption effectMoveOption)
        {
            // With no narration, or a narration whose sound file has no content, nothing is added
            // to the slide and the result only echoes the inputs.
            if (narration == null)
            {
                return new NarrationEmbedResult(narration, targetInfo);
            }
            if (!(narration?.NarratorSoundFile.HasContent() ?? false))
            {
                return new NarrationEmbedResult(narration, targetInfo);
            }
            // GetTarget resolves the target effect and, through s, the sequence that holds it;
            // when no sequence comes back, the new effect goes into the main (click) sequence.
            var e = EffectHelper.GetTarget(targetInfo, _slide, out var s);
            if (s == null)
            {
                s = _slide.TimeLine.MainSequence;
            }
            var sound = EffectHelper.EmbedSoundShape(_slide, narration);

            // Resampling happens on the embedded shape before the play effect is created, so the
            // effect always refers to the final media.
            if (narration.Resample)
            {
                EffectHelper.ResampleForMp3(sound);
            }
            var embed = EffectHelper.EmbedSoundPlayEffect(s, sound);
            // The new play effect is first added to s and then moved relative to e according to
            // effectMoveOption; the trigger type is set only after the move.
            EffectHelper.MoveEffect(embed, e, effectMoveOption, s);
            embed.Timing.TriggerType = effectOption.GetTriggerType();

            // The result carries both the new effect and the target effect, so a caller can later
            // find where the narration was inserted.
            return new NarrationEmbedResult(EffectInfo.CreateInstance(embed), narration, EffectInfo.CreateInstance(e));
        }

        // テロップの埋め込み
        public CaptionEmbedResult EmbedCaption(Caption telop, EffectInfo targetInfo, EffectOption effectOption,
            EffectMoveOption effectMoveOption)
        {
            if (telop == null)
            {
                return new CaptionEmbedResult(telop, targetInfo);
            }
            // Unlike EmbedNarration, a missing target returns early here, before any shape is
            // created.
            if (targetInfo == null)
            {
                return new CaptionEmbedResult(telop, targetInfo);
            }
            //Remove の情報も必要

            var original = EffectHelper.GetTarget(targetInfo, _slide, out var s);
            if (s == null)
            {
                s = _slide.TimeLine.MainSequence;
            }
            // The caption text box is created first, then an appear effect for it is added to s
            // and moved next to the original effect.
            var embed = EffectHelper.EmbedCaptionEffect(EffectHelper.EmbedTextShape(_slide, telop, _presentation), s);
            EffectHelper.MoveEffect(embed, original, effectMoveOption, s);
            embed.Timing.TriggerType = effectOption.GetTriggerType();

            // The hide effect is added after the show effect is positioned and is triggered after
            // the previous one, so the caption is removed once the effect before it finishes.
            var removeEffect = EffectHelper.AddCaptionHideEffect(embed, s);
            removeEffect.Timing.TriggerType = MsoAnimTriggerType.msoAnimTriggerAfterPrevious;

            return new CaptionEmbedResult(EffectInfo.CreateInstance(embed), EffectInfo.CreateInstance(removeEffect),
                telop, EffectInfo.CreateInstance(original));
        }

        // BGMの埋め込み
        public EffectInfo EmbedBgm(BgmInfo bgm, EffectInfo targetInfo, EffectOption effectOption,
            EffectMoveOption effectMoveOption)
        {
            // Only the target effect is used from GetTarget; the sequence it returns is replaced,
            // so BGM is always added to the main sequence.
            var original = EffectHelper.GetTarget(targetInfo, _slide, out var s);
            s = _slide.TimeLine.MainSequence;

            // The media is inserted as an embedded copy, not a link (LinkToFile false,
            // SaveWithDocument true), at position 200,200 with zero width and height.
            var sound = _slide.Shapes.AddMediaObject2(bgm.FileName, MsoTriState.msoFalse, MsoTriState.msoTrue,
                200f, 200f, 0f, 0f);
            if (bgm.Resample)
            {
                EffectHelper.ResampleForMp3(sound);
            }
            EffectHelper.SetBgmSettings(sound,bgm);
            // The play effect starts with the previous one, so the music begins without a click
            // once it reaches its place in the order.
            var embed = s.AddEffect(sound, MsoAnimEffect.msoAnimEffectMediaPlay, MsoAnimateByLevel.msoAnimateLevelNone,
                MsoAnimTriggerType.msoAnimTriggerWithPrevious);

            EffectHelper.MoveEffect(embed, original, effectMoveOption, s);

            return EffectInfo.CreateInstance(embed);
        }

        // BGMの埋め込み More
        public ShapeInfo EmbedBgmShape(BgmInfo bgm)
        {
            // Adds the BGM file as an embedded media shape without creating any animation effect,
            // and returns only the shape description.
            var sound = _slide.Shapes.AddMediaObject2(bgm.FileName, MsoTriState.msoFalse, MsoTriState.msoTrue);
            if(bgm.Resample)
            {
                EffectHelper.ResampleForMp3(sound);
            }

            return ShapeInfoHelper.From(sound);
        }

        /// <summary>
        /// Embeds the bgm.
        /// </summary>
        /// <param name="bgm">The BGM.</param>
        /// <returns>Effect Info.</returns>

        public EffectInfo EmbedBgmFirst(BgmInfo bgm)
        {
            // The shape is embedded without a play effect in the main sequence; playback is set
            // through the shape's AnimationSettings.PlaySettings instead.
            var sound = _slide.Shapes.AddMediaObject2(bgm.FileName, MsoTriState.msoFalse, MsoTriState.msoTrue);
            if (bgm.Resample)
            {
                EffectHelper.ResampleForMp3(sound);
            }
            // 埋め込んだ音声シェイプをBGMとして設定
            var bgmSoundShape = sound.AnimationSettings;
            bgmSoundShape.PlaySettings.PlayOnEntry = Microsoft.Office.Core.MsoTriState.msoTrue;
            // シェイプのサウンドが終了してもスライドが次に進まない設定
            bgmSoundShape.PlaySettings.PauseAnimation = Microsoft.Office.Core.MsoTriState.msoFalse;
            // 他のアニメーションが終了するまで繰返し、最大で999回まで
            bgmSoundShape.PlaySettings.StopAfterSlides = 999;
            return null;
        }

        /// <summary>
        /// BGMのFix用
        /// </summary>
        /// <param name="bgmEffect"></param>
        public void FixBgmEffect(EffectInfo bgmEffect)
        {
        }

        // ブックマークの登録
        public MediaBookmarkEmbedResult EmbedBookmark(int shapeId, TimeSpan timing,
            Narration narration, Caption caption)
        {
            // The media shape whose timeline gets the bookmark is looked up by its shape id.
            var shape = EffectHelper.FindMediaShape(shapeId, _slide);

            // 古いブックマーク（もしあれば）
            var bookmarkFound = Find(shape.MediaFormat.MediaBookmarks.ToBookMarkInfos().ToList(),
                timing, out var oldBookmark); // 古いブックマーク

            // The main-sequence play effect of the media shape is recorded before any change, so
            // every result, including Failed, reports it.
            var oldEffect = EffectInfo.CreateInstance(SlideMedia.FindMediaPlayEffect(_slide, shape));

            // A missing narration fails only after both lookups, so the Failed result still
            // carries the nearby bookmark and old effect.
            if (narration == null)
            {
                return new MediaBookmarkEmbedResult(BookmarkEmbedResultType.Failed, oldBookmark,
                    oldEffect, narration, caption, null, null, null);
            }
            // The narration sound shape is embedded once here and is used by whichever of the
            // three branches follows.
            var sound = EffectHelper.EmbedSoundShape(_slide, narration);
            if (narration.Resample)
            {
                EffectHelper.ResampleForMp3(sound);
            }

            if (!bookmarkFound)
            {
                _logger.Debug("New bookmark + New sequence.");

                // ナレーション再生用エフェクトの追加
                var bookmark = EffectHelper.AddBookMark(shape, timing);
                // Each new bookmark gets its own interactive sequence whose first effect fires
                // when playback of shape reaches the bookmark by name.
                var newSequence = _slide.TimeLine.InteractiveSequences.Add(-1);
                var soundNarrationEffect = newSequence.AddTriggerEffect(sound,
                    MsoAnimEffect.msoAnimEffectMediaPlay, MsoAnimTriggerType.msoAnimTriggerOnMediaBookmark,
                    shape, bookmark.Name, MsoAnimateByLevel.msoAnimateLevelNone);

                if (caption == null)
                {
                    return new MediaBookmarkEmbedResult(
                        BookmarkEmbedResultType.NewBookmarkNewSequence,
                        new BookMarkInfo(bookmark),
                        oldEffect, narration, caption, EffectInfo.CreateInstance(soundNarrationEffect), null, null);
                }
                // テロップ追加
                var captionTextBox = EffectHelper.EmbedTextShape(_slide, caption, _presentation);
                // The caption appears together with the narration trigger, because the effect is
                // added WithPrevious into the same sequence.
                var addCaptionEffect = newSequence.AddEffect(captionTextBox, MsoAnimEffect.msoAnimEffectAppear,
                    MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);

                // 削除
                var removeCaptionEffect = newSequence.AddEffect(addCaptionEffect.Shape,
                    MsoAnimEffect.msoAnimEffectAppear, MsoAnimateByLevel.msoAnimateLevelNone,
                    MsoAnimTriggerType.msoAnimTriggerAfterPrevious);
                removeCaptionEffect.Exit = MsoTriState.msoTrue;
                return new MediaBookmarkEmbedResult(
                    BookmarkEmbedResultType.NewBookmarkNewSequence,
                    new BookMarkInfo(bookmark),
                    oldEffect, narration, caption, EffectInfo.CreateInstance(soundNarrationEffect),
                    EffectInfo.CreateInstance(addCaptionEffect), EffectInfo.CreateInstance(removeCaptionEffect));
            }

            // The existing-sequence path needs both a sequence triggered by the old bookmark and
            // at least one effect block after the trigger.
            if (GetBookmarkSequence(_slide.TimeLine.InteractiveSequences,
                    oldBookmark.Name, out var seq, out var list) && list.Count >= 1)
            {
                _logger.Debug("Existing bookmark + Existing sequence.");

                // ナレーションの追加
                var soundNarrationEffect = seq.AddEffect(sound, MsoAnimEffect.msoAnimEffectMediaPlay,
                    MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                // list[0] is the trigger effect plus everything that starts with it, so the
                // narration is placed after that block's last effect and still starts with the
                // trigger.
                soundNarrationEffect.MoveAfter(list[0].Last());

                if (caption == null)
                {
                    return new MediaBookmarkEmbedResult(
                        BookmarkEmbedResultType.ExistingBookmarkExistingSequence,
                        oldBookmark,
                        oldEffect, narration, caption, EffectInfo.CreateInstance(soundNarrationEffect), null, null);
                }
                var captionTextBox = EffectHelper.EmbedTextShape(_slide, caption, _presentation);

                // テロップ追加
                var addCaptionEffect = seq.AddEffect(captionTextBox, MsoAnimEffect.msoAnimEffectAppear,
                    MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                // The caption's appear effect follows the narration directly, so it also starts
                // with the trigger block.
                addCaptionEffect.MoveAfter(soundNarrationEffect);

                // 削除
                var removeCaptionEffect = seq.AddEffect(addCaptionEffect.Shape, MsoAnimEffect.msoAnimEffectAppear,
                    MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerAfterPrevious);
                // If a second block exists (the next effect that waits for a click or for the
                // previous effect), the caption is hidden after it ends; with only one block it is
                // hidden right after it appears.
                if (list.Count >= 2)
                {
                    removeCaptionEffect.MoveAfter(list[1].Last());
                }
                else
                {
                    removeCaptionEffect.MoveAfter(addCaptionEffect);
                }
                removeCaptionEffect.Exit = MsoTriState.msoTrue;
                return new MediaBookmarkEmbedResult(
                    BookmarkEmbedResultType.ExistingBookmarkExistingSequence,
                    oldBookmark,
                    oldEffect, narration, caption, EffectInfo.CreateInstance(soundNarrationEffect),
                    EffectInfo.CreateInstance(addCaptionEffect), EffectInfo.CreateInstance(removeCaptionEffect));
            }
            else
            {
                // Reached when a bookmark within tolerance exists but no interactive sequence is
                // triggered by it yet, so the old bookmark's name becomes the trigger of a new
                // sequence.
                _logger.Debug("Existing bookmark + New sequence.");

                // 新しいシーケンスを追加しトリガーはブックマーク。
                var bookmarkName = oldBookmark.Name;
                var newSequence = _slide.TimeLine.InteractiveSequences.Add(-1);

                var soundNarrationEffect = newSequence.AddTriggerEffect(sound, MsoAnimEffect.msoAnimEffectMediaPlay,
                    MsoAnimTriggerType.msoAnimTriggerOnMediaBookmark,
                    shape, bookmarkName, MsoAnimateByLevel.msoAnimateLevelNone);

                if (caption == null)
                {
                    return new MediaBookmarkEmbedResult(
                        BookmarkEmbedResultType.ExistingBookmarkNewSequence,
                        oldBookmark,
                        oldEffect, narration, caption, EffectInfo.CreateInstance(soundNarrationEffect), null, null);
                }
                // テロップ追加
                var captionTextBox = EffectHelper.EmbedTextShape(_slide, caption, _presentation);
                var addCaptionEffect = newSequence.AddEffect(captionTextBox, MsoAnimEffect.msoAnimEffectAppear,
                    MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);

                // 削除
                var removeCaptionEffect = newSequence.AddEffect(addCaptionEffect.Shape,
                    MsoAnimEffect.msoAnimEffectAppear, MsoAnimateByLevel.msoAnimateLevelNone,
                    MsoAnimTriggerType.msoAnimTriggerAfterPrevious);
                removeCaptionEffect.Exit = MsoTriState.msoTrue;
                return new MediaBookmarkEmbedResult(
                    BookmarkEmbedResultType.ExistingBookmarkNewSequence,
                    oldBookmark,
                    oldEffect, narration, caption, EffectInfo.CreateInstance(soundNarrationEffect),
                    EffectInfo.CreateInstance(addCaptionEffect), EffectInfo.CreateInstance(removeCaptionEffect));
            }
        }

        public void SetClickEffectTriggerType()
        {
            // Delegates to EffectHelper, which applies the click trigger setting across this
            // slide's effects.
            EffectHelper.SetClickEffectTriggerType(_slide);
        }

        public void SetTimingAdvanceMode(float advanceSeconds)
        {
            // The slide advances on a click or after advanceSeconds, whichever comes first.
            _slide.SlideShowTransition.AdvanceOnClick = MsoTriState.msoTrue;
            _slide.SlideShowTransition.AdvanceOnTime = MsoTriState.msoTrue;
            _slide.SlideShowTransition.AdvanceTime = advanceSeconds;
        }

        public void SetManualAdvanceMode()
        {
            _slide.SlideShowTransition.AdvanceOnClick = MsoTriState.msoTrue;
            // Only the click advances the slide; AdvanceTime is left as it was but has no effect
            // while AdvanceOnTime is off.
            _slide.SlideShowTransition.AdvanceOnTime = MsoTriState.msoFalse;
        }

        public void SetBgmSlide()
        {
            // The slide advances on its own after 0.001 s, with no entry effect and a 0.001 s
            // transition, so it passes almost at once during a show.
            _slide.SlideShowTransition.AdvanceOnTime = MsoTriState.msoTrue;
            _slide.SlideShowTransition.AdvanceTime = 0.001f;
            _slide.SlideShowTransition.EntryEffect = PpEntryEffect.ppEffectNone;
            _slide.SlideShowTransition.Duration = 0.001f;
            _slide.SlideShowTransition.Speed = PpTransitionSpeed.ppTransitionSpeedFast;
        }

        // ブックマークのエフェクトを取得する。
        private bool GetBookmarkSequence(Sequences sequences, string bookMark,
            out Sequence targetSequence, out List<List<Effect>> list)
        {
            // Sequences and effects in the interop collections are indexed from 1, so both loops
            // run from 1 to Count inclusive.
            for (var i = 1; i <= sequences.Count; i++) // ブックマークを全探索
            {
                var s = sequences[i];
                for (var j = 1; j <= s.Count; j++) // トリガーを全探索
                {
                    var e = s[j];
                    // The first effect in any interactive sequence that is triggered by the named
                    // bookmark decides the result; later matches are never checked.
                    if (e.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnMediaBookmark &&
                        e.Timing.TriggerBookmark.Equals(bookMark))
                    {
                        _logger.Debug("Bookmark effect found.");
                        targetSequence = s;
                        // The blocks start at the trigger effect's index, so effects in that
                        // sequence before the trigger are left out.
                        list = ListMediaBookmarkEffects(s, j);
                        return true;
                    }
                }
            }
            _logger.Debug("Bookmark effect not found.");
            targetSequence = null;
            list = null;
            return false;
        }

        // トリガーのエフェクト + 同時再生している後続のエフェクト
        private List<List<Effect>> ListMediaBookmarkEffects(Sequence s, int triggerEffectIndex)
        {
            // Groups the effects from the trigger to the end of the sequence into blocks: any
            // effect not triggered WithPrevious opens a new block. Example: trigger, With, After,
            // With gives [[trigger, With], [After, With]].
            var result = new List<List<Effect>>();
            for (var i = triggerEffectIndex; i <= s.Count; i++)
            {
                var effect = s[i];
                if (effect.Timing.TriggerType != MsoAnimTriggerType.msoAnimTriggerWithPrevious)
                {
                    result.Add(new List<Effect>());
                }
                // If the first effect looked at is WithPrevious no block exists yet, so one is
                // opened to hold it.
                if (result.LastOrDefault() == null)
                {
                    result.Add(new List<Effect>());
                }
                result.Last().Add(effect);
            }
            return result;
        }

        private static bool Find(IReadOnlyList<BookMarkInfo> bookMarkInfos,
            TimeSpan timeSpan, out BookMarkInfo bookMarkInfo)
        {
            if (bookMarkInfos.IsEmpty())
            {
                bookMarkInfo = null;
                return false;
            }
            // MinByWithTies keeps every bookmark at the smallest distance; when several tie, the
            // first one in list order is taken.
            var target = bookMarkInfos
                .MinByWithTies(x => Math.Abs(timeSpan.TotalMilliseconds - x.Position.TotalMilliseconds))
                .ToList();

            if (target.IsEmpty())
            {
                bookMarkInfo = null;
                return false;
            }
            // Distances are in milliseconds. Example: bookmarks at 1000 and 2000 ms and timing
            // 1020 ms give a distance of 20, so the 1000 ms bookmark matches; timing 1040 ms gives
            // 40 > 30, so no match.
            const double TOLERANCE = 30;
            var temp = target[0];
            if (Math.Abs(timeSpan.TotalMilliseconds - temp.Position.TotalMilliseconds) > TOLERANCE)
            {
                bookMarkInfo = null;
                return false;
            }
            bookMarkInfo = temp;
            return true;
        }
    }
}
