/*
 * Maps a SlideShowType to the matching PresentationEditor show-type call, using one of two tables
 * chosen by whether the show advances manually. The tables differ only for Auto and for unlisted
 * values: the manual table maps them to the speaker type, the normal table to the kiosk type.
 */
using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators.Presenting
{
    public static class SlideShowTypeExtensions
    {
        public static void SetSlideShowType(this PresentationEditor self, SlideShowType showType, bool isManual)
        {
            if (isManual) { self.SetSlideShowTypeManual(showType); }
            else { self.SetSlideShowTypeNormal(showType); }
        }

        public static void SetSlideShowTypeManual(this PresentationEditor self, SlideShowType showType)
        {
            switch (showType)
            {
                // In manual mode, Auto is treated the same as Speaker.
                case SlideShowType.Auto:
                    self.SetShowSpeakerType();
                    break;
                case SlideShowType.Speaker:
                    self.SetShowSpeakerType();
                    break;
                // Listener maps to the window show type in both tables.
                case SlideShowType.Listener:
                    self.SetShowWindowType();
                    break;
                case SlideShowType.Kiosk:
                    self.SetShowKioskType();
                    break;
                // Window2 maps to the same call in both modes.
                case SlideShowType.Window2:
                    self.SetShowWindow2Type();
                    break;
                default:
                    self.SetShowSpeakerType();
                    break;
            }
        }

        public static void SetSlideShowTypeNormal(this PresentationEditor self, SlideShowType showType)
        {
            switch (showType)
            {
                // When the show is not manual, Auto becomes the kiosk type.
                case SlideShowType.Auto:
                    self.SetShowKioskType();
                    break;
                case SlideShowType.Speaker:
                    self.SetShowSpeakerType();
                    break;
                case SlideShowType.Listener:
                    self.SetShowWindowType();
                    break;
                case SlideShowType.Kiosk:
                    self.SetShowKioskType();
                    break;
                case SlideShowType.Window2:
                    self.SetShowWindow2Type();
                    break;
                default:
                    self.SetShowKioskType();
                    break;
            }
        }
    }
}
