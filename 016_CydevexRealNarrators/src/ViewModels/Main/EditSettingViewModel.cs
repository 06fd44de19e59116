/*
 * The editor's settings panel: the note font (family and size), the colours of the text, of the
 * reading position and of tags, automatic tag selection, Reset and Save (EditSettings).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Properties;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class EditSettingViewModel : IDisposable
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public EditSettingViewModel(EditSettings settings)
        {
            // Reading gives the name of NoteEditFont. Writing builds a new Font with the new name
            // and the size currently stored. For example, a 12pt font renamed to Arial becomes new
            // Font("Arial", 12).
            FontName = settings.ToReactivePropertyAsSynchronized(x => x.NoteEditFont, f => f.Name, n => new Font(n, settings.NoteEditFont.Size)).AddTo(d);
            // Writing a size keeps the stored font family. Both setters rebuild from the font
            // currently in settings, so changing the name and then the size keeps both changes.
            FontSize = settings.ToReactivePropertyAsSynchronized(x => x.NoteEditFont, f => f.Size, s => new Font(settings.NoteEditFont.FontFamily, s)).AddTo(d);
            // The colour and AutoSelect properties are two-way bindings to the same-named
            // EditSettings values. No conversion is applied.
            FontColor = settings.ToReactivePropertyAsSynchronized(x => x.NoteEditFontColor).AddTo(d);
            ReadingColor = settings.ToReactivePropertyAsSynchronized(x => x.NoteEditReadingColor).AddTo(d);
            TagColor = settings.ToReactivePropertyAsSynchronized(x => x.NoteEditFontTagColor).AddTo(d);
            AutoSelect = settings.ToReactivePropertyAsSynchronized(x => x.NoteEditAutoSelect).AddTo(d);
            // Reset and Save act on the settings object only. The panel's properties follow
            // through the synchronized bindings, as far as the settings raise PropertyChanged.
            Reset = new ReactiveCommand().WithSubscribe(settings.Reset).AddTo(d);
            Save = new ReactiveCommand().WithSubscribe(settings.Save).AddTo(d);
        }

        /// <summary>
        /// The parameterless constructor supplies fixed values that are tied to no settings, and
        /// Reset and Save have no handlers.
        /// </summary>
        public EditSettingViewModel()
        {
            FontName = new ReactiveProperty<string>(SystemFonts.MessageBoxFont.Name).AddTo(d);
            FontSize = new ReactiveProperty<float>(SystemFonts.MessageBoxFont.Size).AddTo(d);
            FontColor = new ReactiveProperty<System.Windows.Media.Color>(System.Windows.Media.Colors.Black).AddTo(d);
            ReadingColor = new ReactiveProperty<System.Windows.Media.Color>(System.Windows.Media.Colors.Yellow).AddTo(d);
            TagColor = new ReactiveProperty<System.Windows.Media.Color>(System.Windows.Media.Colors.Blue).AddTo(d);
            AutoSelect = new ReactiveProperty<bool>().AddTo(d);
            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
        }

        /// <summary>
        /// The installed WPF font families are read once per instance and sorted with the default
        /// string comparer.
        /// </summary>
        public IList<string> FontNames { get; } = System.Windows.Media.Fonts.SystemFontFamilies.Select(x => x.Source).OrderBy(x => x).ToList();
        public ReactiveProperty<string> FontName { get; }
        public ReactiveProperty<float> FontSize { get; }
        public ReactiveProperty<System.Windows.Media.Color> FontColor { get; }
        public ReactiveProperty<System.Windows.Media.Color> ReadingColor { get; }
        public ReactiveProperty<System.Windows.Media.Color> TagColor { get; }
        public ReactiveProperty<bool> AutoSelect { get; }
        public ReactiveCommand Reset { get; }
        public ReactiveCommand Save { get; }

        public void Dispose() => d.Dispose();
    }
}
