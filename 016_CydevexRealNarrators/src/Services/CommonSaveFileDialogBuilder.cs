/*
 * Collects configuration steps for a Windows API Code Pack save-file dialog and applies them to a
 * new CommonSaveFileDialog in Build. Actions from Add, AddInitialDirectory, AddDefaultFileName and
 * AddDefaultExtension run in registration order. They are followed by one filter per named
 * extension group and then any post-configuration actions. CreateDefault registers
 * DefaultSaveConfig first, so any setting made afterwards can override it. SaveFile hands the
 * builder to CommonlFileDialogService.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.RealNarrators.Services
{
    internal class CommonSaveFileDialogBuilder
    {
        private readonly List<Action<CommonSaveFileDialog>> _configrations;

        private readonly List<Action<CommonSaveFileDialog>> _postConfigurations;

        private readonly Dictionary<string, List<string>> _filterSource;

        public static CommonSaveFileDialogBuilder CreateDefault()
        {
            var builder = new CommonSaveFileDialogBuilder();
            builder.Add(DefaultSaveConfig);
            return builder;
        }

        public CommonSaveFileDialogBuilder()
        {
            _configrations = new List<Action<CommonSaveFileDialog>>();
            _postConfigurations = new List<Action<CommonSaveFileDialog>>();
            _filterSource = new Dictionary<string, List<string>>();
        }

        public CommonSaveFileDialogBuilder Add(Action<CommonSaveFileDialog> action)
        {
            _configrations.Add(action);
            return this;
        }

        /// <summary>
        /// If the name is already present, the new patterns are appended, so two calls with the
        /// same name produce a single filter whose patterns are joined with semicolons.
        /// </summary>
        public CommonSaveFileDialogBuilder AddExtension(string name, params string[] extensions)
        {
            if (_filterSource.ContainsKey(name))
            {
                _filterSource[name].AddRange(extensions);
                return this;
            }

            _filterSource.Add(name, new List<string>(extensions));
            return this;
        }

        public CommonSaveFileDialogBuilder AddInitialDirectory(string initialDirectory)
        {
            _configrations.Add(dialog => { dialog.InitialDirectory = initialDirectory; });
            return this;
        }

        /// <summary>
        /// Like the other Add methods, this captures the value and applies it only in Build; with
        /// repeated calls the last value stays in effect.
        /// </summary>
        public CommonSaveFileDialogBuilder AddDefaultFileName(string defaultFileName)
        {
            _configrations.Add(dialog => { dialog.DefaultFileName = defaultFileName; });
            return this;
        }

        public CommonSaveFileDialogBuilder AddDefaultExtension(string extension)
        {
            _configrations.Add(dialog => { dialog.DefaultExtension = extension; });
            return this;
        }

        public CommonSaveFileDialog Build()
        {
            var dialog = new CommonSaveFileDialog();
            foreach (var config in _configrations)
            {
                // Null actions are skipped, so a null passed to Add does no harm at build time.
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

        public Task<string> SaveFile()
        {
            return CommonlFileDialogService.SaveFile(this);
        }

        static void DefaultSaveConfig(CommonSaveFileDialog d)
        {
            // A save target need not exist yet; OverwritePrompt instead asks before an existing
            // file is replaced, and AlwaysAppendDefaultExtension works with AddDefaultExtension to
            // add the extension to a bare name.
            d.EnsureFileExists = false;
            d.EnsurePathExists = true;
            d.EnsureValidNames = true;
            d.ShowPlacesList = true;
            d.OverwritePrompt = true;
            d.CreatePrompt = false;
            d.IsExpandedMode = true;
            d.AlwaysAppendDefaultExtension = true;
        }
    }
}
