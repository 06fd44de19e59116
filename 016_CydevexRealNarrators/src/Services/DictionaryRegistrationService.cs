/*
 * Turns add-word requests from the note editor into dictionary-manager actions and keeps at most
 * one manager window open at a time in the manage field. Each Show method creates the manager
 * through the container when the field is null, then selects a tab. The add paths also open the
 * add dialog for the given word. The manager's Finished handler disposes it and clears the field,
 * so the next request opens a new window with a new context. OpenHitachiSign is separate: it edits
 * a sign string in a modal dialog.
 */
#nullable disable
using System;
using NLog;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    /// <summary>
    /// 辞書登録関連の機能を担当します。
    /// </summary>
    internal sealed class DictionaryRegistrationService
    {

        private readonly IUnityContainer _container;
        private readonly MainView _mainView;
        private readonly ILogger _logger;
        /// <summary>
        /// Null whenever no manager window is open. It is set by CreateManager and cleared by the
        /// Finished handler.
        /// </summary>
        private DictionaryManagement? manage = null;

        public DictionaryRegistrationService(NoteEditService noteEditService, IUnityContainer container, MainView mainView, ILogger logger)
        {
            _container = container;
            _mainView = mainView;
            _logger = logger;
            // Every add request from the editor arrives through this subscription.
            noteEditService.RequestAddDictionary += NoteEditServiceOnRequestAddDictionary;
        }

        private void NoteEditServiceOnRequestAddDictionary(object? sender, RequestAddDictionaryEventArgs e)
        {
            ShowAdd(e.Text, e.Voice);
        }

        private void ShowAdd(string text, IVoice voice)
        {
            // Routes by engine. The Sapi, Mssp, Wrt and Microsoft engines add to the simple
            // dictionary of the voice's language, while the Hitachi engines and any other value
            // use the Hitachi dictionary. For example, a Wrt voice falls through to the Haruka
            // case and calls ShowSimpleAdd(voice.Language, text).
            switch (voice.EngineType)
            {
                case EngineType.HitAi: ShowHitachiAdd(text); break;
                case EngineType.HitSakura: ShowHitachiAdd(text); break;
                case EngineType.HitYukari: ShowHitachiAdd(text); break;
                case EngineType.HitAkane: ShowHitachiAdd(text); break;
                case EngineType.Sapi:
                case EngineType.Mssp:
                case EngineType.Wrt:
                case EngineType.MicrosoftHaruka: ShowSimpleAdd(voice.Language, text); break;
                case EngineType.MicrosoftHonami: ShowSimpleAdd(voice.Language, text); break;
                case EngineType.MicrosoftLiChen: ShowSimpleAdd(voice.Language, text); break;
                case EngineType.HitKatsuhiro: ShowHitachiAdd(text); break;
                default: ShowHitachiAdd(text); break;
            }
        }

        public void ShowHitachiDictionary()
        {
            if (manage == null)
                this.CreateManager();
            // The null-forgiving operator relies on CreateManager having assigned the field just
            // above when it was null.
            manage!.SelectHitachi();
        }

        public void ShowHitachiSymDictionary()
        {
            if (manage == null)
                this.CreateManager();
            manage!.SelectSym();
        }

        private void ShowMuteDictionary()
        {
            if (manage != null) return;
            this.CreateManager();
            manage!.SelectMute();
        }

        public void ShowSapiDictionary(KnownLanguage language)
        {
            if (manage == null)
                this.CreateManager();
            manage!.SelectSimple(language);
        }

        public string OpenHitachiSign(string current)
        {
            var signData = new HitachiSign(current);
            var signVm = new HitachiSignViewModel(signData);
            var signView = _container.Resolve<HitachiSignView>();
            signView.Owner = _mainView;
            signView.DataContext = signVm;
            // ShowDialog blocks until the dialog closes. A null result counts as false, so only an
            // explicit true returns the edited sign string, and every other outcome logs and
            // returns null.
            if (signView.ShowDialog().GetValueOrDefault())
            {
                return signData.GetString();
            }

            _logger.Debug("Canceled.");
            return null;
        }

        private void ShowHitachiAdd(string word)
        {
            if (manage == null)
                this.CreateManager();
            manage!.SelectHitachi();
            // The Hitachi tab is selected first, so the manager shows the Hitachi list before the
            // add dialog opens over it.
            manage!.AddHitachi(word);
        }

        private void ShowSymAdd(string word)
        {
            if (manage == null)
                this.CreateManager();
            manage!.SelectSym();
            manage!.AddSym(word);
        }

        private void ShowMuteAdd(string word)
        {
            if (manage == null)
                this.CreateManager();
            manage!.SelectMute();
            manage!.AddMute(word);
        }

        private void ShowSimpleAdd(KnownLanguage language, string word)
        {
            if (manage == null)
                this.CreateManager();
            manage!.SelectSimple(language);
            manage!.AddSimple(language, word);
        }

        private void CreateManager()
        {
            // Resolving builds DictionaryManagement, whose constructor already shows the window.
            manage = _container.Resolve<DictionaryManagement>();
            manage.Finished += (object sender, EventArgs args) =>
            {
                // Disposes the sender it was given and then clears the field. This releases the
                // closed window's context and lets the next request create a fresh manager.
                if (sender is DictionaryManagement management)
                    management.Dispose();
                manage = null;
            };
        }
    }
}
