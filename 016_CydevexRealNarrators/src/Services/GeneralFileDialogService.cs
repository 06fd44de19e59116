/*
 * Shows Windows common dialogs to pick files to open or a file to save, each limited to one filter
 * built from name and extension. The public async methods run the work on the application's
 * dispatcher through InvokeAsync, so callers on any thread can await them. The Core methods show
 * each dialog modally and then dispose it. On cancel, single results come back as null and
 * multiple results as an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.RealNarrators.Services
{
    static class GeneralFileDialogService
    {
        public static async Task<string> SelectFile(string name,string extension)
        {
            // Awaiting the DispatcherOperation yields the value that SelectFileCore returned on
            // the dispatcher thread.
            return await Application.Current.Dispatcher.InvokeAsync(() => SelectFileCore(name, extension));
        }

        public static async Task<IEnumerable<string>> SelectFiles(string name, string extension)
        {
            return await Application.Current.Dispatcher.InvokeAsync(() => SelectFilesCore(name, extension));
        }

        private static string SelectFileCore(string name, string extension)
        {
            using (var dialog = CreateSelectFileDialog(name, extension))
            {
                // Any result other than Ok, such as Cancel, falls through to return null.
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    return dialog.FileNames.FirstOrDefault();
                }
            }

            return null;
        }

        private static IEnumerable<string> SelectFilesCore(string name, string extension)
        {
            using (var dialog = CreateSelectFileDialog(name, extension))
            {
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    // The single-file path takes the first of FileNames, which picks one file even
                    // when several were selected.
                    return dialog.FileNames;
                }
            }

            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Multiselect is on for both select paths. Title stays empty, because every call in this
        /// class passes only name and extension.
        /// </summary>
        private static CommonOpenFileDialog CreateSelectFileDialog(string name,string extension,string title="")
        {
            var dialog = new CommonOpenFileDialog();
            dialog.Title = title;
            dialog.Multiselect = true;
            dialog.IsFolderPicker = false;
            // These settings make the dialog reject names of files or folders that do not exist
            // before it returns Ok.
            dialog.EnsureFileExists = true;
            dialog.EnsurePathExists = true;
            dialog.EnsureValidNames = true;
            dialog.ShowPlacesList = true;

            var filter = new CommonFileDialogFilter(name, extension);
            dialog.Filters.Add(filter);
            return dialog;
        }



        public static async Task<string> SaveFile(string name, string extension,string defname)
        {
            return await Application.Current.Dispatcher.InvokeAsync(() => SaveFilesCore(name, extension, defname));
        }

        private static string SaveFilesCore(string name, string extension, string defname)
        {
            using (var dialog = CreateSaveFileDialog(name, extension))
            {
                dialog.DefaultFileName = defname;
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    return dialog.FileName;
                }
            }

            return null;
        }

        private static CommonSaveFileDialog CreateSaveFileDialog(string name, string extension, string title = "")
        {
            var dialog = new CommonSaveFileDialog();
            dialog.Title = title;
            dialog.EnsureFileExists = false;
            dialog.EnsurePathExists = true;
            dialog.EnsureValidNames = true;
            dialog.ShowPlacesList = true;

            // OverwritePrompt asks before an existing file is chosen, and with EnsureFileExists
            // off, new names are accepted.
            dialog.OverwritePrompt = true;
            dialog.CreatePrompt = false;
            dialog.IsExpandedMode = true;

            dialog.AlwaysAppendDefaultExtension = true;
            var filter = new CommonFileDialogFilter(name, extension);
            dialog.Filters.Add(filter);
            // The filter's first extension becomes the default, and AlwaysAppendDefaultExtension
            // adds it to the typed name. For example, with extension txt, a typed notes is
            // returned as a path ending in notes.txt.
            dialog.DefaultExtension = filter.Extensions.FirstOrDefault();

            return dialog;
        }
    }
}
