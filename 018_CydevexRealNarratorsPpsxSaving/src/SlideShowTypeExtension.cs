/*
 * Maps slide show modes to short display labels and to presentation-editor calls.
 */
using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators.PpsxSaving
{
    using System;

    using JetBrains.Annotations;

    public static class SlideShowTypeExtension
    {
        [NotNull, Pure]
        public static string GetDisplayName(this SlideShowType self)
        {
            // For Speaker and Listener these labels leave out the parenthetical that the enum
            // attributes add. An undefined value, such as a cast integer, throws.
            switch (self)
            {
                case SlideShowType.Speaker:
                    return "発表者として使用する。";

                case SlideShowType.Listener:
                    return "出席者として閲覧する。";

                case SlideShowType.Kiosk:
                    return "自動プレゼンテーション";

                case SlideShowType.Window2:
                    return "出席者として閲覧する。(2)";

                default:
                    throw new ArgumentOutOfRangeException(nameof(self), self, null);
            }
        }

        public static void SetSlideShowType(this PresentationEditor self, SlideShowType showType)
        {
            // Unlike GetDisplayName, an out-of-range value does not throw here; it falls back to
            // the speaker mode, so a bad setting still produces a valid show type.
            switch (showType)
            {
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
                    self.SetShowSpeakerType();
                    break;
            }
        }
    }
}
