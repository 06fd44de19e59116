/*
 * Edits an open PowerPoint package through extension methods on PresentationDocument: it rewrites
 * speaker notes, replaces text in shapes, graphic frames and nested group shapes, and embeds or
 * reconfigures a background audio track. Each public text or note edit first resolves the slide
 * part by index or slide id, logs and returns false when the slide or target is missing, changes
 * the XML, then saves the slide root element. Text replacement pairs target paragraphs or child
 * elements with source texts by position and stops at the shorter list. The audio path adds a
 * media part, a hidden picture that links to it, and timing nodes, then renumbers every timing
 * node id on the slide. Callers open the file with OpenWrite and persist the package with Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.PPTX.Reader;
using A = DocumentFormat.OpenXml.Drawing;
using P14 = DocumentFormat.OpenXml.Office2010.PowerPoint;

namespace Cydevex.RealNarrators.PPTX
{
    /// <summary>
    /// Stateless: every operation receives the document or slide part it edits, and the only static
    /// member is the logger.
    /// </summary>
    public static class PptxEditor
    {
        /// <summary>
        /// Shared logger; most lookup and text-edit problems are reported here, and the method then
        /// returns false or carries on instead of throwing.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Rejects paths that PptxDocumentType.IsSupported refuses by logging and throwing
        /// ArgumentException; otherwise opens the package editable (second argument true). The
        /// caller owns the returned document and must dispose it.
        /// </summary>
        public static PresentationDocument OpenWrite(string file)
        {
            if (!PptxDocumentType.IsSupported(file))
            {
                Logger.Error($"Unsupported file {file}.");
                throw new ArgumentException(nameof(file));
            }

            return PresentationDocument.Open(file, true);
        }
        /// <summary>
        /// Persists the package; a failure is logged and rethrown with a bare throw, so the
        /// original exception and stack trace reach the caller.
        /// </summary>
        public static void Save(this PresentationDocument pptx)
        {
            try
            {
                pptx.Save();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Replaces the speaker note of the slide found by GetSlideByIndex with a single paragraph
        /// of text, creating the notes part when the slide has none. Returns false only when no
        /// slide is found for that index.
        /// </summary>
        public static bool EditNote(this PresentationDocument pptx, int index, string text)
        {
            var slidePart = pptx.GetSlideByIndex(index);
            if (slidePart == null)
            {
                Logger.Error($"slide with index {index} not found.");
                return false;
            }
            if (slidePart.NotesSlidePart == null)
            {
                Logger.Info("Slide Note Part Not Found. Create.");
                // The new notes part is generated and saved before the body-shape lookup below, so
                // that lookup runs against a notes part that exists; the generator receives index
                // + 1 as text, e.g. index 0 gives "1".
                var notesSlidePart = slidePart.AddNewPart<NotesSlidePart>();
                notesSlidePart.NotesSlide = NoteGenerator.GenerateNotesSlide((index + 1).ToString());
                notesSlidePart.NotesSlide.Save();
            }
            // ToArray snapshots the shapes so RewriteNote can remove the extra ones without
            // disturbing a live enumeration.
            var noteBodyShapes = slidePart.GetNoteBodyShapes().ToArray();
            // With several body shapes, RewriteNote keeps the first and deletes the rest; with
            // none, a fresh body placeholder that already holds the text is appended to the notes
            // shape tree.
            if (noteBodyShapes.Any())
            {
                Logger.Debug("Slide Note Rewrite with {0}.", text);
                RewriteNote(noteBodyShapes, text);
            }
            else
            {
                Logger.Info("Slide Note Body Shapes Not Found. Create.");
                var shapeTree = slidePart.NotesSlidePart.NotesSlide.CommonSlideData.ShapeTree;
                var shape = CreateNotebody(text);
                shapeTree.Append(shape);
            }

            slidePart.Slide.Save();
            return true;
        }

        /// <summary>
        /// Same flow as the index overload, but the slide is resolved by its slide id and the
        /// position from GetSlideIndex is used only to number a newly created notes slide.
        /// </summary>
        public static bool EditNote(this PresentationDocument pptx, uint slideId, string text)
        {
            var slidePart = pptx.GetSlidePartById(slideId);
            if (slidePart == null)
            {
                Logger.Error($"slide with slide id {slideId} not found.");
                return false;
            }

            var index = pptx.GetSlideIndex(slideId);
            if (slidePart.NotesSlidePart == null)
            {
                Logger.Info("Slide Note Part Not Found. Create.");
                var notesSlidePart = slidePart.AddNewPart<NotesSlidePart>();
                notesSlidePart.NotesSlide = NoteGenerator.GenerateNotesSlide((index + 1).ToString());
                notesSlidePart.NotesSlide.Save();
            }
            var noteBodyShapes = slidePart.GetNoteBodyShapes().ToArray();
            if (noteBodyShapes.Any())
            {
                Logger.Debug("Slide Note Rewrite with {0}.", text);
                RewriteNote(noteBodyShapes, text);
            }
            else
            {
                Logger.Info("Slide Note Body Shapes Not Found. Create.");
                var shapeTree = slidePart.NotesSlidePart.NotesSlide.CommonSlideData.ShapeTree;
                var shape = CreateNotebody(text);
                shapeTree.Append(shape);
            }

            slidePart.Slide.Save();
            return true;
        }

        /// <summary>
        /// Replaces the text of the shape with this shape id on the slide, paragraph by paragraph,
        /// from texts. Returns true once the shape is found, even if ReplaceText logged a count
        /// mismatch or swallowed an exception.
        /// </summary>
        public static bool EditShapeText(this PresentationDocument pptx, uint slideId, uint shapeId, IReadOnlyList<string> texts)
        {
            var slidePart = pptx.GetSlidePartById(slideId);
            if (slidePart == null)
            {
                Logger.Error($"slide with slide id {slideId} not found.");
                return false;
            }

            var shape = slidePart.GetSlideShape(shapeId);
            if (shape == null)
            {
                Logger.Error($"shape with shape id {shapeId} not found.");
                return false;
            }
            
            Logger.Debug("Shape Text Replace with {0}.", texts.ToLines());
            ReplaceText(shape, texts);
            slidePart.Slide.Save();
            return true;
        }

        /// <summary>
        /// Overload taking a SlideShape: its Id locates the target shape and its Texts supply the
        /// new paragraph strings.
        /// </summary>
        public static bool EditShapeText(this PresentationDocument pptx, uint slideId, SlideShape slideShape)
        {
            var slidePart = pptx.GetSlidePartById(slideId);
            if (slidePart == null)
            {
                Logger.Error($"slide with slide id {slideId} not found.");
                return false;
            }

            var shape = slidePart.GetSlideShape(slideShape.Id);
            if (shape == null)
            {
                Logger.Error($"shape with shape id {slideShape.Id} not found.");
                return false;
            }
            
            Logger.Debug("Shape Text Replace with {0}.", slideShape.Texts.ToLines());
            ReplaceText(shape, slideShape.Texts);
            slidePart.Slide.Save();
            return true;
        }

        /// <summary>
        /// Finds the graphic frame whose id matches graphicFrame.Id and rewrites its descendant
        /// paragraphs from graphicFrame.Texts.
        /// </summary>
        public static bool EditGraphicFrameText(this PresentationDocument pptx, uint slideId, SlideGraphicFrame graphicFrame)
        {
            var slidePart = pptx.GetSlidePartById(slideId);
            if (slidePart == null)
            {
                Logger.Error($"slide with slide id {slideId} not found.");
                return false;
            }

            // Each candidate is wrapped in a new SlideGraphicFrame so its Id is obtained through
            // the same type as the argument's; the first match wins.
            var targetGraphicFrame = slidePart.GetGraphicFrames().FirstOrDefault(x => new SlideGraphicFrame(x).Id == graphicFrame.Id);
            if (targetGraphicFrame == null)
            {
                Logger.Error($"Graphic Frame with id {graphicFrame.Id} not found.");
                return false;
            }
            
            Logger.Debug("Graphic Frame Replace with {0}.", graphicFrame.Texts.ToLines());
            ReplaceText(targetGraphicFrame, graphicFrame);
            slidePart.Slide.Save();
            return true;
        }

        /// <summary>
        /// Finds the group shape with the matching id and rewrites text in its inner shapes,
        /// graphic frames and nested groups, recursing to any depth.
        /// </summary>
        public static bool EditSlideGroupShapeText(this PresentationDocument pptx, uint slideId, SlideGroupShape groupShape)
        {
            var slidePart = pptx.GetSlidePartById(slideId);
            if (slidePart == null)
            {
                Logger.Error($"slide with slide id {slideId} not found.");
                return false;
            }

            var targetGroupShape = slidePart.GetGroupShapes().FirstOrDefault(x => new SlideGroupShape(x).Id == groupShape.Id);
            if (targetGroupShape == null)
            {
                Logger.Error($"Group Shape with id {groupShape.Id} not found.");
                return false;
            }
            ReplaceText(targetGroupShape, groupShape);
            slidePart.Slide.Save();
            return true;
        }

        #region Rewrite note 
        /// <summary>
        /// Pairs the shape's paragraphs with texts by position and rewrites only the overlap: with
        /// 3 paragraphs and 2 texts, paragraphs 0 and 1 change and paragraph 2 keeps its text; with
        /// 2 paragraphs and 3 texts, the third text is dropped. A shape without a text body is
        /// logged and skipped.
        /// </summary>
        private static void ReplaceText(Shape shape, IReadOnlyList<string> texts)
        {
            if (shape?.TextBody == null)
            {
                Logger.Error("Shape TextBody is null.");
                return;
            }

            // Exceptions are logged and swallowed, so a failure partway leaves the earlier
            // paragraphs already changed while the caller still saves and returns true.
            try
            {
                
                var paragraphs = shape.TextBody.Elements<A.Paragraph>().ToArray();
                // A count mismatch is only informational; the update goes ahead anyway.
                if (paragraphs.Length != texts.Count)
                {
                    Logger.Info($"paragraphs.Length ({paragraphs.Length}) != texts.Count ({texts.Count})");
                }

                // Math.Min bounds the loop so neither list is indexed past its end.
                var len = Math.Min(paragraphs.Length, texts.Count);
                for (var i = 0; i < len; i++)
                {
                    var paragraph = paragraphs[i];
                    var text = "";
                    if (i < texts.Count)
                    {
                        text = texts[i];
                    }
                    ReplaceParagraphText(paragraph, text);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        /// <summary>
        /// Treats every paragraph that GetDescendantsParagraph yields, in that order, as one flat
        /// list matched by position against graphicFrame.Texts; extra paragraphs or texts are left
        /// alone.
        /// </summary>
        private static void ReplaceText(GraphicFrame target, SlideGraphicFrame graphicFrame)
        {
            try
            {
                var paragraphs = target.GetDescendantsParagraph().ToList();
                if (paragraphs.Count != graphicFrame.Texts.Count)
                {
                    Logger.Info($"paragraphs.Count ({paragraphs.Count}) != graphicFrame.Texts.Count ({graphicFrame.Texts.Count})");
                }

                var len = Math.Min(paragraphs.Count, graphicFrame.Texts.Count);
                for (var i = 0; i < len; i++)
                {
                    var paragraph = paragraphs[i];
                    var text = graphicFrame.Texts[i];
                    ReplaceParagraphText(paragraph, text);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        /// <summary>
        /// Handles three child collections one after another, each paired by position with the
        /// matching list of the SlideGroupShape, and recurses for nested groups.
        /// </summary>
        private static void ReplaceText(GroupShape target, SlideGroupShape groupShape)
        {
            // Each collection has its own try block, so an exception among inner shapes does not
            // stop the graphic frames or nested groups from being updated.
            try
            {
                var targetInnderShapes = target.GetSlideShapes().ToList();
                if (targetInnderShapes.Count != groupShape.InnerShapes.Count)
                {
                    Logger.Info($"targetInnderShapes.Count ({targetInnderShapes.Count}) != groupShape.InnerShapes.Count ({groupShape.InnerShapes.Count})");
                }

                var len = Math.Min(targetInnderShapes.Count, groupShape.InnerShapes.Count);
                for (var i = 0; i < len; i++)
                {
                    var shape = targetInnderShapes[i];
                    var slideShape = groupShape.InnerShapes[i];
                    ReplaceText(shape, slideShape.Texts);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error with inner graphic shapes.");
            }
            
            try
            {
                var targetInnerGraphicFrames = target.GetGraphicFrames().ToList();
                if (targetInnerGraphicFrames.Count != groupShape.InnerGraphicFrames.Count)
                {
                    Logger.Info($"targetInnerGraphicFrames.Count ({targetInnerGraphicFrames.Count}) != groupShape.InnerGraphicFrames.Count ({groupShape.InnerGraphicFrames.Count})");
                }

                var len = Math.Min(targetInnerGraphicFrames.Count, groupShape.InnerGraphicFrames.Count);
                for (var i = 0; i < len; i++)
                {
                    var targetFrame = targetInnerGraphicFrames[i];
                    var sourceFrame = groupShape.InnerGraphicFrames[i];
                    ReplaceText(targetFrame, sourceFrame);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error with inner graphic frames.");
            }
            
            try
            {
                var targetInnerGroupShapes = target.GetSlideGroupShapes().ToList();
                if (targetInnerGroupShapes.Count != groupShape.InnerGroupShapes.Count)
                {
                    Logger.Info($"targetInnerGroupShapes.Count ({targetInnerGroupShapes.Count}) != groupShape.InnerGroupShapes.Count ({groupShape.InnerGroupShapes.Count})");
                }

                var len = Math.Min(targetInnerGroupShapes.Count, groupShape.InnerGroupShapes.Count);
                for (var i = 0; i < len; i++)
                {
                    var targetGroup = targetInnerGroupShapes[i];
                    var sourceGroup = groupShape.InnerGroupShapes[i];
                    // A nested group goes through the same three passes, so depth is handled by
                    // recursion.
                    ReplaceText(targetGroup, sourceGroup);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error with inner group shapes.");
            }
        }
        
        /// <summary>
        /// Writes the text into the first run and blanks every later run, so the paragraph keeps
        /// the first run's formatting and shows only the new text. Example: runs "Hel" and "lo"
        /// with text "Hi" become "Hi" and an empty run.
        /// </summary>
        private static void ReplaceParagraphText(A.Paragraph para, string text)
        {
            var first = true;
            foreach (var run in para.Elements<A.Run>())
            {
                if (first)
                {
                    // A run without a Text child would throw here; the callers' try blocks catch
                    // and log it.
                    run.Text.Text = text;
                    first = false;
                }
                else
                {
                    run.Text.Text = "";
                }
            }
            // first still being true means the paragraph had no runs; a new unformatted run is
            // then added, but an empty text adds nothing.
            if (first && !string.IsNullOrEmpty(text))
            {
                var newRun = new A.Run(new A.Text { Text = text });
                // The new run goes before the end-paragraph run properties because that element
                // must remain the paragraph's last child.
                var endProperties = para.GetFirstChild<A.EndParagraphRunProperties>();
                if (endProperties != null)
                {
                    para.InsertBefore(newRun, endProperties);
                }
                else
                {
                    para.Append(newRun);
                }
            }
        }

        /// <summary>
        /// Collapses the note into one paragraph in the first body shape and deletes all other body
        /// shapes. EditNote calls it only with a non-empty array, since First would throw on an
        /// empty one.
        /// </summary>
        private static void RewriteNote(Shape[] noteBodyShapes, string text)
        {
            var shape = noteBodyShapes.First();
            var shapesToRemove = noteBodyShapes.Skip(1);

            // A missing text body is created with the body properties and list style that must
            // precede its paragraphs.
            if (shape.TextBody == null)
            {
                Logger.Info("TextBody is null. Create.");
                shape.TextBody = new TextBody();
                shape.TextBody.Append(new A.BodyProperties());
                shape.TextBody.Append(new A.ListStyle());
            }

            // ToArray snapshots the paragraphs so removing them does not change the sequence being
            // iterated.
            var paragraphsToRemove = shape.TextBody.Elements<A.Paragraph>().ToArray();
            foreach (var paragraph in paragraphsToRemove)
            {
                paragraph.Remove();
            }

            var paragraphToAdd = CreateParagraph(text);
            shape.TextBody.Append(paragraphToAdd);

            foreach (var shapeToRemove in shapesToRemove)
            {
                shapeToRemove.Remove();
            }
        }

        /// <summary>
        /// Builds a notes body placeholder (type body, index 1) whose text body holds one paragraph
        /// with the given text. Its drawing id is fixed at 3, and its shape properties are empty,
        /// so position and size are left to the placeholder it refers to.
        /// </summary>
        private static Shape CreateNotebody(string text)
        {
            var shape = new Shape();

            var nonVisualShapeProperties = new NonVisualShapeProperties();
            var nonVisualDrawingProperties = new NonVisualDrawingProperties()
            {
                Id = new UInt32Value((uint)3L),
                Name = new StringValue("ノート プレースホルダー 2")
            };

            var nonVisualShapeDrawingProperties = new NonVisualShapeDrawingProperties();
            var shapeLocks = new A.ShapeLocks();
            // The NoGrouping lock keeps the placeholder from being grouped in the editor.
            shapeLocks.NoGrouping = new BooleanValue(true);

            nonVisualShapeDrawingProperties.Append(shapeLocks);

            var applicationNonVisualDrawingProperties = new ApplicationNonVisualDrawingProperties();
            var placeholderShape = new PlaceholderShape()
            {
                Type = PlaceholderValues.Body,
                Index = (UInt32Value)1U
            };
            applicationNonVisualDrawingProperties.Append(placeholderShape);

            nonVisualShapeProperties.Append(nonVisualDrawingProperties);
            nonVisualShapeProperties.Append(nonVisualShapeDrawingProperties);
            nonVisualShapeProperties.Append(applicationNonVisualDrawingProperties);

            var shapeProperties = new ShapeProperties();

            var textBody = new TextBody();
            var bodyProperties = new A.BodyProperties();
            var listStyle = new A.ListStyle();
            var paragraph = CreateParagraph(text);

            // Order matters: body properties, list style, then paragraphs, as the text body schema
            // requires.
            textBody.Append(bodyProperties);
            textBody.Append(listStyle);
            textBody.Append(paragraph);

            shape.Append(nonVisualShapeProperties);
            shape.Append(shapeProperties);
            shape.Append(textBody);

            return shape;
        }

        /// <summary>
        /// Enumerates the lazy CreateParagraphChildren sequence and appends each element to a new
        /// paragraph.
        /// </summary>
        private static A.Paragraph CreateParagraph(string text)
        {
            var paragraph = new A.Paragraph();
            foreach (var child in CreateParagraphChildren(text))
            {
                paragraph.Append(child);
            }
            return paragraph;
        }

        /// <summary>
        /// Yields the run carrying the text first and the end-paragraph run properties last, the
        /// order the paragraph schema needs. The run is tagged ja-JP with en-US as alternative
        /// language, while the paragraph end uses the reverse pair.
        /// </summary>
        private static IEnumerable<OpenXmlElement> CreateParagraphChildren(string text)
        {
            // Note Paragraft Children

            var run = new A.Run();
            var runProperties = new A.RunProperties()
            {
                Kumimoji = true,
                Language = "ja-JP",
                AlternativeLanguage = "en-US",
                Dirty = false
            };
            var drawingText = new A.Text { Text = text };

            run.Append(runProperties);
            run.Append(drawingText);

            yield return run;

            var endParagraphRunProperties = new A.EndParagraphRunProperties()
            {
                Kumimoji = true,
                Language = "en-US",
                AlternativeLanguage = "ja-JP",
                Dirty = false
            };

            yield return endParagraphRunProperties;
        }
        
        #endregion

        #region Audio
        /// <summary>
        /// Creates a media part with the given content type and extension and copies the stream
        /// into it; the caller keeps ownership of the stream.
        /// </summary>
        private static MediaDataPart EmbedMediaData(PresentationDocument pptx, string mime, string extension, Stream stream)
        {
            // 引数の音声データをpptxに埋め込む
            var mediaDataPart = pptx.CreateMediaDataPart(mime, extension);
            mediaDataPart.FeedData(stream);
            return mediaDataPart;
        }

        private static MediaDataPart EmbedPngData(PresentationDocument pptx, Stream png)
        {
            return EmbedMediaData(pptx, "image/png", ".png", png);
        }


        /// <summary>
        /// Set background music effect.
        /// </summary>
        /// <param name="presentationDocument"></param>
        /// <param name="slideId"></param>
        /// <param name="shapeId"></param>
        /// <param name="appVolume">0-100</param>
        public static void SetBgmEffect(this PresentationDocument presentationDocument, uint slideId, int shapeId, int appVolume)
        {
            var slidePart = presentationDocument.GetSlidePartById(slideId);

            // The picture is looked up by shape id. RewriteAudioEffect runs first and builds any
            // missing timing root, so AddBgmCommand and ResetAnimationId find a timing tree in
            // place.
            var picture = slidePart.GetPictureById(shapeId);
            RewriteAudioEffect(slidePart, picture, appVolume);
            AddBgmCommand(slidePart, picture, appVolume);
            ResetAnimationId(slidePart);
        }

        /// <summary>
        /// Embed background music.
        /// </summary>
        /// <param name="presentationDocument"></param>
        /// <param name="file"></param>
        /// <param name="appVolume">0-100</param>
        public static void EmbedBgm(this PresentationDocument presentationDocument, uint slideId, string file, int appVolume)
        {
            // Reads the audio file into a new media part, then links that same part to the slide
            // twice, as an audio reference and as a media reference; both relationship ids are
            // written into the picture below.
            var mediaDataPart = EmbedBgmMedia(presentationDocument, file);

            var slidePart = presentationDocument.GetSlidePartById(slideId);
            var audioRelationship = slidePart.AddAudioReferenceRelationship(mediaDataPart);
            var mediaRelationship = slidePart.AddMediaReferenceRelationship(mediaDataPart);

            var picture = AddBgmAudioShape(slidePart, audioRelationship, mediaRelationship);
            // Unlike SetBgmEffect, this adds no play command to the main sequence; only the audio
            // timing node is appended.
            AddBgmAudioEffect(slidePart, picture, appVolume);
            ResetAnimationId(slidePart);
        }
        
        /// <summary>
        /// Content type and extension come from the file name; the file stream is disposed once its
        /// bytes are fed into the part.
        /// </summary>
        private static MediaDataPart EmbedBgmMedia(PresentationDocument presentationDocument, string file)
        {
            var (mime, extension) = GetBgmMediaPartInfo(file);
            var mediaDataPart = presentationDocument.CreateMediaDataPart(mime, extension);
            using (var stream = File.OpenRead(file))
            {
                mediaDataPart.FeedData(stream);
            }

            return mediaDataPart;
        }

        /// <summary>
        /// Maps known audio extensions case-insensitively, e.g. "Theme.MP3" gives ("audio/mpeg",
        /// "mp3"); any other extension falls through to "audio/" plus the extension without its
        /// dot, e.g. ".flac" gives ("audio/flac", "flac").
        /// </summary>
        private static (string mime, string extension) GetBgmMediaPartInfo(string bgmFile)
        {
            var extension = Path.GetExtension(bgmFile);
            if (extension.EndsWith(".wav", StringComparison.InvariantCultureIgnoreCase))
            {
                return ("audio/wav", "wav");
            }
            if (extension.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase))
            {
                return ("audio/mpeg", "mp3");
            }
            if (extension.EndsWith(".wma", StringComparison.InvariantCultureIgnoreCase))
            {
                return ("audio/x-ms-wma", "wma");
            }
            if (extension.EndsWith(".aac", StringComparison.InvariantCultureIgnoreCase))
            {
                return ("audio/aac", "aac");
            }
            if (extension.EndsWith(".ogg", StringComparison.InvariantCultureIgnoreCase))
            {
                return ("audio/ogg", "ogg");
            }
            // Others.
            var ext = extension.TrimStart('.');
            return ("audio/" + ext, ext);
        }

        private static string GetMediaRelationshipId(SlidePart slidePart)
        {
            var relationshipIds = slidePart.DataPartReferenceRelationships.Select(x => x.Id).ToArray();
            foreach (var i in Enumerable.Range(1, int.MaxValue))
            {
                var id = $"rId{i}";
                if (!relationshipIds.Contains(id))
                {
                    return id;
                }
            }
            throw new ApplicationException();
        }

        

        /// <summary>
        /// Appends the picture as the last child of the slide's shape tree, using an id that is
        /// free across the whole tree.
        /// </summary>
        private static Picture AddBgmAudioShape(SlidePart slidePart, AudioReferenceRelationship audioReferenceRelationship, MediaReferenceRelationship mediaReferenceRelationship)
        {
            var picture = CreateBgmPicture(GetBgmShapeId(slidePart.Slide.CommonSlideData.ShapeTree), audioReferenceRelationship.Id, mediaReferenceRelationship.Id);
            slidePart.Slide.CommonSlideData.ShapeTree.AppendChild(picture);
            return picture;
        }
        /// <summary>
        /// Returns the smallest positive id not used by any drawing properties in the tree,
        /// including shapes nested in groups: with ids 1, 2 and 4 present it returns 3.
        /// </summary>
        private static UInt32 GetBgmShapeId(ShapeTree shapeTree)
        {
            var existIds = shapeTree.Descendants<NonVisualDrawingProperties>()
                .Select(x => x.Id.Value)
                .ToHashSet();

            foreach (var i in Enumerable.Range(1, int.MaxValue))
            {
                if (!existIds.Contains((UInt32)i))
                {
                    return (UInt32)i;
                }
            }

            throw new ApplicationException();
        }

        private static Picture CreateBgmPicture(uint id, string audioRelId, string mediaRelId)
        {
            var mediaExtension = new P14.Media() { Embed = mediaRelId };
            // The p14 prefix is declared on the extension element so it serializes with that
            // namespace.
            mediaExtension.AddNamespaceDeclaration("p14", "http://schemas.microsoft.com/office/powerpoint/2010/main");

            var picture = new Picture()
            {
                NonVisualPictureProperties = new NonVisualPictureProperties
                {
                    NonVisualDrawingProperties = new NonVisualDrawingProperties()
                    {
                        Id = id,
                        Name = "bgm",
                        HyperlinkOnClick = new A.HyperlinkOnClick
                            {Id = "", Action = "ppaction://media"}
                    },

                    NonVisualPictureDrawingProperties = new NonVisualPictureDrawingProperties()
                    {
                        PictureLocks = new A.PictureLocks() {NoChangeAspect = true}
                    },

                    ApplicationNonVisualDrawingProperties = new ApplicationNonVisualDrawingProperties(
                        new A.AudioFromFile() {Link = audioRelId},
                        new ApplicationNonVisualDrawingPropertiesExtensionList(
                            new ApplicationNonVisualDrawingPropertiesExtension
                                (
                                    mediaExtension)
                            {
                                Uri = "{DAA4B4D4-6D71-4841-9C94-3DE7FCFB9230}"
                            }))
                },

                BlipFill = new BlipFill()
                {
                    Blip = new A.Blip()
                    {
                        Embed = "dummy"
                    }
                },

                ShapeProperties = new ShapeProperties()
                {
                    Transform2D = new A.Transform2D()
                    {
                        Offset = new A.Offset()
                        {
                            X = -3600000,
                            Y = -3600000
                        },
                        Extents = new A.Extents()
                        {
                            Cx = 0,
                            Cy = 0
                        }
                    }
                }
            };

            return picture;
        }


        /// <summary>
        /// Appends a new audio timing node for the picture at the end of the root child list.
        /// Volume scales the 0-100 value by 1000, so 80 becomes 80000; the node id stays 0 until
        /// ResetAnimationId renumbers.
        /// </summary>
        private static Audio AddBgmAudioEffect(SlidePart slidePart, Picture picture, int appVolume)
        {
            var timingShapeList = GetOrCreateRootChildTimeNodeList(slidePart);
            var volume = appVolume * 1000;
            var audio = CreateAudioEffect(0, picture, volume);
            timingShapeList.AppendChild(audio);

            return audio;
        }

        /// <summary>
        /// Walks timing, time node list, root parallel node, its common time node and child list,
        /// creating only the missing levels, and returns the child list where audio and sequence
        /// nodes are attached. A created root time node gets id 1, indefinite duration,
        /// never-restart and the timing-root node type; an existing chain is reused unchanged.
        /// </summary>
        private static ChildTimeNodeList GetOrCreateRootChildTimeNodeList(SlidePart slidePart)
        {
            var slide = slidePart.Slide;
            if (slide.Timing == null)
            {
                slide.Timing = new Timing();
            }
            if (slide.Timing.TimeNodeList == null)
            {
                slide.Timing.TimeNodeList = new TimeNodeList();
            }
            var timeNodeList = slide.Timing.TimeNodeList;
            if (timeNodeList.ParallelTimeNode == null)
            {
                timeNodeList.ParallelTimeNode = new ParallelTimeNode();
            }
            if (timeNodeList.ParallelTimeNode.CommonTimeNode == null)
            {
                timeNodeList.ParallelTimeNode.CommonTimeNode = new CommonTimeNode()
                {
                    Id = 1,
                    Duration = "indefinite",
                    Restart = TimeNodeRestartValues.Never,
                    NodeType = TimeNodeValues.TmingRoot,
                };
            }
            if (timeNodeList.ParallelTimeNode.CommonTimeNode.ChildTimeNodeList == null)
            {
                timeNodeList.ParallelTimeNode.CommonTimeNode.ChildTimeNodeList = new ChildTimeNodeList();
            }
            return timeNodeList.ParallelTimeNode.CommonTimeNode.ChildTimeNodeList;
        }

        // appVolume : 0-100
        private static Audio RewriteAudioEffect(SlidePart slidePart, Picture picture, int appVolume)
        {
            // UI 0-100 to XML 0-100000
            var target = GetOrCreateRootChildTimeNodeList(slidePart)
                .Elements<Audio>().FirstOrDefault(x => 
                    x.CommonMediaNode.TargetElement.ShapeTarget.ShapeId.Value.Equals(picture.NonVisualPictureProperties.NonVisualDrawingProperties.Id.ToString()));
            // The match compares the audio node's target shape id with the picture's drawing id as
            // text. With no match a fresh node is appended; otherwise the existing node is updated
            // in place with the same volume scaling, 999 slide count, hidden-when-stopped and
            // indefinite repeat that CreateAudioEffect sets.
            if (target == null)
            {
                return AddBgmAudioEffect(slidePart, picture, appVolume);
            }

            var volume = appVolume * 1000;
            target.CommonMediaNode.Volume = volume;
            target.CommonMediaNode.SlideCount = 999;
            target.CommonMediaNode.ShowWhenStopped = false;
            target.CommonMediaNode.CommonTimeNode.RepeatCount = "indefinite";
            return target;
        }

        /// <summary>
        /// Ensures a main sequence exists and prepends to it three nested parallel nodes ending in
        /// a playFrom(0.0) command aimed at the picture. It adds nothing when the sequence already
        /// holds such a command for that shape id, so repeated calls do not stack play steps.
        /// </summary>
        private static void AddBgmCommand(SlidePart slidePart, Picture picture, int appVolume)
        {
            // Descendants
            //    Slide
            //        Timing
            //            TimeNodeList
            //                ParallelTimeNode
            //                    CommonTimeNode
            //                        ChildTimeNodeList
            //                            SequenceTimeNode (NodeType : MainSequence)
            //                                ParallelTimeNode
            //                                    CommonTimeNode
            //                                        ChildTimeNodeList
            //                                            ParallelTimeNode
            //                                            CommonTimeNode
            //                                                ChildTimeNodeList
            //                                                    ParallelTimeNode
            //                                                    CommonTimeNode
            //                                                        ChildTimeNodeList

            var rootChildTimeNodeList = GetOrCreateRootChildTimeNodeList(slidePart);

            // The main sequence is identified by its node type; a missing one is prepended so it
            // precedes the audio nodes in the root list, and its id 2 is replaced by
            // ResetAnimationId.
            var mainSequence = rootChildTimeNodeList
                .Elements<SequenceTimeNode>().FirstOrDefault(x => (TimeNodeValues) x.CommonTimeNode.NodeType == TimeNodeValues.MainSequence);
            if (mainSequence == null)
            {
                rootChildTimeNodeList.PrependChild(
                    new SequenceTimeNode()
                    {
                        Concurrent = BooleanValue.FromBoolean(true),
                        NextAction = NextActionValues.Seek,
                        CommonTimeNode = new CommonTimeNode()
                        {
                            Id = 2,
                            Duration = "indefinite",
                            NodeType = TimeNodeValues.MainSequence,
                            ChildTimeNodeList = new ChildTimeNodeList()
                        }
                    });
            }
            
            // Queried again after the possible insert, so First always finds a sequence here.
            var sequenceTimeNode = rootChildTimeNodeList
                .Elements<SequenceTimeNode>().First(x => (TimeNodeValues) x.CommonTimeNode.NodeType == TimeNodeValues.MainSequence);

            // The outer node starts on an indefinite delay like the audio node; the two inner
            // levels start at delay 0, and the innermost is a media-call preset that runs with the
            // previous effect.
            var parallelTimeNode = new ParallelTimeNode()
            {
                CommonTimeNode = new CommonTimeNode()
                {
                    Id = 0,
                    Fill = TimeNodeFillValues.Hold,
                    StartConditionList = new StartConditionList(
                        new Condition()
                        {
                            Delay = "indefinite"
                        }
                    ),
                    ChildTimeNodeList = new ChildTimeNodeList()
                }
            };
            
            var innerParallelTimeNode = new ParallelTimeNode()
            {
                CommonTimeNode = new CommonTimeNode()
                {
                    Id = 0,
                    Fill = TimeNodeFillValues.Hold,
                    StartConditionList = new StartConditionList(
                        new Condition()
                        {
                            Delay = "0"
                        }
                    ),
                    ChildTimeNodeList = new ChildTimeNodeList()
                }
            };

            var innerInnerParallelTimeNode = new ParallelTimeNode()
            {
                CommonTimeNode = new CommonTimeNode()
                {
                    Id = 0,
                    PresetId = 1,
                    PresetClass = TimeNodePresetClassValues.MediaCall,
                    PresetSubtype = 0,
                    Fill = TimeNodeFillValues.Hold,
                    NodeType = TimeNodeValues.WithEffect,
                    StartConditionList = new StartConditionList(
                        new Condition()
                        {
                            Delay = "0"
                        }
                    ),
                    ChildTimeNodeList = new ChildTimeNodeList()
                }
            };

            var command = new Command()
            {
                Type = CommandValues.Call,
                CommandName = "playFrom(0.0)",
                CommonBehavior = new CommonBehavior()
                {
                    CommonTimeNode = new CommonTimeNode()
                    {
                        Id = 0,
                        Duration = "1",
                        Fill = TimeNodeFillValues.Hold
                    },
                    TargetElement = new TargetElement()
                    {
                        ShapeTarget = new ShapeTarget()
                        {
                            ShapeId = picture.NonVisualPictureProperties.NonVisualDrawingProperties.Id.ToString()
                        }
                    }
                }
            };

            var targetShapeId = picture.NonVisualPictureProperties.NonVisualDrawingProperties.Id.ToString();
            // The nodes above are built before this duplicate check and are simply discarded when
            // it matches.
            if (sequenceTimeNode.Descendants<Command>().Any(x =>
                    x.CommandName?.Value == "playFrom(0.0)" &&
                    x.CommonBehavior?.TargetElement?.ShapeTarget?.ShapeId?.Value == targetShapeId))
            {
                return;
            }

            // Prepending puts this play step first in the main sequence, ahead of any existing
            // animations.
            sequenceTimeNode.CommonTimeNode.ChildTimeNodeList.PrependChild(parallelTimeNode);
            parallelTimeNode.CommonTimeNode.ChildTimeNodeList.AppendChild(innerParallelTimeNode);
            innerParallelTimeNode.CommonTimeNode.ChildTimeNodeList.AppendChild(innerInnerParallelTimeNode);
            innerInnerParallelTimeNode.CommonTimeNode.ChildTimeNodeList.AppendChild(command);
        }

        /// <summary>
        /// Builds the audio timing node: volume in 0-100000 units, playback spanning up to 999
        /// slides, hidden when stopped, repeating indefinitely, starting on an indefinite delay and
        /// ending on a media bookmark event that targets the slide.
        /// </summary>
        private static Audio CreateAudioEffect(uint id, Picture picture, int volume)
        {
            // https://msdn.microsoft.com/en-us/library/office/ff535628(v=office.13).aspx
            return new Audio
            {
                CommonMediaNode = new CommonMediaNode
                {
                    Volume = volume,
                    SlideCount = 999,
                    ShowWhenStopped = false,
                    CommonTimeNode = new CommonTimeNode
                    {
                        Id = id,
                        RepeatCount = "indefinite",
                        Fill = TimeNodeFillValues.Hold,
                        Display = false,
                        StartConditionList = new StartConditionList(
                            new Condition
                            {
                                //INDEF : ユーザーが再生ボタンを押す. 0 : 自動
                                Delay = "indefinite"
                            }
                        ),
                        EndConditionList = new EndConditionList(
                            new Condition
                            {
                                Event = TriggerEventValues.OnMediaBookmark,
                                Delay = "0",
                                TargetElement = new TargetElement()
                                {
                                    SlideTarget = new SlideTarget()
                                }
                            }
                        )
                    },
                    TargetElement = new TargetElement
                    {
                        ShapeTarget = new ShapeTarget
                        {
                            ShapeId = picture.NonVisualPictureProperties.NonVisualDrawingProperties.Id.ToString()
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Renumbers every common time node under the slide timing from 1 in document order,
        /// replacing the 0 and fixed ids set above. After SetBgmEffect on a slide with no prior
        /// animations: root 1, main sequence 2, the three command levels 3 to 5, the command's
        /// behaviour node 6, the audio node 7. Requires slide.Timing to exist; both audio entry
        /// points create it before calling.
        /// </summary>
        public static void ResetAnimationId(SlidePart slidePart)
        {
            uint id = 1;
            var animations = slidePart.Slide.Timing.Descendants<CommonTimeNode>();
            foreach (var animation in animations)
            {
                animation.Id = id;
                id++;
            }
        }
        #endregion
    }
}
