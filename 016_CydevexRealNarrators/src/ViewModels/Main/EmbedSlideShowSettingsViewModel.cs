/*
 * Exposes reset and save actions on an injected slide-show embed settings object as two reactive
 * commands, each forwarding its execution to the matching method on that object.
 */
using System;
using System.Reactive.Disposables;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Properties;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    class EmbedSlideShowSettingsViewModel
    {
        readonly EmbedSlideShowSettings _embedSlideShowSettings;
        /// <summary>
        /// Collects both commands and their subscriptions so they can be released together.
        /// </summary>
        readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Unity resolves the view model through this constructor and supplies the settings
        /// instance.
        /// </summary>
        [InjectionConstructor]
        public EmbedSlideShowSettingsViewModel(EmbedSlideShowSettings embedSlideShowSettings)
        {
            this._embedSlideShowSettings = embedSlideShowSettings;

            Reset = new ReactiveCommand().AddTo(d);
            Reset.Subscribe(OnReset).AddTo(d);

            Save = new ReactiveCommand().AddTo(d);
            Save.Subscribe(() => _embedSlideShowSettings.Save()).AddTo(d);
        }

        public EmbedSlideShowSettingsViewModel()
        {
            
        }

        public ReactiveCommand Reset { get; }
        public ReactiveCommand Save { get; }
        void OnReset()
        {
            _embedSlideShowSettings.Reset();
        }

    }

}
