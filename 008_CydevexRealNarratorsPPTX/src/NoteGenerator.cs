/*
 * Builds a fresh PresentationML notes slide in memory for one slide, with a slide-image
 * placeholder, an empty notes body and a slide-number field. GenerateNotesSlide is the only public
 * entry point; it calls the private Create helpers in a fixed order, appends their results to a
 * shape tree, and wraps that tree with an extension list and a color map override. The helpers
 * share no state, and each call returns new element objects. The caller gets an unattached
 * NotesSlide element, which it must store in a notes slide part itself.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2010.PowerPoint;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Linq;
using ShapeTree = DocumentFormat.OpenXml.Presentation.ShapeTree;
using NonVisualGroupShapeProperties = DocumentFormat.OpenXml.Presentation.NonVisualGroupShapeProperties;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualDrawingProperties;
using NonVisualGroupShapeDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualGroupShapeDrawingProperties;
using ApplicationNonVisualDrawingProperties = DocumentFormat.OpenXml.Presentation.ApplicationNonVisualDrawingProperties;
using GroupShapeProperties = DocumentFormat.OpenXml.Presentation.GroupShapeProperties;
using Shape = DocumentFormat.OpenXml.Presentation.Shape;
using NonVisualShapeProperties = DocumentFormat.OpenXml.Presentation.NonVisualShapeProperties;
using NonVisualShapeDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualShapeDrawingProperties;
using CreationId = DocumentFormat.OpenXml.Office2010.PowerPoint.CreationId;
using MasterColorMapping = DocumentFormat.OpenXml.Drawing.MasterColorMapping;
using TransformGroup = DocumentFormat.OpenXml.Drawing.TransformGroup;
using Offset = DocumentFormat.OpenXml.Drawing.Offset;
using Extents = DocumentFormat.OpenXml.Drawing.Extents;
using ChildOffset = DocumentFormat.OpenXml.Drawing.ChildOffset;
using ChildExtents = DocumentFormat.OpenXml.Drawing.ChildExtents;
using ShapeLocks = DocumentFormat.OpenXml.Drawing.ShapeLocks;
using PlaceholderShape = DocumentFormat.OpenXml.Presentation.PlaceholderShape;

namespace Cydevex.RealNarrators.PPTX
{
    /// <summary>
    /// Stateless helper; every method builds new OpenXML elements and keeps nothing between calls,
    /// so repeated calls never share elements.
    /// </summary>
    static class NoteGenerator
    {
        /// <summary>
        /// slideNum becomes only the cached text of the slide-number field; it is not parsed, so
        /// any string, including an empty one, is written as given.
        /// </summary>
        public static NotesSlide GenerateNotesSlide(string slideNum)
        {
            var notesSlide = new NotesSlide();
            // Declaring the DrawingML, relationships and PresentationML prefixes on the root lets
            // serialized children use these short prefixes instead of repeating namespace
            // declarations.
            notesSlide.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            notesSlide.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            notesSlide.AddNamespaceDeclaration("p", "http://schemas.openxmlformats.org/presentationml/2006/main");


            var csd = new DocumentFormat.OpenXml.Presentation.CommonSlideData();

            var shapetree = new ShapeTree();

            // Each helper returns a new subtree; the shape ids inside them (group 1, shapes 2, 3
            // and 4) must stay unique within this tree.
            var non_visual_group_sp_pr1 = CreateNonVsualGroupShapeProperty();
            var group_sp_pr = CreateGroupeShapeProperty();
            var sp1 = CreateShape1();
            var sp2 = CreateShape2();
            var sp3 = CreateShape3(slideNum);

            // The schema requires the group's non-visual properties, then its group properties,
            // then the shapes; appending out of order gives XML that does not validate.
            shapetree.Append(non_visual_group_sp_pr1);
            shapetree.Append(group_sp_pr);
            shapetree.Append(sp1);
            shapetree.Append(sp2);
            shapetree.Append(sp3);

            // The extension URI is a fixed identifier written as given, and the extension holds
            // only the p14 creation id.
            var csdel = new DocumentFormat.OpenXml.Presentation.CommonSlideDataExtensionList();
            var csde = new DocumentFormat.OpenXml.Presentation.CommonSlideDataExtension() { Uri = "{BB962C8B-B14F-4D97-AF65-F5344CB8AC3E}" };
            // A new random creation id is drawn on each call, so two generated notes slides almost
            // never share one.
            var cid = new CreationId() { Val = GetUInt32Value() };
            cid.AddNamespaceDeclaration("p14", "http://schemas.microsoft.com/office/powerpoint/2010/main");
            csde.Append(cid);
            csdel.Append(csde);

            csd.Append(shapetree);
            csd.Append(csdel);

            // An empty MasterColorMapping inside the override makes the notes slide use the
            // master's color mapping unchanged.
            var cmo = new DocumentFormat.OpenXml.Presentation.ColorMapOverride();
            var mcm = new MasterColorMapping(); 
            cmo.Append(mcm);

            // The common slide data must come before the color map override in the notes slide
            // element.
            notesSlide.Append(csd);
            notesSlide.Append(cmo);

            return notesSlide;
        }

        /// <summary>
        /// The root group of the shape tree takes id 1 and an empty name; shapes must not reuse id
        /// 1.
        /// </summary>
        static NonVisualGroupShapeProperties CreateNonVsualGroupShapeProperty()
        {
            var non_visual_group_sp_pr1 = new NonVisualGroupShapeProperties();
            var ndp3 = new NonVisualDrawingProperties() { Id = (UInt32Value)1U, Name = "" };
            var nvdp3 = new NonVisualGroupShapeDrawingProperties();
            var anvdrp1 = new ApplicationNonVisualDrawingProperties();
            non_visual_group_sp_pr1.Append(ndp3);
            non_visual_group_sp_pr1.Append(nvdp3);
            non_visual_group_sp_pr1.Append(anvdrp1);

            return non_visual_group_sp_pr1;
        }

        /// <summary>
        /// All offsets and extents are zero, so the group applies no shift or scaling to its child
        /// shapes.
        /// </summary>
        static GroupShapeProperties CreateGroupeShapeProperty()
        {
            var group_sp_pr = new GroupShapeProperties();
            var tg1 = new TransformGroup();
            var off1 = new Offset() { X = 0L, Y = 0L };
            var ext1 = new Extents() { Cx = 0L, Cy = 0L };
            var choff1 = new ChildOffset() { X = 0L, Y = 0L };
            var chext1 = new ChildExtents() { Cx = 0L, Cy = 0L };

            tg1.Append(off1);
            tg1.Append(ext1);
            tg1.Append(choff1);
            tg1.Append(chext1);
            group_sp_pr.Append(tg1);

            return group_sp_pr;
        }

        /// <summary>
        /// Slide thumbnail shape; it has empty ShapeProperties and no transform, so its position
        /// comes from the matching notes master placeholder.
        /// </summary>
        static Shape CreateShape1()
        {
            var sp1 = new DocumentFormat.OpenXml.Presentation.Shape();
            var nvsp3 = new NonVisualShapeProperties();
            var cnvpr5 = new NonVisualDrawingProperties() { Id = (UInt32Value)2U, Name = "スライド イメージ プレースホルダー 1" };
            var cnvspr2 = new NonVisualShapeDrawingProperties();
            // These locks stop grouping, rotating and changing the aspect ratio of the slide image
            // in the editor.
            var spl1 = new ShapeLocks() { NoGrouping = true, NoRotation = true, NoChangeAspect = true };

            cnvspr2.Append(spl1);
            var nvpr6 = new ApplicationNonVisualDrawingProperties();
            // A SlideImage placeholder with no index matches the notes master's slide image
            // placeholder by type alone.
            var pl1 = new PlaceholderShape() { Type = new EnumValue<PlaceholderValues>(PlaceholderValues.SlideImage) };

            nvpr6.Append(pl1);
            nvsp3.Append(cnvpr5);
            nvsp3.Append(cnvspr2);
            nvsp3.Append(nvpr6);
            var spp4 = new DocumentFormat.OpenXml.Presentation.ShapeProperties();

            sp1.Append(nvsp3);
            sp1.Append(spp4);

            return sp1;
        }

        /// <summary>
        /// Builds the notes text area as a Body placeholder with one empty paragraph, ready for
        /// text to be added later.
        /// </summary>
        static DocumentFormat.OpenXml.Presentation.Shape CreateShape2()
        {
            var sp2 = new DocumentFormat.OpenXml.Presentation.Shape();
            var nvsp7 = new NonVisualShapeProperties();
            var cnvpr9 = new NonVisualDrawingProperties() { Id = (UInt32Value)3U, Name = "ノート プレースホルダー 2" };
            var cnvspr3 = new NonVisualShapeDrawingProperties();
            var spl2 = new ShapeLocks() { NoGrouping = true };

            cnvspr3.Append(spl2);
            var nvpr10 = new ApplicationNonVisualDrawingProperties();
            // Index 1 pairs this body with the notes master placeholder of the same type and
            // index, from which it takes its layout.
            var pl2 = new PlaceholderShape() { Type = new EnumValue<PlaceholderValues>(PlaceholderValues.Body), Index = (UInt32Value)1U };

            nvpr10.Append(pl2);
            nvsp7.Append(cnvpr9);
            nvsp7.Append(cnvspr3);
            nvsp7.Append(nvpr10);
            var spp8 = new DocumentFormat.OpenXml.Presentation.ShapeProperties();

            var txbody2 = new DocumentFormat.OpenXml.Presentation.TextBody();
            var bodypr2 = new DocumentFormat.OpenXml.Drawing.BodyProperties();
            var lststyle2 = new DocumentFormat.OpenXml.Drawing.ListStyle();

            var paragraph2 = new DocumentFormat.OpenXml.Drawing.Paragraph();
            // The empty paragraph keeps only end-of-paragraph run settings, with en-US as the main
            // language and ja-JP as the alternative.
            var endparararpr2 = new DocumentFormat.OpenXml.Drawing.EndParagraphRunProperties() { Kumimoji = true, Language = "en-US", AlternativeLanguage = "ja-JP" };

            paragraph2.Append(endparararpr2);

            txbody2.Append(bodypr2);
            txbody2.Append(lststyle2);
            txbody2.Append(paragraph2);

            sp2.Append(nvsp7);
            sp2.Append(spp8);
            sp2.Append(txbody2);

            return sp2;
        }


        /// <summary>
        /// Builds the slide-number shape, a quarter-size SlideNumber placeholder whose single
        /// paragraph holds a slidenum field.
        /// </summary>
        static DocumentFormat.OpenXml.Presentation.Shape CreateShape3(string slideNum)
        {
            var sp3 = new DocumentFormat.OpenXml.Presentation.Shape();

            var nvsp17 = new NonVisualShapeProperties();
            var cnvpr19 = new NonVisualDrawingProperties() { Id = (UInt32Value)4U, Name = "スライド番号プレースホルダー 3" };
            var cnvspr7 = new NonVisualShapeDrawingProperties();
            var sl7 = new ShapeLocks() { NoGrouping = true };

            cnvspr7.Append(sl7);

            var nvpr20 = new ApplicationNonVisualDrawingProperties();
            // Index 5 must match the slide-number placeholder index on the notes master for the
            // shape to take that placeholder's position and style.
            var pl7 = new PlaceholderShape()
            {
                Type = new EnumValue<PlaceholderValues>(PlaceholderValues.SlideNumber),
                Size = new EnumValue<PlaceholderSizeValues>(PlaceholderSizeValues.Quarter),
                Index = (UInt32Value)5U
            };

            nvpr20.Append(pl7);

            nvsp17.Append(cnvpr19);
            nvsp17.Append(cnvspr7);
            nvsp17.Append(nvpr20);
            var spp18 = new DocumentFormat.OpenXml.Presentation.ShapeProperties();

            var txbody6 = new DocumentFormat.OpenXml.Presentation.TextBody();
            var bodypr6 = new DocumentFormat.OpenXml.Drawing.BodyProperties();
            var lststyle6 = new DocumentFormat.OpenXml.Drawing.ListStyle();

            var paragraph6 = new DocumentFormat.OpenXml.Drawing.Paragraph();

            // The "B" format yields a braced GUID string, and a new one is made per call, so each
            // generated field gets its own id.
            var field1 = new DocumentFormat.OpenXml.Drawing.Field() { Id = Guid.NewGuid().ToString("B"), Type = "slidenum" };
            var runprop1 = new DocumentFormat.OpenXml.Drawing.RunProperties() { Kumimoji = true, Language = "ja-JP", AlternativeLanguage = "en-US" };
            // The attribute is set with an empty prefix and namespace and the value "0", so it is
            // written on the run properties as a plain attribute.
            runprop1.SetAttribute(new OpenXmlAttribute("", "smtClean", "", "0"));
            var text1 = new DocumentFormat.OpenXml.Drawing.Text();
            // スライド番号1/以降のslideNumに従う
            text1.Text = slideNum;

            // Run properties must come before the text inside the field element.
            field1.Append(runprop1);
            field1.Append(text1);

            // The end run mirrors the field's languages, with ja-JP as main and en-US as
            // alternative, the reverse of the notes body paragraph.
            var endparararpr6 = new DocumentFormat.OpenXml.Drawing.EndParagraphRunProperties() { Kumimoji = true, Language = "ja-JP", AlternativeLanguage = "en-US" };

            paragraph6.Append(field1);
            paragraph6.Append(endparararpr6);

            // A text body needs bodyPr, then lstStyle, then paragraphs in this order to match the
            // schema.
            txbody6.Append(bodypr6);
            txbody6.Append(lststyle6);
            txbody6.Append(paragraph6);

            sp3.Append(nvsp17);
            sp3.Append(spp18);
            sp3.Append(txbody6);

            return sp3;
        }


        /// <summary>
        /// ランダムないいUint32値を作成
        /// </summary>
        static UInt32Value GetUInt32Value()
        {
            // A new Random is created on every call, and the method returns its four random bytes
            // as one unsigned value.
            var r = new Random();

            var buf = new byte[4];
            r.NextBytes(buf);
            // BitConverter reads the bytes in the machine's byte order; on a little-endian machine
            // the bytes 1, 0, 0, 0 give 1, and any value from 0 to UInt32.MaxValue can result.
            return BitConverter.ToUInt32(buf, 0);
        }
    }
}
