/*
 * Persists state at shutdown: window settings are saved first, then the current playlist is
 * written to the default playlist path, the same base-and-name combination that BootStrap loads at
 * startup.
 */
using Cydevex.RealNarrators.FileList;
using Unity;

namespace Cydevex.RealNarrators
{
    static class Terminater
    {
        public static void Terminate(IUnityContainer container)
        {
            Save();
            SaveDefaultPlaylist(container);
        }

        private static void Save()
        {
            Properties.WindowSettings.Default.Save();
        }

        private static void SaveDefaultPlaylist(IUnityContainer container)
        {
            // With no FileOpenService registered, playlist saving is skipped.
            if (!container.IsRegistered<FileOpenService>())
            {
                return;
            }

            var openService = container.Resolve<FileOpenService>();
            var setting = Properties.Settings.Default;
            var filePath = IO.FileSourceTypeHelper.Combine(setting.DefaultPlaylistBase, setting.DefaultPlaylist);
            openService.SavePlaylist(filePath);
        }
    }
}
