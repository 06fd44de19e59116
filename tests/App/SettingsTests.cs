/*
 * The program's settings classes keep what the settings tabs change: a value saved is read
 * back by a new instance, an unsaved change is dropped by Reload. EncoderSettings is compiled in
 * from 016's source (016 is a WPF program that this test project cannot reference).
 */
using System;
using System.IO;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Properties;
using Xunit;

namespace Cydevex.RealNarrators.Tests.App
{
    public class SettingsTests
    {
        [Fact]
        public void SavedEncoderSettingsAreReadBackAndUnsavedChangesDropped()
        {
            // user.config lives under the local application data folder, which a new Linux account may lack.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));
            var settings = new EncoderSettings();
            try
            {
                settings.Codec = Codec.Mp3;
                settings.Mp3BitRate = BitRate.Br192;
                settings.Save();

                var reloaded = new EncoderSettings();
                Assert.Equal(Codec.Mp3, reloaded.Codec);
                Assert.Equal(BitRate.Br192, reloaded.Mp3BitRate);

                reloaded.Codec = Codec.Wav;
                reloaded.Reload();
                Assert.Equal(Codec.Mp3, reloaded.Codec);
            }
            finally
            {
                settings.Reset();
            }

            Assert.Equal(Codec.Wav, new EncoderSettings().Codec);
        }
    }
}
