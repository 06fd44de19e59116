/*
 * Collects configuration steps for a Windows API Code Pack open-file dialog and applies them to a
 * new CommonOpenFileDialog when Build is called. Build runs the steps in three phases. First come
 * the actions registered through Add and AddInitialDirectory, in the order they were added. Next
 * comes one filter per named extension group, and last come the mode actions that only the static
 * factories register. Because the mode phase runs last, a factory's choice of single file,
 * multiple files or folder overrides any Multiselect or IsFolderPicker value set through Add. The
 * Select methods hand the builder itself to CommonlFileDialogService.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.RealNarrators.Services
{
    internal class CommonOpenFileDialogBuilder
    {
        private readonly List<Action<CommonOpenFileDialog>> _configrations;

        /// <summary>
        /// Only the factories fill this list, so a builder made with the public constructor sets no
        /// selection mode.
        /// </summary>
        private readonly List<Action<CommonOpenFileDialog>> _postConfigurations;

        /// <summary>
        /// Maps a filter display name to its extension patterns, which Build joins with semicolons.
        /// </summary>
        private readonly Dictionary<string, List<string>> _filterSource;

        public static CommonOpenFileDialogBuilder CreateSelectSingleFile()
        {
            var builder = new CommonOpenFileDialogBuilder();
            builder.Add(DefaultSelectConfig);
            builder._postConfigurations.Add(SingleFileConfig);
            return builder;
        }

        public static CommonOpenFileDialogBuilder CreateSelectMultiFile()
        {
            var builder = new CommonOpenFileDialogBuilder();
            builder.Add(DefaultSelectConfig);
            builder._postConfigurations.Add(MultiFileSelectConfig);
            return builder;
        }


        public static CommonOpenFileDialogBuilder CreateSelectFolder()
        {
            var builder = new CommonOpenFileDialogBuilder();
            builder.Add(DefaultSelectConfig);
            builder._postConfigurations.Add(FolderSelectConfig);

            return builder;
        }


        public CommonOpenFileDialogBuilder()
        {
            _configrations = new List<Action<CommonOpenFileDialog>>();
            _postConfigurations = new List<Action<CommonOpenFileDialog>>();
            _filterSource = new Dictionary<string, List<string>>();
        }

        public CommonOpenFileDialogBuilder Add(Action<CommonOpenFileDialog> action)
        {
            _configrations.Add(action);
            return this;
        }

        /// <summary>
        /// Repeated names merge: AddExtension("Text", "*.txt") followed by AddExtension("Text",
        /// "*.log") yields one filter whose pattern is "*.txt;*.log".
        /// </summary>
        public CommonOpenFileDialogBuilder AddExtension(string name, params string[] extensions)
        {

            if (_filterSource.ContainsKey(name))
            {
                _filterSource[name].AddRange(extensions);
                return this;
            }

            _filterSource.Add(name, new List<string>(extensions));
            return this;
        }

        public CommonOpenFileDialogBuilder AddInitialDirectory(string initialDirectory)
        {
            // The value is captured now and applied during Build; if this is called twice, the
            // later call runs last and its value wins.
            _configrations.Add(dialog => { dialog.InitialDirectory = initialDirectory; });
            return this;
        }

        public CommonOpenFileDialog Build()
        {
            // Each call creates a new dialog, so one builder can produce several independent
            // dialogs.
            var dialog = new CommonOpenFileDialog();
            foreach (var config in _configrations)
            {
                // Null actions passed to Add are skipped rather than throwing.
                config?.Invoke(dialog);
            }

            foreach (var keyValuePair in _filterSource)
            {
                var key = keyValuePair.Key;
                var extensions = keyValuePair.Value;
                var value = string.Join(";", extensions);
                var commonFileDialogFilter = new CommonFileDialogFilter(key, value);
                dialog.Filters.Add(commonFileDialogFilter);
            }

            foreach (var postConfig in _postConfigurations)
            {
                postConfig?.Invoke(dialog);
            }

            return dialog;
        }

        public Task<string> SelectFile()
        {
            return CommonlFileDialogService.SelectFile(this);
        }

        public Task<IEnumerable<string>> SelectFiles()
        {
            return CommonlFileDialogService.SelectFiles(this);
        }

        public Task<string> SelectFolder()
        {
            return CommonlFileDialogService.SelectFolder(this);
        }

        /// <summary>
        /// This is registered through Add, so it runs first and any later Add action can change
        /// these flags.
        /// </summary>
        static void DefaultSelectConfig(CommonOpenFileDialog d)
        {
            d.EnsureFileExists = true;
            d.EnsurePathExists = true;
            d.EnsureValidNames = true;
            d.ShowPlacesList = true;
        }

        static void SingleFileConfig(CommonOpenFileDialog d)
        {
            d.IsFolderPicker = false;
            d.Multiselect = false;
        }

        static void MultiFileSelectConfig(CommonOpenFileDialog d)
        {
            d.IsFolderPicker = false;
            d.Multiselect = true;
        }

        static void FolderSelectConfig(CommonOpenFileDialog d)
        {
            d.IsFolderPicker = true;
            d.Multiselect = false;
        }
    }
}
