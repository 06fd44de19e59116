/*
 * Opens the dictionary manager window as a modeless child of the main window, with one database
 * context shared by the dialog factory and every tab view model. Callers switch tabs with the
 * Select methods and open add dialogs with the Add methods, which only forward to the factory.
 * When the window closes, Finished is raised. Dispose releases the view model and then the shared
 * context.
 */
#nullable disable
using System;
using System.Linq;
using System.Windows;
using Microsoft.EntityFrameworkCore;
using Reactive.Bindings.Notifiers;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.ViewModels.Dictionary;
using Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi;
using Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym;
using Cydevex.RealNarrators.ViewModels.Dictionary.Mute;
using Cydevex.RealNarrators.ViewModels.Dictionary.Sapi;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    internal class DictionaryManagement : IDisposable
    {
        private readonly DictionaryManagerView _view;
        private readonly DictionaryManagerViewModel _viewModel;
        private readonly DictionaryService _dictionaryService;
        private readonly AvailableLanguages _availableLanguages;
        private readonly DictionaryDialogs _factory;
        private readonly MainView _mainView;
        /// <summary>
        /// Created once per window in the constructor. Every tab and dialog reads and writes
        /// through this same context, so it must live until Dispose.
        /// </summary>
        private readonly DictionaryDbContext _context;
        private readonly BusyNotifier _busyNotifier;

        [InjectionConstructor]
        public DictionaryManagement(
            DictionaryService dictionaryService,
            AvailableLanguages availableLanguages,
            MainView mainView,
            PlaybackService playbackService,
            IHitVoiceSynth hitVoiceSynth,
            MsVoiceSynthes msVoiceSynthes)
        {
            _dictionaryService = dictionaryService;
            _availableLanguages = availableLanguages;
            _mainView = mainView;
            _busyNotifier = new BusyNotifier();
            _context = dictionaryService.CreateContext();
            _view = new DictionaryManagerView();
            // The factory must exist before CreateSubViewModels runs, because that method passes
            // the _factory field to each tab view model. Swapping these two lines would hand every
            // tab a null factory.
            _factory = new DictionaryDialogs(_busyNotifier, _context, _view, playbackService, hitVoiceSynth, msVoiceSynthes);
            _viewModel = new DictionaryManagerViewModel(_busyNotifier, _context, CreateSubViewModels(_context, availableLanguages));
            _view.DataContext = _viewModel;
            _view.Closed += ViewOnClosed;
            _view.Owner = _mainView;
            // Show is modeless, so the constructor returns while the window stays open, and
            // callers can select a tab or open an add dialog right away.
            _view.Show();
        }

        public event EventHandler? Finished;

        public void AddHitachi(string word)
        {
            _factory.ShowHitachiAdd(word);
        }

        public void AddSym(string word)
        {
            _factory.ShowHitachiSymAdd(word);
        }

        public void AddMute(string word)
        {
            _factory.ShowMuteAdd(word);
        }

        public void AddSimple(KnownLanguage language, string word)
        {
            _factory.ShowSimpleAdd(language, word);
        }

        public void SelectHitachi()
        {
            // Picks the first tab whose view model is the Hitachi type. If there is none, the
            // current selection is left as it is.
            var vm = _viewModel.SubVms.FirstOrDefault(x => x is HitachiDictionaryManagerViewModel);
            if (vm != null) _viewModel.SelectedSubVm.Value = vm;
        }

        public void SelectSym()
        {
            var vm = _viewModel.SubVms.FirstOrDefault(x => x is HitachiSymDictionaryManagerViewModel);
            if (vm != null) _viewModel.SelectedSubVm.Value = vm;
        }

        public void SelectMute()
        {
            var vm = _viewModel.SubVms.FirstOrDefault(x => x is MuteDictionaryManagerMuteViewModel);
            if (vm != null) _viewModel.SelectedSubVm.Value = vm;
        }

        public void SelectSimple(KnownLanguage language)
        {
            // A null language falls back to the first entry of KnownLanguages. If that list is
            // empty, language stays null and no tab will match.
            if (language == null) language = KnownLanguage.KnownLanguages.FirstOrDefault();
            // Only languages listed in availableLanguages.VoiceLanguages got a tab, so a language
            // outside that set matches nothing and the selection does not change.
            var vm = _viewModel.SubVms.OfType<SapiDictionaryManagerViewModel>().FirstOrDefault(x => x.Lang == language);
            if (vm != null) _viewModel.SelectedSubVm.Value = vm;
        }

        public void Dispose()
        {
            // The view model is disposed before the context it was built on.
            _viewModel.Dispose();
            _context.Dispose();
        }

        protected virtual void OnFinished()
        {
            Finished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the tabs in a fixed order: Hitachi, Hitachi symbol, mute, then one SAPI tab per
        /// voice language. For example, two voice languages give five tabs.
        /// </summary>
        private System.Collections.Generic.List<IDictionaryManagerSubViewModel>? CreateSubViewModels(DictionaryDbContext context, AvailableLanguages availableLanguages)
        {
            var subVms = new System.Collections.Generic.List<IDictionaryManagerSubViewModel>();
            subVms.Add(new HitachiDictionaryManagerViewModel(context, _factory));
            subVms.Add(new HitachiSymDictionaryManagerViewModel(context, _factory));
            subVms.Add(new MuteDictionaryManagerMuteViewModel(context, _factory));
            foreach (var language in availableLanguages.VoiceLanguages)
                subVms.Add(new SapiDictionaryManagerViewModel(context, language, _factory));
            return subVms;
        }

        private void ViewOnClosed(object? sender, EventArgs e)
        {
            // Within this class, closing the window is the only place that raises Finished.
            OnFinished();
        }
    }
}
