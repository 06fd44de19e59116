/*
 * Azure Translator (VS settings-designer style): the global endpoints of 021's EndPoints, region,
 * languages, glossary file and where the user's key is kept encrypted (KeyStorage). Key is the
 * old plain-text key, moved into KeyStorage and cleared at start.
 */
using System.Configuration;
using Cydevex.RealNarrators.Translation.Azure;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Each property stores its value under its own name through the indexer, so renaming a
    /// property makes saved values under the old name unreachable.
    /// </summary>
    internal sealed class AzureSettings : ApplicationSettingsBase, IAzureSettings
    {
        /// <summary>
        /// Synchronized marks this one instance as synchronized and returns it, so the cast back
        /// succeeds and every caller shares the same object through Default.
        /// </summary>
        public static AzureSettings Default { get; } = (AzureSettings)Synchronized(new AzureSettings());

        [UserScopedSetting, DefaultSettingValue("TranslationDictionary.db")]
        public string DictionaryName { get => (string)this[nameof(DictionaryName)]; set => this[nameof(DictionaryName)] = value; }

        [UserScopedSetting, DefaultSettingValue("ja")]
        public string FromLanguageCode { get => (string)this[nameof(FromLanguageCode)]; set => this[nameof(FromLanguageCode)] = value; }

        [UserScopedSetting, DefaultSettingValue("en")]
        public string SelectedToLanguageCode { get => (string)this[nameof(SelectedToLanguageCode)]; set => this[nameof(SelectedToLanguageCode)] = value; }

        /// <summary>
        /// An empty default means a new configuration carries no category until the user enters
        /// one.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string CustomTranslatorCategoryId { get => (string)this[nameof(CustomTranslatorCategoryId)]; set => this[nameof(CustomTranslatorCategoryId)] = value; }

        /// <summary>
        /// TwoStepTranslation and MidLanguageCode are separate stored values; setting one never
        /// changes the other here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool TwoStepTranslation { get => (bool)this[nameof(TwoStepTranslation)]; set => this[nameof(TwoStepTranslation)] = value; }

        [UserScopedSetting, DefaultSettingValue("en")]
        public string MidLanguageCode { get => (string)this[nameof(MidLanguageCode)]; set => this[nameof(MidLanguageCode)] = value; }

        /// <summary>
        /// Region and the two base paths are independent settings: changing Region does not move
        /// TokenBasePath or TranslateBasePath off their global defaults.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("global")]
        public string Region { get => (string)this[nameof(Region)]; set => this[nameof(Region)] = value; }

        /// <summary>
        /// An attribute argument must be a compile-time constant, so EndPoints.GlobalTokenBaseUri
        /// and GlobalBaseUri have to stay const for these defaults to compile.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue(EndPoints.GlobalTokenBaseUri)]
        public string TokenBasePath { get => (string)this[nameof(TokenBasePath)]; set => this[nameof(TokenBasePath)] = value; }

        [UserScopedSetting, DefaultSettingValue(EndPoints.GlobalBaseUri)]
        public string TranslateBasePath { get => (string)this[nameof(TranslateBasePath)]; set => this[nameof(TranslateBasePath)] = value; }

        /// <summary>
        /// The default is a bare file name, not a full path.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("AzureKey.dat")]
        public string PathSource { get => (string)this[nameof(PathSource)]; set => this[nameof(PathSource)] = value; }

        [UserScopedSetting, DefaultSettingValue("RealNarrators3")]
        public string PassSource { get => (string)this[nameof(PassSource)]; set => this[nameof(PassSource)] = value; }

        [UserScopedSetting, DefaultSettingValue("AzureKey")]
        public string IvSource { get => (string)this[nameof(IvSource)]; set => this[nameof(IvSource)] = value; }

        /// <summary>
        /// With an empty default, a new configuration holds no plain-text key to move.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Key { get => (string)this[nameof(Key)]; set => this[nameof(Key)] = value; }

        /// <summary>
        /// Held as a plain string; nothing here checks that it is a valid address.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("https://portal.azure.com/")]
        public string PortalWabPage { get => (string)this[nameof(PortalWabPage)]; set => this[nameof(PortalWabPage)] = value; }
    }
}
