/*
 * Wraps one interop Presentation and changes its slide-show setup: show type, advance mode, slide
 * range, looping, media controls, per-slide transition timing, effect triggers and which slides
 * are hidden. Slides are named by their SlideID, passed in as uint and cast to int, and turned
 * into current SlideIndex positions only where the show range needs them. When an id cannot be
 * resolved, the range setters fall back to the first or last slide that is not hidden. The setters
 * write straight into the live presentation with nothing buffered, so a later call overwrites what
 * an earlier one set.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class PresentationEditor
    {
        /// <summary>
        /// The presentation every method reads and changes; apart from the logger the editor keeps
        /// no other state.
        /// </summary>
        private readonly Presentation _presentation;
        private readonly ILogger _logger;

        /// <summary>
        /// Internal, so editors are only created within this assembly, each around a presentation
        /// it is handed.
        /// </summary>
        internal PresentationEditor(Presentation presentation)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _presentation = presentation;
        }
        //---------------------------------------------------
        // Show
        public void SetShowKioskType()
        {
            // Each of the four show-type setters changes only SlideShowSettings.ShowType, so the
            // last one called wins.
            _presentation.SlideShowSettings.ShowType = PpSlideShowType.ppShowTypeKiosk;
        }
        public void SetShowSpeakerType()
        {
            _presentation.SlideShowSettings.ShowType = PpSlideShowType.ppShowTypeSpeaker;
        }
        public void SetShowWindowType()
        {
            _presentation.SlideShowSettings.ShowType = PpSlideShowType.ppShowTypeWindow;
        }
        public void SetShowWindow2Type()
        {
            _presentation.SlideShowSettings.ShowType = PpSlideShowType.ppShowTypeWindow2;
        }
        //---------------------------------------------------
        // Resample
        public void ResampleAllMedia()
        {
            // Walks every shape on every slide and resamples only sound media that reports a
            // MediaFormat; video, mixed media and all other shapes are left untouched.
            foreach (Slide presentationSlide in _presentation.Slides)
            {
                foreach (Shape shape in presentationSlide.Shapes)
                {
                    if (shape.Type == MsoShapeType.msoMedia)
                    {
                        if (shape.MediaType != PpMediaType.ppMediaTypeMixed)
                        {
                            if (shape.MediaType == PpMediaType.ppMediaTypeSound)
                            {
                                if (shape.MediaFormat != null)
                                {
                                    EffectHelper.ResampleForMp3(shape);
                                }
                            }
                        }
                    }
                }
            }
        }
        // 효과 재생 Mode를 "클릭할 때"로 모두 설정
        public void SetSlidesAllEffectsClickMode(IEnumerable<uint> slideIds)
        {
            // Ids whose lookup returns null are skipped; EffectHelper changes the triggers slide
            // by slide.
            foreach (var slideId in slideIds)
            {
                var slide = _presentation.Slides.FindBySlideID((int) slideId);
                if (slide == null) continue;

                EffectHelper.SetClickEffectTriggerType(slide);
            }
        }
        // 효과 재생 Mode를 "이전 실행 후"로 모두 설정
        public void SetSlidesAllEffectsAfterPreviouseMode(IEnumerable<uint> slideIds)
        {
            // Same lookup and skip as the click-mode setter, but each effect on the slide is set
            // to start after the previous one.
            foreach (var slideId in slideIds)
            {
                var slide = _presentation.Slides.FindBySlideID((int) slideId);
                if (slide == null) continue;

                EffectHelper.SetAfterPreviousTriggerType(slide);
            }
        }
        // SlideTransition Timing Advance Mode를 IEnumerable<uint> 해당 슬라이드에 대해 초 단위로 모두 설정
        public void SetSlidesTransitionTimingAdvanceMode(IEnumerable<uint> slideIds, float advanceSeconds)
        {
            foreach (var slideId in slideIds)
            {
                var slide = _presentation.Slides.FindBySlideID((int) slideId);
                if (slide == null) continue;

                // Clicking still advances the slide; timing is added on top, so the slide moves on
                // after advanceSeconds or on an earlier click.
                slide.SlideShowTransition.AdvanceOnClick = MsoTriState.msoTrue;
                slide.SlideShowTransition.AdvanceOnTime = MsoTriState.msoTrue;
                // These per-slide timings only drive the show while SlideShowSettings.AdvanceMode
                // uses slide timings, which SetTimingAdvanceMode sets.
                slide.SlideShowTransition.AdvanceTime = advanceSeconds;
            }
        }
        // SlideTransition Timing Advance Mode를 IEnumerable<uint> 해당 슬라이드에 대해 수동을 설정
        public void SetSlidesTransitionManualAdvanceMode(IEnumerable<uint> slideIds)
        {
            foreach (var slideId in slideIds)
            {
                var slide = _presentation.Slides.FindBySlideID((int) slideId);
                if (slide == null) continue;

                slide.SlideShowTransition.AdvanceOnClick = MsoTriState.msoTrue;
                // AdvanceTime is left as it was; with AdvanceOnTime off, only a click moves past
                // these slides.
                slide.SlideShowTransition.AdvanceOnTime = MsoTriState.msoFalse;
            }
        }
        // Timing Advance Mode 설정
        public void SetTimingAdvanceMode()
        {
            _presentation.SlideShowSettings.AdvanceMode = PpSlideShowAdvanceMode.ppSlideShowUseSlideTimings;
        }
        // Manual Advance Mode 설정
        public void SetManualAdvanceMode()
        {
            _presentation.SlideShowSettings.AdvanceMode = PpSlideShowAdvanceMode.ppSlideShowManualAdvance;
        }
        // Slide Range 설정
        public void SetSlideRange(uint startSlideId, uint endSlideId)
        {
            // Both ids are turned into current positions; an id that cannot be found gives null,
            // and the lookup exception is already logged inside SlideIdToSlideIndex.
            int? startIndexOrNull = SlideIdToSlideIndex(startSlideId);
            int? endIndexOrNull = SlideIdToSlideIndex(endSlideId);

            if (!startIndexOrNull.HasValue)
            {
                _logger.Debug($"Error : SlideId {startSlideId} => SlideNumber");
            }
            if (!endIndexOrNull.HasValue)
            {
                _logger.Debug($"Error : SlideId {endSlideId} => SlideNumber");
            }

            // An unresolved start falls back to the first non-hidden slide and an unresolved end
            // to the last one, each on its own, so a single bad id still yields a usable range.
            _presentation.SlideShowSettings.StartingSlide = startIndexOrNull ?? GetFirstEnableSlide().SlideIndex;
            _presentation.SlideShowSettings.EndingSlide = endIndexOrNull ?? GetLastEnableSlide().SlideIndex;
            _presentation.SlideShowSettings.RangeType = PpSlideShowRangeType.ppShowSlideRange;
            _logger.Debug("StartingSlide = {0}, EndingSlide = {1}.", _presentation.SlideShowSettings.StartingSlide, _presentation.SlideShowSettings.EndingSlide);
        }
        /// <summary>
        /// Uses only the lowest and highest resolved positions, so unlisted slides between them are
        /// shown too: ids at positions 5, 2 and 7 give a range of 2 to 7. Unresolved ids are
        /// dropped, and if none resolve the range runs from the first to the last non-hidden slide.
        /// </summary>
        public void SetSlideRange(IEnumerable<uint> slideIds)
        {
            var slideNumbers = slideIds.Select(SlideIdToSlideIndex).Where(x => x.HasValue).Select(x => x.Value).ToArray();

            _presentation.SlideShowSettings.StartingSlide = slideNumbers.Length > 0 ? slideNumbers.Min() : GetFirstEnableSlide().SlideIndex;
            _presentation.SlideShowSettings.EndingSlide = slideNumbers.Length > 0 ? slideNumbers.Max() : GetLastEnableSlide().SlideIndex;
            _presentation.SlideShowSettings.RangeType = PpSlideShowRangeType.ppShowSlideRange;
            _logger.Debug("StartingSlide = {0}, EndingSlide = {1}.", _presentation.SlideShowSettings.StartingSlide, _presentation.SlideShowSettings.EndingSlide);
        }
        public void SetSlideRangeAll()
        {
            // Start and end are still filled from the non-hidden bounds, while RangeType is set to
            // show all slides.
            _presentation.SlideShowSettings.StartingSlide = GetFirstEnableSlide().SlideIndex;
            _presentation.SlideShowSettings.EndingSlide = GetLastEnableSlide().SlideIndex;
            _presentation.SlideShowSettings.RangeType = PpSlideShowRangeType.ppShowAll;
            _logger.Debug("StartingSlide = {0}, EndingSlide = {1}.", _presentation.SlideShowSettings.StartingSlide, _presentation.SlideShowSettings.EndingSlide);
        }
        // Control Mode
        public void SetControlMode(bool on = false)
        {
            // Called without an argument, this turns media controls off.
            _presentation.SlideShowSettings.ShowMediaControls = on ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }
        // bgmSlide 생성 = Blank Slide
        public uint CreateBgmSlideBefore(uint targetSlideId)
        {
            // Inserts a new slide in front of the target and moves the target's entry transition
            // onto it; each call appends one more custom layout to the slide master and builds the
            // new slide on that layout.
            var ppt_slide_Target = _presentation.Slides.FindBySlideID((int) targetSlideId);
            var customLayouts = _presentation.SlideMaster.CustomLayouts;
            var customLayoutCount = customLayouts.Count;
            var customLayout = customLayouts.Add(customLayoutCount + 1);

            // Adding at the target's index places the new slide there and pushes the target one
            // position later, so the new slide comes first.
            var newSlide = _presentation.Slides.AddSlide(ppt_slide_Target.SlideIndex, customLayout);
            // The copy happens before the clear, so the effect that played on entering the target
            // now plays on entering the new slide, and the target follows with no effect, zero
            // duration and no sound.
            CopySlideShowTransition(ppt_slide_Target.SlideShowTransition, newSlide.SlideShowTransition);

            ClearSlideShowTransition(ppt_slide_Target.SlideShowTransition);

            // Returns the SlideID rather than the index, since the index shifts whenever slides
            // are inserted ahead of it.
            return (uint) newSlide.SlideID;
        }
        // SlideIds
        public IReadOnlyList<uint> GetAllSlideIds()
        {
            // Ids come back in current slide order, hidden slides included.
            var slideIds = new List<uint>();
            foreach (Slide presentationSlide in _presentation.Slides)
            {
                slideIds.Add((uint) presentationSlide.SlideID);
            }

            return slideIds;
        }
        public IReadOnlyList<uint> GetAllEnabledSlideIds()
        {
            var slideIds = new List<uint>();
            foreach (Slide presentationSlide in _presentation.Slides)
            {
                // A slide counts as enabled unless Hidden is exactly msoTrue.
                if (presentationSlide.SlideShowTransition.Hidden != MsoTriState.msoTrue)
                {
                    slideIds.Add((uint) presentationSlide.SlideID);
                }
            }

            return slideIds;
        }
        /// <summary>
        /// Hides every slide except the one with this id; if no slide has the id, all slides end up
        /// hidden.
        /// </summary>
        public void MakeEnableOnly(uint slideId)
        {
            var toBeEnableSlideId = (int) slideId;
            foreach (Slide presentationSlide in _presentation.Slides)
            {
                presentationSlide.SlideShowTransition.Hidden = presentationSlide.SlideID == toBeEnableSlideId
                    ? MsoTriState.msoFalse
                    : MsoTriState.msoTrue;
            }
        }
        /// <summary>
        /// Listed slides are unhidden and every other slide is hidden, so earlier hidden flags are
        /// overwritten rather than merged; an empty list hides all slides.
        /// </summary>
        public void MakeEnable(IEnumerable<uint> slideIds)
        {
            var toBeEnableSlideIds = slideIds.Select(x => (int)x).ToList();
            foreach (Slide presentationSlide in _presentation.Slides)
            {
                presentationSlide.SlideShowTransition.Hidden = toBeEnableSlideIds.Any(x => x == presentationSlide.SlideID) ? MsoTriState.msoFalse : MsoTriState.msoTrue;
            }
        }
        public uint GetFirstSlideId(IEnumerable<uint> slideIds)
        {
            // Ids that cannot be resolved get int.MaxValue as their key, so they rank after any id
            // that still points to a slide.
            return slideIds.MinByWithTies(x => SlideIdToSlideIndex(x) ?? int.MaxValue).First();
        }
        //---------------------------------------------------
        // Slide Show Loop
        public void SetSlideShowLoop(bool loop)
        {
            // True keeps the show restarting until it is stopped.
            _presentation.SlideShowSettings.LoopUntilStopped = loop ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }
        //---------------------------------------------------
        // private function
        private Slide GetFirstEnableSlide()
        {
            // Returns the first slide whose Hidden flag is msoFalse; if every slide is hidden it
            // falls back to the very first slide, and First throws on a presentation with no
            // slides.
            var slides = _presentation.Slides.OfType<Slide>().ToList();
            var slide = slides.FirstOrDefault(x => x.SlideShowTransition.Hidden ==  MsoTriState.msoFalse);
            if (slide == null)
            {
                _logger.Debug("slides.FirstOrDefault(x => x.SlideShowTransition.Hidden ==  MsoTriState.msoFalse) == null");
                slide = slides.First();
            }

            return slide;
        }
        /// <summary>
        /// Mirror of GetFirstEnableSlide from the end: the last non-hidden slide, otherwise the
        /// last slide.
        /// </summary>
        private Slide GetLastEnableSlide()
        {
            var slides = _presentation.Slides.OfType<Slide>().ToList();
            var slide = slides.LastOrDefault(x => x.SlideShowTransition.Hidden == MsoTriState.msoFalse);
            if (slide == null)
            {
                _logger.Debug("slides.LastOrDefault(x => x.SlideShowTransition.Hidden == MsoTriState.msoFalse) == null");
                slide = slides.Last();
            }

            return slide;
        }
        /// <summary>
        /// Any failure of the lookup or of reading SlideIndex is logged and turned into null, which
        /// the range setters treat as an unresolved id.
        /// </summary>
        private int? SlideIdToSlideIndex(uint slideId)
        {
            try
            {
                return _presentation.Slides.FindBySlideID((int) slideId).SlideIndex;
            }
            catch (System.Exception exception)
            {
                _logger.Error(exception);
                return null;
            }
        }
        private int? SlideIdToSlideNumber(uint slideId)
        {
            try
            {
                return _presentation.Slides.FindBySlideID((int) slideId).SlideNumber;
            }
            catch (System.Exception exception)
            {
                _logger.Error(exception);
                return null;
            }
        }
        private int FixStartPosition(int position)
        {
            if (position < 1)
            {
                position = 1;
            }
            if (position > _presentation.Slides.Count)
            {
                position = _presentation.Slides.Count;
            }
            return position;
        }
        /// <summary>
        /// Entry effect, duration and speed are copied first; the sound part sits in its own try,
        /// so a failure there is only logged and the visual settings already copied remain.
        /// </summary>
        private void CopySlideShowTransition(SlideShowTransition orig, SlideShowTransition dest)
        {
            dest.EntryEffect = orig.EntryEffect;
            dest.Duration = orig.Duration;
            dest.Speed = orig.Speed;
            try
            {
                dest.SoundEffect.Type = orig.SoundEffect.Type;
                if (dest.SoundEffect.Type == PpSoundEffectType.ppSoundFile)
                {
                    dest.SoundEffect.Name = orig.SoundEffect.Name;
                }
            }
            catch (System.Exception e)
            {
                _logger.Error(e);
            }
        }
        /// <summary>
        /// Resets a transition to no entry effect, zero duration, fast speed and no sound; as in
        /// the copy, a failure on the sound part is logged and swallowed.
        /// </summary>
        private void ClearSlideShowTransition(SlideShowTransition sst)
        {
            sst.EntryEffect = PpEntryEffect.ppEffectNone;
            sst.Duration = 0;
            sst.Speed = PpTransitionSpeed.ppTransitionSpeedFast;
            try
            {
                sst.SoundEffect.Type = PpSoundEffectType.ppSoundNone;
            }
            catch (System.Exception e)
            {
                _logger.Error(e);
            }
        }
    }
}
