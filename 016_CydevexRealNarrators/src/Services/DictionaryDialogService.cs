/*
 * Opens dictionary editing and the sign dialog over the main view. One DictionaryManagement from
 * the container is held in manage at a time. Its Finished event disposes it and clears the field,
 * so a later call creates a fresh one. The Show methods do nothing while a manager is open. The
 * Add methods reuse an open manager or create one, then select the matching dictionary before
 * adding the word.
 */
using NLog;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;
using System.Windows;
using Unity;

namespace Cydevex.RealNarrators.Services
{
    class DictionaryDialogService :IDictionaryDialogAddService
    {
        private readonly IUnityContainer _container;
        private readonly MainView _mainView;
        private readonly ILogger _logger;

        /// <summary>
        /// Null means no manager is open; CreateManager sets it and the Finished handler clears it.
        /// </summary>
        private DictionaryManagement manage = null;

        public DictionaryDialogService(IUnityContainer container, MainView mainView, ILogger logger)
        {
            _container = container;
            _mainView = mainView;
            _logger = logger;
        }

        public void ShowHitachiDictionary()
        {
            // A manager that is already open is left alone and keeps its current dictionary
            // selected.
            if (manage != null)
                return;
            CreateManager();
            manage.SelectHitachi();
        }

        public void ShowHitachiSymDictionary()
        {
            if (manage != null)
                return;
            CreateManager();
            manage.SelectSym();
        }
        public void ShowMuteDictionary()
        {
            if (manage != null)
                return;
            CreateManager();
            manage.SelectMute();
        }

        public void ShowSapiDictionary(KnownLanguage language)
        {
            if (manage != null)
                return;
            CreateManager();
            manage.SelectSimple(language);
        }

        /// <summary>
        /// Edits current through a modal HitachiSign dialog owned by the main view, returning the
        /// edited string on OK and null on cancel or close.
        /// </summary>
        public string OpenHitachiSign(string current)
        {
            var model = new HitachiSign(current);
            var vm = new HitachiSignViewModel(model);
            var view = _container.Resolve<HitachiSignView>();
            view.Owner = _mainView;
            view.DataContext = vm;
            if (view.ShowDialog() == true)
            {
                return model.GetString();
            }
            else
            {
                _logger.Debug("Canceled.");
                return null;
            }
        }

        public void ShowHitachiAdd(string word)
        {
            if (manage == null)
            {
                CreateManager();
            }

            // Each Add method selects the dictionary before adding the word to it.
            manage.SelectHitachi();
            manage.AddHitachi(word);
        }

        public void ShowSymAdd(string word)
        {
            if (manage == null)
            {
                CreateManager();
            }

            manage.SelectSym();
            manage.AddSym(word);

        }

        public void ShowMuteAdd(string word)
        {
            if (manage == null)
            {
                CreateManager();
            }

            manage.SelectMute();
            manage.AddMute(word);

        }

        public void ShowSimpleAdd(KnownLanguage language,string word)
        {

            if (manage == null)
            {
                CreateManager();
            }

            manage.SelectSimple(language);
            manage.AddSimple(language, word);
        }

        private void CreateManager()
        {
            manage = _container.Resolve<DictionaryManagement>();
            // The handler takes the instance from sender, so it disposes whichever manager raised
            // Finished before clearing the field.
            manage.Finished += (sender, args) =>
            {
                var o = sender as DictionaryManagement;
                o?.Dispose();
                manage = null;
            };
        }
    }
}
