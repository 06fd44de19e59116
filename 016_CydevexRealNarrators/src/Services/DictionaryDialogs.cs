/*
 * Opens the dictionary windows and file pickers for callers and keeps the shared BusyNotifier busy
 * while each one is showing. The import picker, the export picker and the import result view are
 * modal: each holds a ProcessStart token inside a using block, so busy ends when the dialog
 * closes. The add and edit windows for Hitachi, Hitachi symbol, mute and SAPI entries are
 * modeless. Each builds a view model around the shared DictionaryDbContext, fills it from the
 * given word or entry, and releases its token from the window's Closed event. Busy therefore stays
 * on until every open window is closed.
 */
using NLog;
using Reactive.Bindings.Notifiers;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.ViewModels.Dictionary;
using Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi;
using Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym;
using Cydevex.RealNarrators.ViewModels.Dictionary.Mute;
using Cydevex.RealNarrators.ViewModels.Dictionary.Sapi;
using Cydevex.RealNarrators.Views.Dictionary;
using Cydevex.RealNarrators.Views.Dictionary.Hitachi;
using Cydevex.RealNarrators.Views.Dictionary.HitachiSym;
using Cydevex.RealNarrators.Views.Dictionary.Mute;
using Cydevex.RealNarrators.Views.Dictionary.Sapi;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Cydevex.RealNarrators.Voices.Mute;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.RealNarrators.Services
{
    public class DictionaryDialogs
    {
        /// <summary>
        /// ProcessStart tokens nest, and the notifier reports busy until every token is disposed.
        /// </summary>
        private readonly BusyNotifier _busyNotifier;

        private readonly DictionaryDbContext _context;

        /// <summary>
        /// Set as Owner on every window this class opens.
        /// </summary>
        private readonly Window _ownerWindow;

        private readonly PlaybackService _playbackService;

        private readonly IHitVoiceSynth _hitVoiceSynth;

        private readonly MsVoiceSynthes _msVoiceSynthes;

        private readonly ILogger _logger;

        private readonly TaskFactory _factory;
     
        /// <summary>
        /// Every dependency is stored as given, so the same context and synthesizers go to every
        /// view model this instance creates.
        /// </summary>
        public DictionaryDialogs(BusyNotifier busyNotifier, DictionaryDbContext context, Window ownerWindow, PlaybackService playbackService, IHitVoiceSynth hitVoiceSynth, MsVoiceSynthes msVoiceSynthes)
        {
            _logger = LogManager.GetCurrentClassLogger();

            _busyNotifier = busyNotifier;
            _context = context;
            _ownerWindow = ownerWindow;
            _playbackService = playbackService;
            _hitVoiceSynth = hitVoiceSynth;
            _msVoiceSynthes = msVoiceSynthes;
        }

       // コールスタックが意味不明になるので、awaitを使用しないように実装している
        
        public string GetImportFile()
        {
            // Busy is held only while the modal picker is showing.
            using (_busyNotifier.ProcessStart())
            {
                using (var dialog = CreateSelectImportFileDialog())
                {
                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        var result = dialog.FileName;
                        // A path is returned only when the user confirms and the file exists; a
                        // confirmed but missing path logs a warning, then falls through to the
                        // cancel log and returns null.
                        if (File.Exists(result))
                        {
                            _logger.Trace("Import file => " + result + ".");
                            return result;
                        }
                        _logger.Warn("Import file not found. " + result);
                    }
                    _logger.Debug("Import Cancel.");
                    return null;
                }
            }
        }

        public string GetExportFile(string header)
        {
            using (_busyNotifier.ProcessStart())
            {
                using (var dialog = CreateSelectExportFileDialog())
                {
                    // The caller's name replaces the resource default set in
                    // CreateSelectExportFileDialog.
                    dialog.DefaultFileName = header;
                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        _logger.Trace("Export file => " + dialog.FileName + ".");
                        // The path is not checked for existence, because an export target may be a
                        // new file.
                        return dialog.FileName;
                    }
                    _logger.Debug("Export Cancel.");
                    return null;
                }
            }
        }

        public void ShowHitachiAdd(string word = "")
        {
            var vm = new HitachiEntryViewModel(_context,_playbackService);
            var view = new HitachiEntryView()
            {
                DataContext = vm,
            };
            
            // With the default empty word, the window opens with a blank field.
            vm.Word.Value = word;

            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            // Show returns at once, so the busy token lives until this window's Closed event
            // rather than until this method ends.
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }

        public void ShowHitachiSymAdd(string word = "")
        {
            var vm = new HitachiSymEntryViewModel(_context, _hitVoiceSynth, _playbackService);
            var view = new HitachiSymEntryView()
            {
                DataContext = vm,
            };
            
            // The given text seeds OriginalString, since this view model has no Word property.
            vm.OriginalString.Value = word;

            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }

        public void ShowMuteAdd(string word = "")
        {
            var vm = new MuteEntryViewModel(_context);
            var view = new MuteEntryView()
            {
                DataContext = vm,
            };
            vm.Word.Value = word;

            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }

        public void ShowSimpleAdd(KnownLanguage lang, string word = "")
        {
            // The caller's lang is passed to the view model constructor along with the shared
            // playback service and SAPI synthesizer.
            var vm = new SapiEntryViewModel(_context, lang, _playbackService, _msVoiceSynthes);
            var view = new SapiEntryView()
            {
                DataContext = vm,
            };

            vm.Word.Value = word;
            
            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }

        public void ShowHitachiEdit(HitachiEntry entry)
        {
            var vm = new HitachiEntryViewModel(_context, _playbackService);
            var view = new HitachiEntryView();

            vm.Word.Value = entry.Word;
            vm.Reading.Value = entry.Reading;
            // Picks the first HinshiList item whose Value equals entry.Hinshi; if none matches,
            // the selection becomes null.
            vm.SelectedHinshi.Value = vm.HinshiList.FirstOrDefault(x => x.Value == entry.Hinshi);

            view.DataContext = vm;
            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }

        public void ShowHitachiSymEdit(SymEntry entry)
        {
            var vm = new HitachiSymEntryViewModel(_context, _hitVoiceSynth, _playbackService);
            var view = new HitachiSymEntryView()
            {
                DataContext = vm,
            };

            vm.OriginalString.Value = entry.Word;
            // The stored symbol string is written straight into the HitachiSym object rather than
            // through a reactive property.
            vm.HitachiSym.String = entry.Sym;

            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }

        public void ShowMuteEdit(MuteEntry entry)
        {
            var vm = new MuteEntryViewModel(_context);
            var view = new MuteEntryView();
            // Only the entry's Word is copied into the view model.
            vm.Word.Value = entry.Word;

            view.DataContext = vm;
            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }


        public void ShowSimpleEdit(SimpleEntry entry)
        {
            var vm = new SapiEntryViewModel(_context, entry.Language, _playbackService, _msVoiceSynthes);
            var view = new SapiEntryView()
            {
                DataContext = vm,
            };
            var lang = entry.Language;
            // The entry's language is passed to the constructor and also written to Language, so
            // the edit window shows the stored language.
            vm.Language.Value = lang;
            vm.Word.Value = entry.Word;
            vm.Reading.Value = entry.Reading;

            view.DataContext = vm;
            view.Owner = _ownerWindow;
            var d = _busyNotifier.ProcessStart();
            view.Closed += (sender, args) => d.Dispose();
            view.Show();
        }

        public void ShowImporting(IReadOnlyList<ImportingItem> items)
        {
            using (_busyNotifier.ProcessStart())
            {
                var vm = new ImportViewModel();
                // Lists of more than 50 items are sorted by ImportState; OrderBy is stable, so
                // items with equal state keep their relative order. A list of exactly 50 items
                // keeps its input order.
                if (items.Count > 50)
                {
                    items = items.OrderBy(x => x.ImportState).ToArray();
                }

                vm.Items = items;
                // The list is logged after any sorting.
                _logger.Trace("Importing items = " + Environment.NewLine + vm.Items.ToLines());

                var view = new ImportView()
                {
                    DataContext = vm,
                    Owner = _ownerWindow,
                };

                // ShowDialog blocks until the import view closes, so the busy token is disposed
                // only after the user dismisses it.
                view.ShowDialog();
            }
        }

        private static CommonOpenFileDialog CreateSelectImportFileDialog()
        {
            var dialog = new CommonOpenFileDialog();
            dialog.Title = "";

            dialog.Multiselect = false;
            dialog.IsFolderPicker = false;
            // The Windows dialog rejects names of missing files here, and GetImportFile checks the
            // path again after the dialog closes.
            dialog.EnsureFileExists = true;
            dialog. EnsurePathExists = true;
            dialog.EnsureValidNames = true;
            dialog.ShowPlacesList = true;

            var txtFilter = new CommonFileDialogFilter(Resources.DictionaryDialogs_Txt, "*.txt");
            var csvFilter = new CommonFileDialogFilter(Resources.DictionaryDialogs_Csv, "*.csv");
            // These are two separate filters, one for .txt and one for .csv, so the user switches
            // between them rather than seeing both at once.
            dialog.Filters.Add(txtFilter);
            dialog.Filters.Add(csvFilter);

            return dialog;
        }

        private static CommonSaveFileDialog CreateSelectExportFileDialog()
        {
            var dialog = new CommonSaveFileDialog();
            dialog.Title = "";

            dialog.OverwritePrompt = true;
            dialog.CreatePrompt = false;
            dialog.IsExpandedMode = true;
            dialog.AlwaysAppendDefaultExtension = true;
            dialog.ShowPlacesList = true;

            dialog.DefaultFileName = Resources.DictionaryDialogs_DictionaryFile;
            // With AlwaysAppendDefaultExtension set, a file name typed without an extension gets
            // .txt added.
            dialog.DefaultExtension = ".txt";
            var filter = new CommonFileDialogFilter(Resources.DictionaryDialogs_DictionaryFile, "*.txt");
            dialog.Filters.Add(filter);

            return dialog;
        }
    }
}
