/*
 * Asks the user to pick one background music file.
 */
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using NLog;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.Services
{
    internal static class BgmSelectDialogService
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static Task<string> SelectBgm()
        {
            // The first filter combines every pattern listed below it, so all supported types show
            // together. The later filters narrow the list to one format each, with patterns
            // separated by commas.
            return CommonOpenFileDialogBuilder.CreateSelectSingleFile()
                .AddExtension(Resources.BgmSelectDialogService_BgmFile, "*.mp3,*.aac,*.m4a,*.mp4,*.wma,*.asf,*.wav")
                .AddExtension(Resources.BgmSelectDialogService_Mp3, "*.mp3")
                .AddExtension(Resources.BgmSelectDialogService_Mp4, "*.aac,*.m4a,*.mp4")
                .AddExtension(Resources.BgmSelectDialogService_Wma, "*.wma,*.asf")
                .AddExtension(Resources.BgmSelectDialogService_Wav, "*.wav")
                .SelectFile();
        }
    }
}
