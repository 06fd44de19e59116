/*
 * Stand-in file access for the PowerPoint stand-in: reads a .pptx with DocumentFormat.OpenXml into
 * the in-memory objects (slide ids and order, hidden slides, shapes with their text and position,
 * media shapes, the animation sequences of the slide timing) and writes the document back: the
 * file as read (notes and all) with the slide order, added slides, hidden slides, and the text
 * boxes and sounds added (sounds embedded); .ppsx when asked. Effects, bookmarks and text
 * formatting added in memory are not written into the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Microsoft.Office.Core;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Microsoft.Office.Interop.PowerPoint
{
    static class PackageIO
    {
        const float EmuPerPoint = 12700f;

        public static void Load(PresentationImpl p)
        {
            p.Package = File.ReadAllBytes(p.FullName);
            using (var stream = new MemoryStream(p.Package, false))
            using (var doc = PresentationDocument.Open(stream, false))
            {
                var pres = doc.PresentationPart;
                var size = pres.Presentation.SlideSize;
                p.PageSetup = size == null ? new PageSetupImpl() : new PageSetupImpl { SlideWidth = size.Cx / EmuPerPoint, SlideHeight = size.Cy / EmuPerPoint };
                foreach (var id in pres.Presentation.SlideIdList?.Elements<SlideId>() ?? Enumerable.Empty<SlideId>())
                {
                    var part = (SlidePart)pres.GetPartById(id.RelationshipId);
                    var slide = new SlideImpl(p, (int)id.Id.Value) { PartUri = part.Uri.ToString() };
                    slide.SlideShowTransition.Hidden = part.Slide.Show?.Value == false ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    ReadShapes(part, slide.ShapeList);
                    ReadTiming(part, slide);
                    p.SlideList.List.Add(slide);
                }
            }
        }

        static string ParagraphsText(OpenXmlElement body)
        {
            return body == null ? "" : string.Join("\r", body.Elements<A.Paragraph>().Select(x => string.Concat(x.Descendants<A.Text>().Select(t => t.Text))));
        }

        static void ReadShapes(SlidePart part, ShapesImpl shapes)
        {
            foreach (var element in part.Slide.CommonSlideData?.ShapeTree?.Elements() ?? Enumerable.Empty<OpenXmlElement>())
            {
                var nv = element.Descendants<NonVisualDrawingProperties>().FirstOrDefault();
                var xfrm = element.Descendants<A.Transform2D>().FirstOrDefault();
                if (nv == null || element is GroupShapeProperties || element is NonVisualGroupShapeProperties) continue;

                var app = element.Descendants<ApplicationNonVisualDrawingProperties>().FirstOrDefault();
                var audio = app?.GetFirstChild<A.AudioFromFile>() != null;
                var video = app?.GetFirstChild<A.VideoFromFile>() != null;
                MsoShapeType type;
                // A group shape comes out as one msoAutoShape with the group's name, and its
                // members are not listed. Every graphic frame counts as a table. PowerPoint
                // reports msoGroup for groups, and msoChart, msoSmartArt and so on for graphic
                // frames that are not tables.
                if (audio || video) type = MsoShapeType.msoMedia;
                else if (element is Picture) type = MsoShapeType.msoPicture;
                else if (app?.PlaceholderShape != null) type = MsoShapeType.msoPlaceholder;
                else if (element is P.Shape sp && sp.NonVisualShapeProperties?.NonVisualShapeDrawingProperties?.TextBox?.Value == true) type = MsoShapeType.msoTextBox;
                else if (element is GraphicFrame) type = MsoShapeType.msoTable;
                else type = MsoShapeType.msoAutoShape;

                var shape = new ShapeImpl((int)nv.Id.Value, nv.Name?.Value ?? "", type,
                    (xfrm?.Offset?.X ?? 0) / EmuPerPoint, (xfrm?.Offset?.Y ?? 0) / EmuPerPoint,
                    (xfrm?.Extents?.Cx ?? 0) / EmuPerPoint, (xfrm?.Extents?.Cy ?? 0) / EmuPerPoint)
                {
                    Title = nv.Title?.Value ?? "",
                    Text = ParagraphsText((element as P.Shape)?.TextBody),
                    MediaType = audio ? PpMediaType.ppMediaTypeSound : video ? PpMediaType.ppMediaTypeMovie : PpMediaType.ppMediaTypeMixed,
                };
                shapes.List.Add(shape);
                shape.ZOrderPosition = shapes.List.Count;
            }
        }

        static void ReadTiming(SlidePart part, SlideImpl slide)
        {
            var nodes = part.Slide.Timing?.Descendants<CommonTimeNode>().ToList() ?? new List<CommonTimeNode>();
            foreach (var seq in nodes.Where(x => x.NodeType?.Value == TimeNodeValues.MainSequence || x.NodeType?.Value == TimeNodeValues.InteractiveSequence))
            {
                var sequence = seq.NodeType.Value == TimeNodeValues.MainSequence
                    ? (SequenceImpl)slide.TimeLine.MainSequence
                    : (SequenceImpl)slide.TimeLine.InteractiveSequences.Add();
                foreach (var node in seq.Descendants<CommonTimeNode>().Where(x => x.PresetClass != null))
                {
                    var target = node.Descendants<ShapeTarget>().FirstOrDefault()?.ShapeId?.Value;
                    var shape = slide.ShapeList.List.FirstOrDefault(x => x.Id.ToString() == target);
                    var kind = node.NodeType?.Value;
                    var trigger = kind == TimeNodeValues.WithEffect ? MsoAnimTriggerType.msoAnimTriggerWithPrevious
                        : kind == TimeNodeValues.AfterEffect ? MsoAnimTriggerType.msoAnimTriggerAfterPrevious
                        : seq.NodeType.Value == TimeNodeValues.InteractiveSequence ? MsoAnimTriggerType.msoAnimTriggerOnShapeClick
                        : MsoAnimTriggerType.msoAnimTriggerOnPageClick;
                    var media = node.PresetClass.Value == TimeNodePresetClassValues.MediaCall;
                    // Every effect except media play is read as msoAnimEffectCustom. PowerPoint
                    // reports the preset effect the file names.
                    var effect = sequence.Insert(new EffectImpl(sequence, shape, media ? MsoAnimEffect.msoAnimEffectMediaPlay : MsoAnimEffect.msoAnimEffectCustom, trigger, null), -1);
                    effect.Exit = node.PresetClass.Value == TimeNodePresetClassValues.Exit ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    var duration = node.Descendants<CommonTimeNode>().Select(x => x.Duration?.Value).FirstOrDefault(x => int.TryParse(x, out _));
                    if (duration != null) effect.Duration = int.Parse(duration) / 1000f;
                }
            }
        }

        public static void Save(PresentationImpl p, string fileName, bool show)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(p.Package, 0, p.Package.Length);
                using (var doc = PresentationDocument.Open(stream, true))
                {
                    var pres = doc.PresentationPart;
                    var ids = new List<SlideId>();
                    var oldIds = pres.Presentation.SlideIdList?.Elements<SlideId>().ToList() ?? new List<SlideId>();
                    foreach (var slide in p.SlideList.List)
                    {
                        var part = pres.SlideParts.FirstOrDefault(x => x.Uri.ToString() == slide.PartUri) ?? NewSlide(pres);
                        slide.PartUri = part.Uri.ToString();
                        // Only shapes added since the last save are written. Text set on shapes
                        // loaded from the file is not saved, whereas PowerPoint saves it.
                        foreach (var shape in slide.ShapeList.List.Where(x => x.Added))
                        {
                            part.Slide.CommonSlideData.ShapeTree.Append(WriteShape(doc, part, shape));
                        }
                        part.Slide.Show = slide.SlideShowTransition.Hidden == MsoTriState.msoTrue ? false : null;
                        var id = oldIds.FirstOrDefault(x => x.Id.Value == (uint)slide.SlideID);
                        ids.Add(new SlideId { Id = (uint)slide.SlideID, RelationshipId = id?.RelationshipId?.Value ?? pres.GetIdOfPart(part) });
                    }
                    pres.Presentation.SlideIdList = new SlideIdList(ids);
                    pres.Presentation.Save();
                    if (show)
                    {
                        doc.ChangeDocumentType(PresentationDocumentType.Slideshow);
                    }
                }
                File.WriteAllBytes(fileName, stream.ToArray());
            }
        }

        static SlidePart NewSlide(PresentationPart pres)
        {
            var part = pres.AddNewPart<SlidePart>();
            part.Slide = new P.Slide(
                new CommonSlideData(new ShapeTree(
                    new NonVisualGroupShapeProperties(new NonVisualDrawingProperties { Id = 1U, Name = "" }, new NonVisualGroupShapeDrawingProperties(), new ApplicationNonVisualDrawingProperties()),
                    new GroupShapeProperties())),
                new ColorMapOverride(new A.MasterColorMapping()));
            // The first layout of the first master is always linked, whatever layout AddSlide was
            // given. PowerPoint uses the layout passed to AddSlide.
            var layout = pres.SlideMasterParts.FirstOrDefault()?.SlideLayoutParts.FirstOrDefault();
            if (layout != null) part.AddPart(layout);
            return part;
        }

        static Int64Value Emu(float points) => (long)(points * EmuPerPoint);

        static OpenXmlElement WriteShape(PresentationDocument doc, SlidePart part, ShapeImpl shape)
        {
            var nv = new NonVisualDrawingProperties { Id = (uint)shape.Id, Name = shape.Name };
            var properties = new P.ShapeProperties(new A.Transform2D(
                new A.Offset { X = Emu(shape.Left), Y = Emu(shape.Top) }, new A.Extents { Cx = Emu(shape.Width), Cy = Emu(shape.Height) }));
            if (shape.Type != MsoShapeType.msoMedia)
            {
                return new P.Shape(
                    new P.NonVisualShapeProperties(nv, new P.NonVisualShapeDrawingProperties { TextBox = true }, new ApplicationNonVisualDrawingProperties()),
                    properties,
                    new P.TextBody(new A.BodyProperties(), new A.ListStyle(), new A.Paragraph(new A.Run(new A.Text(shape.Text)))));
            }

            var extension = Path.GetExtension(shape.MediaFile).ToLowerInvariant();
            var media = doc.CreateMediaDataPart(extension == ".mp3" ? "audio/mpeg" : extension == ".wav" ? "audio/wav" : "application/octet-stream", extension);
            using (var file = File.OpenRead(shape.MediaFile))
            {
                media.FeedData(file);
            }
            var link = shape.MediaType == PpMediaType.ppMediaTypeSound
                ? part.AddAudioReferenceRelationship(media).Id
                : part.AddVideoReferenceRelationship(media).Id;
            part.AddMediaReferenceRelationship(media);
            OpenXmlElement mediaFile = shape.MediaType == PpMediaType.ppMediaTypeSound ? new A.AudioFromFile { Link = link } : new A.VideoFromFile { Link = link };
            return new Picture(
                new NonVisualPictureProperties(nv, new NonVisualPictureDrawingProperties(), new ApplicationNonVisualDrawingProperties(mediaFile)),
                new BlipFill(new A.Stretch(new A.FillRectangle())),
                properties);
        }
    }
}
