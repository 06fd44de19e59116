/*
 * A view model for a dialog that edits a translation dictionary. It opens an editing context on
 * the dictionary, shows that context's items as Replacements, and mirrors the selected entry into
 * editable From, To and Lang properties. The Add and Edit commands are enabled or disabled by
 * checking whether the current source text and language pair already exists. Import and Export go
 * through file dialogs, Save commits the context and Close cancels it, and both then ask the
 * dialog to close. All properties, commands and subscriptions are collected in one
 * CompositeDisposable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Dictionary;
using Cydevex.RealNarrators.Translation.IO;
using Cydevex.RealNarrators.Voices;
using Unity;

namespace Cydevex.RealNarrators.ViewModels {
  internal class TranslationDictionaryViewModel : INotifyPropertyChanged, IDisposable {
    public DialogCloseRequester DialogCloseRequester { get; } = new DialogCloseRequester();

    /// <summary>
    /// Holds the context, every reactive property, every command and every subscription, so
    /// disposing it releases all of them together.
    /// </summary>
    private readonly CompositeDisposable d = new CompositeDisposable();
    private readonly ITranslationLanguages _languages;
    private readonly TranslationDictionary _dictionary;
    private readonly AvailableLanguages _availableLanguages;
    private readonly ILogger _logger;
    private readonly TranslationContext _ctx;

    [InjectionConstructor]
    public TranslationDictionaryViewModel(
      ITranslationLanguages languages,
      ITranslator translator,
      TranslationDictionary dictionary,
      AvailableLanguages availableLanguages,
      ILogger logger) {
      _languages = languages;
      _dictionary = dictionary;
      _availableLanguages = availableLanguages;
      _logger = logger;
      // The context is opened once and is owned by d. Replacements is the context's own item
      // collection, so the Add, Upsert and Delete calls below show up in the list directly.
      _ctx = _dictionary.Open().AddTo(d);
      Replacements = _ctx.Items;

      Languages = _languages
        .ObserveProperty(x => x.LanguageList)
        .ToReadOnlyReactiveProperty()
        .AddTo(d);

      Selected = new ReactiveProperty<Replacement>()
        .AddTo(d);

      // From, To and Lang follow Selected, and a null selection sets all three to null. The user
      // can edit them, but edits are not written back into the selected Replacement.
      From = Selected
        .Select(x => x?.From)
        .ToReactiveProperty()
        .AddTo(d);

      To = Selected
        .Select(x => x?.To)
        .ToReactiveProperty()
        .AddTo(d);

      Lang = Selected
        .Select(x => x?.Language)
        .ToReactiveProperty()
        .AddTo(d);

      Import = new ReactiveCommand()
        .AddTo(d);
      Import.Subscribe(OnImport)
        .AddTo(d);

      Export = new ReactiveCommand()
        .AddTo(d);
      Export.Subscribe(OnExport)
        .AddTo(d);

      // Add is enabled only while ToAdd returns true for the latest From, To and Lang values. Each
      // change to any of the three re-evaluates it on the current thread.
      Add = From
        .CombineLatest(To, Lang, ToAdd)
        .ToReactiveCommand(Scheduler.CurrentThread)
        .AddTo(d);
      Add.Subscribe(OnAdd)
        .AddTo(d);

      // Selected is part of the combination, so changing the selection re-evaluates Edit, although
      // ToEdit does not read the replacement.
      Edit = Selected
        .CombineLatest(From, To, Lang, ToEdit)
        .ToReactiveCommand(Scheduler.CurrentThread)
        .AddTo(d);
      Edit.Subscribe(OnEdit)
        .AddTo(d);

      // Takes the list of items selected in the view, so several entries can be deleted at once.
      Delete = new ReactiveCommand<IList>(Scheduler.CurrentThread)
        .AddTo(d);
      Delete.Subscribe(OnDelete)
        .AddTo(d);

      Save = new ReactiveCommand(Scheduler.CurrentThread)
        .AddTo(d);
      Save.Subscribe(OnSave)
        .AddTo(d);

      Close = new ReactiveCommand(Scheduler.CurrentThread)
        .AddTo(d);
      Close.Subscribe(OnClose)
        .AddTo(d);
    }

    /// <summary>
    /// Builds fixed sample entries and selects the first one. There is no dictionary, context or
    /// logger, and the commands stay unset.
    /// </summary>
    public TranslationDictionaryViewModel() {
      Replacements = new ObservableCollection<Replacement>() {
        new Replacement {From="サンプル",To="サンプル", Language=DummyTranslationLanguage.Dummy },
        new Replacement {From="サンプル",To="サンプル", Language = DummyTranslationLanguage.Dummy},
        new Replacement {From="サンプル",To="サンプル", Language = DummyTranslationLanguage.DummyEn},
        new Replacement {From="サンプル",To="サンプル", Language = DummyTranslationLanguage.DummyEn},
        new Replacement {From="サンプル",To="サンプル", Language = DummyTranslationLanguage.Dummy},
      };
      Languages = Observable.Return<IReadOnlyList<TranslationLanguage>>(new List<TranslationLanguage>() {
          DummyTranslationLanguage.Dummy,
        })
        .ToReadOnlyReactiveProperty()
        .AddTo(d);
      Selected = new ReactiveProperty<Replacement>(Replacements[0])
        .AddTo(d);

      From = Selected
        .Select(x => x.From)
        .ToReactiveProperty(Replacements[0].From)
        .AddTo(d);

      To = Selected
        .Select(x => x.To)
        .ToReactiveProperty(Replacements[0].To)
        .AddTo(d);

      Lang = Selected
        .Select(x => x.Language)
        .ToReactiveProperty(Replacements[0].Language)
        .AddTo(d);
    }

    public ObservableCollection<Replacement> Replacements { get; }
    public ReadOnlyReactiveProperty<IReadOnlyList<TranslationLanguage>> Languages { get; }
    public ReactiveProperty<Replacement> Selected { get; }
    public ReactiveProperty<string> From { get; }
    public ReactiveProperty<string> To { get; }
    public ReactiveProperty<TranslationLanguage> Lang { get; }
    public ReactiveCommand Import { get; }
    public ReactiveCommand Export { get; }
    public ReactiveCommand Add { get; }
    public ReactiveCommand Edit { get; }
    public ReactiveCommand<IList> Delete { get; }
    public ReactiveCommand Save { get; }
    public ReactiveCommand Close { get; }

    #region INotifyPropertyChanged メンバー

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region IDisposable メンバー

    #region IDisposable Support

    private bool disposedValue;

    public void Dispose() {
      Dispose(true);
    }

    /// <summary>
    /// disposedValue makes a second Dispose call do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (!disposedValue) {
        if (disposing) {
          d.Dispose();
        }

        disposedValue = true;
      }
    }

    #endregion

    #endregion

    #region INotifyPropertyChanged メンバー

    /// <summary>
    /// Raises PropertyChanged, naming the calling member by default.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null) =>
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    #endregion

    private async void OnImport() {
      var imports = CommonOpenFileDialogBuilder.CreateSelectSingleFile()
        .AddExtension("翻訳辞書ファイル", "*.txt")
        .AddExtension("翻訳辞書一括登録ファイル", "*.csv")
        .SelectFile()
        .ConfigureAwait(true);

      // The dialog returns null when no file is chosen, and nothing is imported.
      var path = await imports;
      if (path == null)
        return;

      // Errors from reading or adding entries are logged rather than thrown, because this runs in
      // an async void handler.
      try {
        var replacements = Importer.Import(path, _languages.LanguageList);
        foreach (var replacement in replacements)
          _ctx.AddIfNotExists(replacement);
      } catch (Exception ex) {
        _logger.Error(ex, "Failed to import translation dictionary.");
      }
    }

    private async void OnExport() {
      var path = await CommonSaveFileDialogBuilder.CreateDefault()
        .AddExtension("翻訳辞書ファイル", "*.txt")
        .AddExtension("翻訳辞書一括登録テンプレートファイル", "*.csv")
        .AddDefaultFileName($"translation_{DateTime.Now:yyyyMMdd}")
        .AddDefaultExtension(".txt")
        .SaveFile()
        .ConfigureAwait(true);
      if (path == null)
        return;

      // The comparison is exact and case-sensitive, so "dict.CSV" is written by Exporter, not as a
      // batch template.
      if (Path.GetExtension(path) == ".csv")
        BatchImportTemplate.Save(Replacements, _languages.LanguageList, path);
      else
        Exporter.Export(Replacements, path);
    }

    /// <summary>
    /// Allows adding only when From is non-empty, a language is chosen, and no entry has that From
    /// in that language. To is not checked. For example, if ("猫", ja) exists, typing "猫" with ja
    /// disables Add, and typing "犬" enables it.
    /// </summary>
    private bool ToAdd(string f, string t, TranslationLanguage l) {
      if (f.IsNullOrEmpty())
        return false;
      if (l == null)
        return false;
      if (NotContains(f, l))
        return true;
      return false;
    }

    /// <summary>
    /// The opposite of ToAdd for an existing pair: Edit is enabled only when an entry already
    /// matches From and Lang, so the Upsert in OnEdit replaces that entry.
    /// </summary>
    private bool ToEdit(Replacement replacement, string from, string to, TranslationLanguage l) {
      if (from.IsNullOrEmpty())
        return false;
      if (l == null)
        return false;
      if (NotContains(from, l))
        return false;
      return true;
    }

    private bool NotContains(string from, TranslationLanguage lang) {
      if (from == null)
        return false;
      if (lang == null)
        return false;
      // From is compared culture-aware and case-sensitive under the invariant culture. The
      // language is compared with its own Equals.
      return !Replacements.Any(x => x.From.Equals(from, StringComparison.InvariantCulture) && x.Language.Equals(lang));
    }

    private void OnAdd() {
      var from = From.Value;
      var to = To.Value;
      var lang = Lang.Value;
      // A new Replacement is built from the current field values, and the selected object itself
      // is not modified.
      _ctx.Add(new Replacement {From = from, To = to, Language = lang});
    }

    private void OnEdit() {
      var from = From.Value;
      var to = To.Value;
      var lang = Lang.Value;
      _ctx.Upsert(new Replacement { From = from, To = to, Language = lang });
    }

    private void OnDelete(IList x) {
      if (x == null)
        return;
      if (x.Count <= 0)
        return;
      // ToList copies the selection before deleting. Otherwise, removing entries from the context
      // could change the very list being iterated when that list is bound to Replacements. Items
      // that are not Replacement objects are skipped.
      foreach (var item in x.OfType<Replacement>().ToList()) {
        _ctx.Delete(item);
      }
    }

    private void OnSave() {
      // The context is saved before the dialog is asked to close with a true result.
      _ctx.Save();
      DialogCloseRequester.Request(true);
    }

    private void OnClose() {
      // Pending changes are dropped through the context, and the dialog closes with a false
      // result.
      _ctx.Cancel();
      DialogCloseRequester.Request(false);
    }
  }
}
