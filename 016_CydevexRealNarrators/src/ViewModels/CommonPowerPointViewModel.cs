/*
 * Defines two enums for PowerPoint view models: the argument a command carries (none, an RnFile,
 * or an RnFile list) and where real-time slide-show captions are placed.
 */
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Windows;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.Core;
using Cydevex.RealNarrators.Files;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi;

namespace Cydevex.RealNarrators.ViewModels
{
    internal enum CommandParameterType
    {
        None,
        RnFile,
        RnFileList
    }

    internal enum RealtimeSlideShowCaptionPosition
    {
        /// <summary>
        /// Labels shown for each position come from EnumDisplayName, not from the member names.
        /// </summary>
        [EnumDisplayName("下")]
        BottomHorizontal,
        [EnumDisplayName("上")]
        TopHorizontal,
        [EnumDisplayName("手動")]
        Free
    }
}
