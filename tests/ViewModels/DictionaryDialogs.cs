/*
 * Test stand-in for 016's DictionaryDialogs (a WPF class): the file chosen in the open dialog,
 * and the import window, where the test may change a line's action as the user would.
 * Also stand-ins for the WPF classes DictionaryRegistrationService names: the dictionary
 * window (DictionaryManagement notes the dictionary a word is added to), the main and sign windows.
 */
using System;
using System.Collections.Generic;
using Cydevex.RealNarrators.ViewModels.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;

namespace Cydevex.RealNarrators.Services
{
    public class DictionaryDialogs
    {
        public string ImportFile { get; set; }

        public Action<IReadOnlyList<ImportingItem>> Choose { get; set; }

        public string GetImportFile() => ImportFile;

        public void ShowImporting(IReadOnlyList<ImportingItem> items) => Choose(items);
    }

    internal class DictionaryManagement : IDisposable
    {
        public string Added { get; private set; }
        public event EventHandler Finished { add { } remove { } }
        public void SelectHitachi() { }
        public void SelectSym() { }
        public void SelectMute() { }
        public void SelectSimple(KnownLanguage language) { }
        public void AddHitachi(string word) => Added = "Hitachi " + word;
        public void AddSym(string word) => Added = "Sym " + word;
        public void AddMute(string word) => Added = "Mute " + word;
        public void AddSimple(KnownLanguage language, string word) => Added = $"Simple {language.Name} {word}";
        public void Dispose() { }
    }
}

namespace Cydevex.RealNarrators.Views
{
    public class MainView { }

    public class HitachiSignView
    {
        public MainView Owner { get; set; }
        public object DataContext { get; set; }
        public bool? ShowDialog() => null;
    }
}

namespace Cydevex.RealNarrators.ViewModels
{
    internal class HitachiSignViewModel
    {
        public HitachiSignViewModel(HitachiSign sign) { }
    }
}
