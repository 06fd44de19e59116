/*
 * Extension methods that prepare a PptPresentation for a slide show through its per-slide editors
 * and its presentation editor. ReadyForRealTimeSlideShow sets up the slides of an RnSlideRange for
 * live narration. ReadyForEmbedSlideShownPresentation sets up the StartId to EndId span of an
 * embed result and can mark a background-music slide. In both methods, isManual picks the speaker
 * show type over the kiosk show type.
 */
using Cydevex.RealNarrators.PptApp.Context;

namespace Cydevex.RealNarrators.Works
{
    internal static class PptPresentationHelper
    {
        /// <summary>
        /// Every slide in the range gets click-triggered effects and manual advance, whichever way
        /// isManual is set. The presentation itself always gets manual advance and control mode
        /// too, so isManual only decides between the speaker and kiosk show types. SetSaved is
        /// called after all of these settings.
        /// </summary>
        public static void ReadyForRealTimeSlideShow(this PptPresentation self, RnSlideRange slideRange, bool isManual, float duration)
        {
            foreach (var slideId in slideRange.SlideIds)
            {
                
                if (isManual)
                {
                    var ed = self.GetSlideEditor(slideId);
                    ed.SetClickEffectTriggerType();
                    ed.SetManualAdvanceMode();
                }
                else
                {
                    var ed = self.GetSlideEditor(slideId);
                    ed.SetClickEffectTriggerType();
                    ed.SetManualAdvanceMode();
                }
            }

            if (isManual)
            {
                var pres = self.GetPresentationEditor();
                pres.SetShowSpeakerType();
                pres.SetSlideRange(slideRange.SlideIds);
                pres.SetManualAdvanceMode();
                pres.SetControlMode(true);

                self.SetSaved();
                
            }
            else
            {
                

                var pres = self.GetPresentationEditor();
                pres.SetShowKioskType();
                pres.SetSlideRange(slideRange.SlideIds);
                pres.SetManualAdvanceMode();
                pres.SetControlMode(true);

                self.SetSaved();
            }
        }

     

        public static void ReadyForEmbedSlideShownPresentation(this PptPresentation self, bool _isManual, float duration, Edit.EmbedResult embeded)
        {
            

            // Each slide between StartId and EndId either waits for a manual advance or advances
            // on its own after duration.
            foreach (var ed in self.GetSlideEditors(embeded.StartId, embeded.EndId))
            {
                if (_isManual)
                {
                    ed.SetManualAdvanceMode();
                }
                else
                {
                    ed.SetTimingAdvanceMode(duration);
                }
            }

            if (embeded.BgmSlideInfo != null)
            {
                self.GetSlideEditor(embeded.BgmSlideInfo.BgmSlideId).SetBgmSlide();
            }

            var pres = self.GetPresentationEditor();
            if (_isManual)
            {
                pres.SetControlMode(true);
                pres.SetManualAdvanceMode();
                pres.SetShowSpeakerType();
            }
            else
            {
                
                pres.SetTimingAdvanceMode();
                pres.SetShowKioskType();
            }

            // The show range is set last and covers the same StartId to EndId span that the
            // per-slide loop configured.
            pres.SetSlideRange(embeded.StartId, embeded.EndId);
        }
    }
}
