/*
 * Binds the options of a PpsxSaveSettings object to the UI as reactive properties, and offers
 * Reset and Save commands that pass through to that object. With the injected constructor, each
 * property is two-way synchronized with its settings property, so UI edits go straight into the
 * settings and changes raised by the settings flow back. The parameterless constructor builds
 * unlinked properties and commands with no handlers.
 */
using System.Collections.Generic;
using System.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.Reactive.Disposables;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.PpsxSaving;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class PpsxSaveSettingsViewModel
    {
        private readonly PpsxSaveSettings _ppsxSaveSettings;
        /// <summary>
        /// Holds every property and command subscription made in either constructor.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Lists every value of each enum once per instance, for the UI to choose from.
        /// </summary>
        public SlideShowType[] ShowTypes { get; } = EnumHelper.GetValues<SlideShowType>().ToArray();

        public IList<EffectTriggerOverride> EffectTriggerOverrides { get; } = EnumHelper.GetValues<EffectTriggerOverride>().ToList();

        /// <summary>
        /// Unity uses this constructor when resolving the view model, so the settings instance
        /// comes from the container.
        /// </summary>
        [InjectionConstructor]
        public PpsxSaveSettingsViewModel(PpsxSaveSettings ppsxSaveSettings)
        {
            _ppsxSaveSettings = ppsxSaveSettings;

            SelectedSlideShowType = ppsxSaveSettings.ToReactivePropertyAsSynchronized(x => x.SlideShowType).AddTo(d);
            Loop = ppsxSaveSettings.ToReactivePropertyAsSynchronized(x => x.Loop).AddTo(d);
            EffectTriggerOverride = ppsxSaveSettings.ToReactivePropertyAsSynchronized(x => x.EffectTriggerOverride).AddTo(d);

            Reset = new ReactiveCommand().WithSubscribe(OnReset).AddTo(d);
            Save = new ReactiveCommand().WithSubscribe(OnSave).AddTo(d);
        }

        public PpsxSaveSettingsViewModel()
        {
            SelectedSlideShowType = new ReactiveProperty<SlideShowType>().AddTo(d);
            Loop = new ReactiveProperty<bool>().AddTo(d);
            EffectTriggerOverride = new ReactiveProperty<EffectTriggerOverride>().AddTo(d);

            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
        }

        public ReactiveProperty<SlideShowType> SelectedSlideShowType { get; }
        public ReactiveProperty<bool> Loop { get; }
        public ReactiveProperty<EffectTriggerOverride> EffectTriggerOverride { get; }
        public ReactiveCommand Reset { get; }
        public ReactiveCommand Save { get; }

        private void OnReset()
        {
            _ppsxSaveSettings.Reset();
        }

        /// <summary>
        /// Saves what the synchronized properties have already written into the settings, so
        /// nothing needs copying here.
        /// </summary>
        private void OnSave()
        {
            _ppsxSaveSettings.Save();
        }
    }
}
