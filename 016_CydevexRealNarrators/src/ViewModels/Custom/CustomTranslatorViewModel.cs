/*
 * The translation panel's Custom Translator part: the category id of a trained Custom Translator
 * model, sent with every translation (IAzureSettings.CustomTranslatorCategoryId); an empty id
 * uses the general model. Saved at once, like the panel's other settings.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Properties;
using Unity;

namespace Cydevex.RealNarrators.Custom.Translation
{
    internal class CustomTranslatorViewModel : IDisposable
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public CustomTranslatorViewModel(AzureSettings azureSettings)
        {
            CategoryId = azureSettings.ToReactivePropertyAsSynchronized(x => x.CustomTranslatorCategoryId).AddTo(d);
            CategoryId.Skip(1).Subscribe(_ => azureSettings.Save()).AddTo(d);
            Clear = CategoryId.Select(x => !string.IsNullOrEmpty(x)).ToReactiveCommand().WithSubscribe(() => CategoryId.Value = "").AddTo(d);
        }

        public ReactiveProperty<string> CategoryId { get; }

        public ReactiveCommand Clear { get; }

        public void Dispose() => d.Dispose();
    }
}
