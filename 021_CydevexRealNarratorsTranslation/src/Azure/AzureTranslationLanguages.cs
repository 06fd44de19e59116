/*
 * The language list of Azure Translator (GET languages). Available and Error tell whether the
 * last refresh succeeded; LanguageList keeps the last list read (empty at first).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Translation.Azure.Api;
using NLog;

namespace Cydevex.RealNarrators.Translation.Azure
{
    /// <summary>
    /// State is exposed through properties that raise PropertyChanged, so bound views follow a
    /// refresh as it runs.
    /// </summary>
    public class AzureTranslationLanguages : ITranslationLanguages
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private readonly AzureClient _client;
        private bool _available;
        private string _error;
        private bool _refreshing;
        /// <summary>
        /// Starts as an empty list, not null, so lookups before the first refresh simply find
        /// nothing; a failed refresh leaves the previous list in place.
        /// </summary>
        private IReadOnlyList<TranslationLanguage> _languageList = new List<TranslationLanguage>();

        public AzureTranslationLanguages(AzureClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Raised by Set only when a value actually changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public bool Available
        {
            get => _available;
            private set => Set(ref _available, value);
        }

        public string Error
        {
            get => _error;
            private set => Set(ref _error, value);
        }

        public bool Refreshing
        {
            get => _refreshing;
            private set => Set(ref _refreshing, value);
        }

        public IReadOnlyList<TranslationLanguage> LanguageList
        {
            get => _languageList;
            private set => Set(ref _languageList, value);
        }

        public bool Refresh()
        {
            // The synchronous call is wrapped in a completed task inside the lambda, so it runs
            // within Update's try block and its exceptions are caught there; Update then finishes
            // without yielding and GetResult returns its result.
            return Update(() => Task.FromResult(_client.GetTranslatorClient().LanguagesTranslation())).GetAwaiter().GetResult();
        }

        public Task<bool> RefreshAsync()
        {
            // Each refresh makes a new RestClient from the settings' translate base address.
            return Update(() => _client.GetTranslatorClient().LanguagesTranslationAsync());
        }

        private async Task<bool> Update(Func<Task<LanguagesTranslationResult>> get)
        {
            // Refreshing stays true while the request runs; the finally block clears it whether
            // the request succeeds or fails.
            Refreshing = true;
            try
            {
                var result = await get().ConfigureAwait(false);
                // Each entry of the response's translation map is keyed by language code; a
                // missing map throws here and is reported like any other failure.
                LanguageList = result.translation
                    .Select(x => new TranslationLanguage { Code = x.Key, Name = x.Value.name, NativeName = x.Value.nativeName })
                    .ToList();
                // A success clears any earlier error message.
                Error = null;
                Available = true;
                return true;
            }
            catch (Exception e)
            {
                // Failures do not propagate: the exception is logged, its message is kept in
                // Error, and the caller gets false.
                Logger.Error(e);
                Error = e.Message;
                Available = false;
                return false;
            }
            finally
            {
                Refreshing = false;
            }
        }

        /// <summary>
        /// Uses object.Equals, so assigning a new List always counts as a change; name is the
        /// calling property's name through CallerMemberName.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
