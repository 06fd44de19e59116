/*
 * Settings of the real-time slide show (the pattern of EmbedSlideShowSettingsViewModel): whether
 * the control panel shows beside the caption, Reset and Save.
 */
using System;
using System.Reactive.Disposables;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Properties;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class RealTimeSlideShowSettingsViewModel
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public RealTimeSlideShowSettingsViewModel(RealTimeSlideShowSettings settings)
        {
            // ShowControl is a two-way binding to ShowControlPanel in the settings.
            ShowControl = settings.ToReactivePropertyAsSynchronized(x => x.ShowControlPanel).AddTo(d);
            // Reset and Save act on the settings object; ShowControl follows them through the
            // synchronized binding.
            Reset = new ReactiveCommand().WithSubscribe(settings.Reset).AddTo(d);
            Save = new ReactiveCommand().WithSubscribe(settings.Save).AddTo(d);
        }

        public RealTimeSlideShowSettingsViewModel()
        {
            // The parameterless constructor shows the panel by default and gives Reset and Save no
            // handlers.
            ShowControl = new ReactiveProperty<bool>(true).AddTo(d);
            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
        }

        public ReactiveProperty<bool> ShowControl { get; }
        public ReactiveCommand Reset { get; }
        public ReactiveCommand Save { get; }
    }
}
