/*
 * Translates the notes of a generated presentation into a new file with TranslationSavingService.
 * Build writes a minimal .pptx with one slide and one notes body per note. Translator assembles an
 * AzureTranslator for the local server from a stored key, a refreshed language list and a source
 * factory that knows the tags and the glossary; TranslationTests uses it as well. The first test
 * reads both files back: the output notes are translated with their tags kept, and the input is
 * unchanged. The second test shows that a token cancelled beforehand yields Cancel, and an input
 * path that does not exist yields Error, rather than an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AzureTranslatorStub;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.Tests.Text;
using Cydevex.RealNarrators.Tests.Translation;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Translation.Empty;
using Cydevex.RealNarrators.TranslationSaving;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Cydevex.RealNarrators.Tests.TranslationSaving
{
    public class TranslationSavingTests
    {
        static string Build(params string[] notes)
        {
            // A random name in the temp folder, so files from different tests and runs do not
            // collide.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pptx");
            using var doc = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation);
            var part = doc.AddPresentationPart();
            part.Presentation = new P.Presentation(new P.SlideIdList());
            // PresentationML slide ids must be at least 256, so the slides get 256, 257 and so on;
            // the tests look the second slide up as 257.
            uint id = 256;
            foreach (var note in notes)
            {
                var slide = part.AddNewPart<SlidePart>();
                slide.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree()));
                // The note is placed in a body placeholder on the notes slide, as a single run
                // holding the whole text.
                var body = new P.Shape(
                    new P.NonVisualShapeProperties(
                        new P.NonVisualDrawingProperties { Id = 2, Name = "Notes" },
                        new P.NonVisualShapeDrawingProperties(),
                        new P.ApplicationNonVisualDrawingProperties(new P.PlaceholderShape { Type = P.PlaceholderValues.Body })),
                    new P.ShapeProperties(),
                    new P.TextBody(new A.BodyProperties(), new A.Paragraph(new A.Run(new A.Text(note)))));
                slide.AddNewPart<NotesSlidePart>().NotesSlide = new P.NotesSlide(new P.CommonSlideData(new P.ShapeTree(body)));
                // Appending the id with the slide's relationship id puts the slide into the
                // presentation's slide order.
                part.Presentation.SlideIdList.Append(new P.SlideId { Id = id++, RelationshipId = part.GetIdOfPart(slide) });
            }
            return path;
        }

        internal static AzureTranslator Translator(AzureTranslatorServer server)
        {
            var settings = new TestAzureSettings
            {
                TranslateBasePath = server.BaseUri,
                PathSource = Path.GetTempFileName(),
                DictionaryName = Path.GetRandomFileName() + ".db",
            };
            // The translator needs a stored key; AzureTranslatorTests shows that translation
            // throws once the key is gone.
            KeyStorage.WriteKey("test-key", settings);
            // EF Core caches the glossary model with the language list of the first context, so the
            // list here is the server's, as in the glossary tests.
            var languages = new AzureTranslationLanguages(new AzureClient(settings));
            languages.Refresh();
            // Given the tag list, the factory keeps inline tags such as VS5 and SPause1 out of the
            // translated text, as the expected (en) outputs show.
            var factory = new AzureTranslationSourceFactory(TestVoices.TagList(), new TranslationDictionary(settings, languages));
            return new AzureTranslator(settings, new AzureClient(settings), factory, new TrialKey());
        }

        [Fact]
        public async Task NotesOfAFileAreTranslatedIntoANewFile()
        {
            using var server = new AzureTranslatorServer();
            var input = Build("<VS5>こんにちは<SPause1>世界", "二枚目");
            // The output is written next to the input as .en.pptx.
            var output = Path.ChangeExtension(input, ".en.pptx");
            var service = new TranslationSavingService(new EmptyTranslationLanguages(), Translator(server), new TestAzureSettings());

            var result = await service.Save(
                new TranslationSavingInfo(input, output, TranslationLanguage.AutoDetect, TranslationLanguage.FromCode("en"), false),
                new Progress<ProgressData>(), CancellationToken.None);

            Assert.Equal(TranslationSaveResult.Ok, result);
            using (var doc = RealNarrators.PPTX.Pptx.OpenRead(output))
            {
                // Each text run between tags is translated on its own, and a note without tags is
                // translated as one piece.
                Assert.Equal(new[] { "<VS5>(en)こんにちは<SPause1>(en)世界", "(en)二枚目" }, doc.GetSlideNotes().Select(n => n.Note));
            }
            using (var doc = RealNarrators.PPTX.Pptx.OpenRead(input))
            {
                // The input's second slide, id 257, still holds its original note.
                Assert.Equal("二枚目", doc.GetSlideNote(257).Note);
            }
        }

        [Fact]
        public async Task CancelledOrFailedSaveIsReported()
        {
            using var server = new AzureTranslatorServer();
            var input = Build("一");
            var service = new TranslationSavingService(new EmptyTranslationLanguages(), Translator(server), new TestAzureSettings());
            var info = new TranslationSavingInfo(input, input + ".out.pptx", TranslationLanguage.AutoDetect, TranslationLanguage.FromCode("en"), false);

            // An already cancelled token yields Cancel instead of throwing.
            Assert.Equal(TranslationSaveResult.Cancel, await service.Save(info, new Progress<ProgressData>(), new CancellationToken(true)));
            Assert.Equal(TranslationSaveResult.Error, await service.Save(
                new TranslationSavingInfo(input + ".missing", input + ".out.pptx", null, null, false), new Progress<ProgressData>(), CancellationToken.None));
        }
    }
}
