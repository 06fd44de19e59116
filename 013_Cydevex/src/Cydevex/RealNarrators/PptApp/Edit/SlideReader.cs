/*
 * Reads data from one PowerPoint slide: transition timing, main-sequence effects split into
 * blocks, interactive sequences, media shapes, text boxes in play order and a thumbnail image. The
 * slide and presentation passed to the constructor are held in protected fields and are also used
 * by the editing subclass. Each effect list is built by GetSequence, which also numbers effects
 * that equal an earlier one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Cydevex.RealNarrators.Extensions.IO;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class SlideReader
    {
        protected readonly Presentation _presentation;
        protected readonly Slide _slide;
        /// <summary>
        /// Not readonly, so a subclass constructor can replace it with a logger named after its own
        /// class.
        /// </summary>
        protected Logger _logger;

        internal SlideReader(Slide slide, Presentation presentation)
        {
            _logger = LogManager.GetCurrentClassLogger();

            _slide = slide;
            _presentation = presentation;
        }

        // スライドの切り替え時間
        public SlideTransitionInfo GetTransitionLength()
        {
            // Duration is in seconds and is turned into a TimeSpan; the entry effect and speed are
            // passed through unchanged.
            return new SlideTransitionInfo(_slide.SlideShowTransition.EntryEffect,
                TimeSpan.FromSeconds(_slide.SlideShowTransition.Duration), _slide.SlideShowTransition.Speed);
        }

        // 埋め込んだエフェクトをブロックに分割して返す。
        public EffectInfoBlockCollection GetEffectInfoBlocks()
        {
            return new EffectInfoBlockCollection(
                GroupeEffectInfo(_slide.TimeLine.MainSequence).ToList());
        }

        // サムネールの生成
        public string GetThumbnail(DirectoryInfo dinfo, uint id)
        {
            // The cast happens before the division, so the size is half the slide size in integer
            // points, truncated. Example: a 960 x 540 slide exports at 480 x 270.
            var width = (int) _presentation.PageSetup.SlideWidth / 2;
            var height = (int) _presentation.PageSetup.SlideHeight / 2;
            var imageFileName = GetFileName(dinfo, id, "png");
            // The name slide{id}.png is checked through EnsureNotExists before export, and the
            // path that method returns is the one written and returned.
            imageFileName = new FileInfo(imageFileName).EnsureNotExists().FullName;
            _slide.Export(imageFileName, "png", width, height);
            return imageFileName;
        }

        // メディア情報の取得
        public IReadOnlyList<MediaInfo> GetMediaInfos()
        {
            return SlideMedia.GetMediaInfos(_slide, _presentation);
        }

        public string GetMedia(MediaInfo mediaInfo)
        {
            return SlideMedia.GetMedia(_slide, mediaInfo);
        }

        // サブシーケンス
        public IReadOnlyList<IReadOnlyList<EffectInfo>> GetSubSequences()
        {
            return GetSubSequences(_slide);
        }

        // テキストボックス情報の取得
        public IReadOnlyList<ShapeTextInfo> GetShapeTextInfos()
        {
            // シーケンス情報
            var effects = GetSequence(_slide.TimeLine.MainSequence);

            // Only shapes with text box info are kept. They are ordered by their effect's position
            // in the main sequence, then by on-slide position, then by z-order.
            var result = _slide.Shapes.OfType<Shape>().Select(x => ShapeInfoHelper.GetShapeTextInfo(x, effects))
                .Where(x => x.ShapeTextBoxInfo != null)
                .OrderBy(x => x.EffectInfo, EffectInfoIndexComparer.Instance)
                .ThenBy(x => x.ShapeTextBoxInfo, ShapeTextBoxPositionInfoComparer.Instance)
                .ThenBy(x => x.ShapeInfo, ShapeInfoZOrderComparer.Instance).ToList();

            return result;
        }

        // 分解したエフェクトブロックを返却する。
        IEnumerable<EffectInfoBlock> GroupeEffectInfo(Sequence sequence)
        {
            var work = new List<EffectInfo>();

            foreach (var info in GetSequence(sequence))
            {
                // A click or after-previous trigger starts a new block, and with-previous effects
                // join the current one. Example: Click, With, After gives two blocks, [Click,
                // With] and [After].
                if (info.EffectOption == EffectOption.OnClick ||
                    info.EffectOption == EffectOption.AfterPrevious)
                {
                    if (work.Any())
                    {
                        yield return new EffectInfoBlock(work);
                        work = new List<EffectInfo>();
                    }
                }
                work.Add(info);
            }
            // The last block is emitted after the loop; an empty sequence yields no blocks.
            if (work.Any())
            {
                yield return new EffectInfoBlock(work);
            }
        }

        // 画像ファイル名生成：slide0.png
        string GetFileName(DirectoryInfo dinfo, int i, string Filter)
        {
            var filename = string.Format("{0}{1}.{2}", "slide", i, Filter);
            return Path.Combine(dinfo.FullName, filename);
        }

        string GetFileName(DirectoryInfo dinfo, uint id, string Filter)
        {
            var filename = string.Format("{0}{1}.{2}", "slide", id, Filter);
            return Path.Combine(dinfo.FullName, filename);
        }

        static IReadOnlyList<IReadOnlyList<EffectInfo>> GetSubSequences(Slide slide)
        {
            var result = new List<IReadOnlyList<EffectInfo>>();
            // Each interactive (trigger) sequence becomes its own list, in the collection's order;
            // the main sequence is not included.
            foreach (Sequence sequence in slide.TimeLine.InteractiveSequences)
            {
                var wk = GetSequence(sequence);
                result.Add(wk);
            }
            return result;
        }

        static IReadOnlyList<EffectInfo> GetSequence(Sequence sequence)
        {
            var result = new List<EffectInfo>();

            foreach (Effect effect in sequence)
            {
                var info = EffectInfo.CreateInstance(effect);

                // SameCount is how many earlier effects in this sequence are equal to the new one,
                // so the first of three equal effects gets 0 and the third gets 2.
                var sameCount = result.Count(e => e.Equals(info));

                info.SameCount = sameCount;

                result.Add(info);
            }
            return result;
        }
    }
}
