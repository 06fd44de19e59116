/*
 * Runs Windows common file dialogs on the WPF dispatcher, owned by the active window, and returns
 * the chosen path or paths. Each public method marshals its Core counterpart through
 * Application.Current.Dispatcher.InvokeAsync, so callers can await from any thread. The Core
 * method builds the dialog from the builder, forces the picker mode, shows it and disposes it. A
 * cancelled dialog yields null, or an empty sequence when several files were requested.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Cydevex.RealNarrators.Services
{
    internal static class CommonlFileDialogService
    {
        public static async Task<string> SelectFile(CommonOpenFileDialogBuilder builder)
        {
            return await Application.Current.Dispatcher.InvokeAsync(() => { return SelectFileCore(builder); });
        }

        public static async Task<IEnumerable<string>> SelectFiles(CommonOpenFileDialogBuilder builder)
        {
            return await Application.Current.Dispatcher.InvokeAsync(() => { return SelectFilesCore(builder); });
        }

        public static async Task<string> SelectFolder(CommonOpenFileDialogBuilder builder)
        {
            return await Application.Current.Dispatcher.InvokeAsync(() => { return SelectFolderCore(builder); });
        }

        public static async Task<string> SaveFile(CommonSaveFileDialogBuilder builder)
        {
            return await Application.Current.Dispatcher.InvokeAsync(() => { return SaveFilesCore(builder); });
        }

        private static string SelectFileCore(CommonOpenFileDialogBuilder builder)
        {
            using (var dialog = builder.Build())
            {
                // These flags are set after Build, so they override whatever the builder
                // configured.
                dialog.IsFolderPicker = false;
                dialog.Multiselect = false;
                // Passing the active window makes the dialog modal to that window.
                if (dialog.ShowDialog((Application.Current as App).ActiveWindow()) == CommonFileDialogResult.Ok)
                    return dialog.FileName;
            }
            return null;
        }

        private static IEnumerable<string> SelectFilesCore(CommonOpenFileDialogBuilder builder)
        {
            using (var dialog = builder.Build())
            {
                dialog.IsFolderPicker = false;
                dialog.Multiselect = true;
                if (dialog.ShowDialog((Application.Current as App).ActiveWindow()) == CommonFileDialogResult.Ok)
                    return dialog.FileNames;
            }
            // Empty rather than null, so callers can enumerate the result without a null check.
            return Enumerable.Empty<string>();
        }

        private static string SelectFolderCore(CommonOpenFileDialogBuilder builder)
        {
            using (var dialog = builder.Build())
            {
                dialog.IsFolderPicker = true;
                dialog.Multiselect = false;
                if (dialog.ShowDialog((Application.Current as App).ActiveWindow()) == CommonFileDialogResult.Ok)
                    return dialog.FileName;
            }
            return null;
        }

        private static string SaveFilesCore(CommonSaveFileDialogBuilder builder)
        {
            using (var dialog = builder.Build())
            {
                // Only an Ok result returns a name. Any other result falls through to null after
                // the dialog is disposed.
                if (dialog.ShowDialog((Application.Current as App).ActiveWindow()) == CommonFileDialogResult.Ok)
                {
                    dialog.DefaultExtension = null;
                    return dialog.FileName;
                }
            }
            return null;
        }
    }
}
