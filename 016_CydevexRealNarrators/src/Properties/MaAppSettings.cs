/*
 * Where the morphological analyser (MeCab) is installed (VS settings-designer style); the
 * default is MeCab's own install folder on Windows.
 */
using System.Configuration;
using Cydevex.RealNarrators.MorphologicalAnalysis;

namespace Cydevex.RealNarrators.Properties
{
    internal sealed class MaAppSettings : ApplicationSettingsBase, IMaAppProvider
    {
        public static MaAppSettings Default { get; } = (MaAppSettings)Synchronized(new MaAppSettings());

        [UserScopedSetting, DefaultSettingValue(@"C:\Program Files (x86)\MeCab")]
        public string PackageDirectory { get => (string)this[nameof(PackageDirectory)]; set => this[nameof(PackageDirectory)] = value; }
    }
}
