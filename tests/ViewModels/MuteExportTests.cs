/*
 * The mute dictionary's export is read back by the import: a mute entry has no reading,
 * and a line without one would be skipped.
 */
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Voices.Dictionary.IO;
using Cydevex.RealNarrators.Voices.Mute;
using Xunit;

namespace Cydevex.RealNarrators.Tests.ViewModels
{
    public class MuteExportTests
    {
        [Fact]
        public void MuteExportIsReadBack()
        {
            var text = new StringWriter();
            new ExportWriter(text).Write(new[] { new MuteEntry { Word = "えー" }, new MuteEntry { Word = "あのー" } });

            using (var reader = new ImportReader(new StringReader(text.ToString())))
            {
                Assert.Equal("えー:|あのー:", string.Join("|", reader.GetEntries().Select(x => $"{x.Word}:{x.Reading}")));
            }
        }
    }
}
