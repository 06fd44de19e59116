/*
 * Opens the translation dictionary database, stored in the roaming directory under the configured
 * dictionary name. Each Open call makes a new TranslationContext and creates the database if it
 * does not exist. It then loads every replacement into the context before handing it to the
 * caller.
 */
using Microsoft.EntityFrameworkCore;
using System.IO;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Translation.Dictionary;
using Unity;

namespace Cydevex.RealNarrators.Translation
{
    public class TranslationDictionary
    {
        private readonly IAzureSettings _settings;
        private readonly ITranslationLanguages _translationLanguages;
        private readonly string _dbPath;

        [InjectionConstructor]
        public TranslationDictionary(IAzureSettings settings, ITranslationLanguages translationLanguages)
        {
            _settings = settings;
            _translationLanguages = translationLanguages;
            // The path is fixed at construction, so a later change to DictionaryName does not
            // affect this instance.
            _dbPath = Path.Combine(DirectoryService.RoamingDirectory.FullName, _settings.DictionaryName);
        }

        public TranslationContext Open()
        {
            var context = new TranslationContext(_dbPath, _translationLanguages);
            context.Database.EnsureCreated();
            context.Replacements.Load();
            return context;
        }
    }
}
