/*
 * Turns a slide's effects and its embedded narration, caption and BGM data into an ordered list of
 * groups of Rn3AnimationViewModel, where each inner list is one group of rows shown together.
 * Create walks the slide in playback order: a BGM group first, then the slide-start block, then
 * each effect block of the slide, then the slide-end blocks. An effect block with matching embed
 * data is expanded by the BlockEmbedInfo overload, which splits narration into per-group narration
 * and caption rows. Without embed data, only the block's effects become rows. CreateDummy returns
 * fixed sample groups built from placeholder resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    /// <summary>
    /// Holds no state; every call builds new view models, so results are never shared between
    /// calls.
    /// </summary>
    public static class Rn3AnimationViewModelFactory
    {
        /// <summary>
        /// Returns four fixed groups of placeholder rows: narration and caption; effect, narration
        /// and caption; BGM alone; then narration and caption. Every detail text is the null-detail
        /// resource.
        /// </summary>
        internal static IList<IList<Rn3AnimationViewModel>> CreateDummy() => new List<IList<Rn3AnimationViewModel>>
        {
            new List<Rn3AnimationViewModel> { CreateDummyN(), CreateDummyC() },
            new List<Rn3AnimationViewModel> { CreateDummyE(), CreateDummyN(), CreateDummyC() },
            new List<Rn3AnimationViewModel> { CreateDummyB() },
            new List<Rn3AnimationViewModel> { CreateDummyN(), CreateDummyC() },
        };

        /// <summary>
        /// Builds the whole result synchronously and wraps it with Task.FromResult, so awaiting it
        /// completes at once. The order of the additions below is the order of the groups.
        /// </summary>
        internal static Task<IList<IList<Rn3AnimationViewModel>>> Create(RnSlide slide, SlideEmbedInfo slideEmbedInfo)
        {
            var list = new List<IList<Rn3AnimationViewModel>>();

            // BGM, when present, forms the first group and stands alone in it.
            if (slideEmbedInfo.Bgm != null)
            {
                var blocks = new List<Rn3AnimationViewModel> { CreateBgm(slideEmbedInfo.Bgm) };
                list.Add(blocks);
            }
            // Slide-start data goes before any effect. AddRange enumerates the lazy groups at
            // once, so the null checks in CreateBlocks and AppendBlocks run here.
            var smStartAnims = CreateAnimationBlock(slideEmbedInfo.SlideStart);
            list.AddRange(smStartAnims);

            foreach (var slideEffectInfo in slide.EffectInfos)
            {
                // Only the first embed whose Target equals this effect block is used; any further
                // matches are ignored.
                var bei = slideEmbedInfo.Effects.FirstOrDefault(x => x.Target == slideEffectInfo);
                if (bei != null)
                {
                    var smAppAnims = CreateAnimationBlock(bei);
                    list.AddRange(smAppAnims);
                }
                else
                {
                    // With no embed data, the block's effects become a single group, or no group
                    // when the block is empty.
                    var heAnims = CreateAnimationBlock(slideEffectInfo);
                    list.AddRange(heAnims);
                }
            }

            // Each slide-end block is expanded in stored order, after all effect blocks.
            var scs = slideEmbedInfo.SlideEnd;
            foreach (var slideAnim in scs)
            {
                var smEndAnims = CreateAnimationBlock(slideAnim);
                list.AddRange(smEndAnims);
            }
            return Task.FromResult((IList<IList<Rn3AnimationViewModel>>)list);
        }

        private static IEnumerable<IList<Rn3AnimationViewModel>> CreateAnimationBlock(BlockEmbedInfo blockEmbedInfo)
        {
                // With no target effects there is nothing to attach narration to, so CreateBlocks
                // yields only the narration groups.
                if (blockEmbedInfo.Target == null || blockEmbedInfo.Target.IsEmpty())
                {
                    return CreateBlocks(blockEmbedInfo);
                }
                // WithPrevious merges the first narration group into the effects' group. Any other
                // option keeps the effects in their own group ahead of the narration.
                if (blockEmbedInfo.Option == EffectOption.WithPrevious)
                {
                    return AppendBlocks(blockEmbedInfo);
                }
                else
                {
                    return CreateBlocks(blockEmbedInfo); ;
                }
        }

        /// <summary>
        /// スライド、アニメごと（開始、終了はスライドオブジェクトから）
        /// </summary>
        /// <param name="effectInfoBlock"></param>
        /// <returns></returns>
        private static IEnumerable<IList<Rn3AnimationViewModel>> CreateAnimationBlock(EffectInfoBlock effectInfoBlock)
        {
            if (effectInfoBlock.IsEmpty())
            {
                // An empty block adds no group at all rather than an empty one.
                return Enumerable.Empty < IList <Rn3AnimationViewModel >> ();
            }
            // A non-empty block becomes exactly one group, with one row per effect in block order.
            return EnumerableEx.Return(effectInfoBlock.Select(x => Create(x)).ToList());
}

        /// <summary>
        /// 音声ごと（ブロック開始から）
        /// </summary>
        /// <param name="blockEmbedInfo"></param>
        /// <returns></returns>
        private static IEnumerable<IList<Rn3AnimationViewModel>> CreateBlocks(BlockEmbedInfo blockEmbedInfo)
        {
            // Because this method is an iterator, the check runs only when enumeration starts, not
            // when the method is called.
            if (blockEmbedInfo == null)
            {
                throw new ArgumentNullException();
            }

            // Example: two effects and three narration groups yield [E1,E2], [N1,C1], [N2,C2],
            // [N3,C3]. With no effects, the first group is left out.
            if (blockEmbedInfo.Target?.Any() == true)
            {
                var tList = blockEmbedInfo.Target
                    .Select(x => Create(x))
                    .ToList();
                yield return tList;
            }
            var readingInfos = blockEmbedInfo.Narration;
            // ReadingInfoGrouping decides how the reading infos are split. Each resulting group
            // yields one narration row and one caption row, narration first.
            var gReadingInfos = ReadingInfoGrouping.GroupReadingInfos(readingInfos);
            foreach (var groupedReadingInfo in gReadingInfos)
            {
                var list = new List<Rn3AnimationViewModel>();
                var h = CreateNarration(groupedReadingInfo);
                list.Add(h);

                var h2 = CreateCaption(groupedReadingInfo);
                list.Add(h2);

                yield return list;
            }
        }

        /// <summary>
        /// ブロック開始からだが、音声（・字幕）・アニメごとに
        /// </summary>
        /// <param name="blockEmbedInfo"></param>
        /// <returns></returns>
        private static IEnumerable<IList<Rn3AnimationViewModel>> AppendBlocks(BlockEmbedInfo blockEmbedInfo)
        {
            if (blockEmbedInfo == null)
            {
                throw new ArgumentNullException(nameof(blockEmbedInfo));
            }

            // A null Target gives an empty list, so the first group still exists and receives the
            // first narration and caption.
            var tList = blockEmbedInfo.Target?
                .Select(x => Create(x))
                .ToList()
                ?? new List<Rn3AnimationViewModel>();

            var readingInfos = blockEmbedInfo.Narration;
            var gReadingInfos = ReadingInfoGrouping.GroupReadingInfos(readingInfos);
            // Example: two effects and three narration groups yield [E1,E2,N1,C1], [N2,C2],
            // [N3,C3]. With no narration, the first group holds only the effects.
            var advFirstElem = gReadingInfos
                .FirstOrDefault();
            if (advFirstElem != null)
            {
                tList.Add(CreateNarration(advFirstElem));
                tList.Add(CreateCaption(advFirstElem));
            }
            // The first group is yielded even when it is empty.
            yield return tList;

                
            // Skip(1) leaves out the group already merged above, so each narration group appears
            // once.
            foreach (var groupedReadingInfo in gReadingInfos.Skip(1))
            {
                var list = new List<Rn3AnimationViewModel>();
                var h = CreateNarration(groupedReadingInfo);
                list.Add(h);

                var h2 = CreateCaption(groupedReadingInfo);
                list.Add(h2);

                yield return list;
            }
        }

        /// <summary>
        /// True only for 0 &lt;= index &lt; blocks.Count. For a Count of 3, both index 3 and index
        /// -1 give false.
        /// </summary>
        private static bool IsIn(int sAnimeIndex, EffectInfoBlockCollection blocks)
        {
            var b = sAnimeIndex >= 0;
            var c = sAnimeIndex < blocks.Count;
            return b && c;
        }

        /// <summary>
        /// Builds one row for a slide effect; its text comes from the view model's EffectInfo
        /// constructor.
        /// </summary>
        private static Rn3AnimationViewModel Create(EffectInfo eInfo)
        {
            return new Rn3AnimationViewModel(eInfo);
        }

        /// <summary>
        /// Detail text joins the group's reading text via ConcatRead, while the caption row uses
        /// ConcatShow on the same group.
        /// </summary>
        private static Rn3AnimationViewModel CreateNarration(IEnumerable<IReadingInfo> eInfo)
        {
            return new Rn3AnimationViewModel(
                Properties.Resources.EditAnimationListView_Rn3AnimationSummaryNarration,
                eInfo.ConcatRead(),
                Rn3AnimationViewModel.Type.Narration);
        }

        /// <summary>
        /// Detail text joins the group's displayed text via ConcatShow.
        /// </summary>
        private static Rn3AnimationViewModel CreateCaption(IEnumerable<IReadingInfo> eInfo)
        {
            return new Rn3AnimationViewModel(
                Properties.Resources.EditAnimationListView_Rn3AnimationSummaryCaption,
                eInfo.ConcatShow(),
                Rn3AnimationViewModel.Type.Caption);
        }

        /// <summary>
        /// The BGM row shows the BGM file name as its detail.
        /// </summary>
        private static Rn3AnimationViewModel CreateBgm(BgmInfo eInfo)
        {
            return new Rn3AnimationViewModel(
                Properties.Resources.EditAnimationListView_Rn3AnimationSummaryBgm,
                eInfo.FileName,
                Rn3AnimationViewModel.Type.Bgm);
        }

        /// <summary>
        /// ナレーション
        /// </summary>
        /// <returns></returns>
        private static Rn3AnimationViewModel CreateDummyN()
        {
            return new Rn3AnimationViewModel(
                Properties.Resources.EditAnimationListView_Rn3AnimationSummaryNarration,
                Properties.Resources.EditAnimationListView_EditAnimationListViewResourceRn3AnimationDetailNull,
                Rn3AnimationViewModel.Type.Narration);
        }
        private static Rn3AnimationViewModel CreateDummyC()
        {
            return new Rn3AnimationViewModel(
                Properties.Resources.EditAnimationListView_Rn3AnimationSummaryCaption,
                Properties.Resources.EditAnimationListView_EditAnimationListViewResourceRn3AnimationDetailNull,
                Rn3AnimationViewModel.Type.Caption);
        }
        private static Rn3AnimationViewModel CreateDummyB()
        {
            return new Rn3AnimationViewModel(
                Properties.Resources.EditAnimationListView_Rn3AnimationSummaryBgm,
                Properties.Resources.EditAnimationListView_EditAnimationListViewResourceRn3AnimationDetailNull,
                Rn3AnimationViewModel.Type.Bgm);
        }
        /// <summary>
        /// The effect summary format is filled with an empty string, so the placeholder effect row
        /// shows no effect name.
        /// </summary>
        private static Rn3AnimationViewModel CreateDummyE()
        {
            return new Rn3AnimationViewModel(
                string.Format(Properties.Resources.EditAnimationListView_Rn3AnimationSummaryEffect, ""),
                Properties.Resources.EditAnimationListView_EditAnimationListViewResourceRn3AnimationDetailNull,
                Rn3AnimationViewModel.Type.Effect);
        }
    }
}
