/*
 * Extension methods that read a slide part's XML. They list shapes, pictures and frames, find
 * elements by id, join speaker-notes text, copy media behind relationship ids into a directory,
 * and list main-sequence animation nodes. The list methods use null-conditional access and return
 * an empty sequence when any link is missing; GetShapeById and GetPictureById dereference the
 * slide chain directly.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Cydevex.RealNarrators.Extensions.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Cydevex.RealNarrators.PPTX.Reader
{
	public static class SlidePartExtensions
	{
		/// <summary>
		/// Elements yields only direct children of the shape tree, so shapes inside groups are
		/// skipped; the other list methods here work the same way.
		/// </summary>
		public static IEnumerable<Shape> GetShapes(this SlidePart slidePart)
		{
			var shapeTree = slidePart?.Slide?.CommonSlideData?.ShapeTree;
			if (shapeTree == null)
				return Enumerable.Empty<Shape>();

			return shapeTree.Elements<Shape>();
		}

		public static IEnumerable<ConnectionShape> GetConnectionShapes(this SlidePart slidePart)
		{
			var shapeTree = slidePart?.Slide?.CommonSlideData?.ShapeTree;
			if (shapeTree == null)
				return Enumerable.Empty<ConnectionShape>();

			return shapeTree.Elements<ConnectionShape>();
		}

		public static IEnumerable<GroupShape> GetGroupShapes(this SlidePart slidePart)
		{
			var shapeTree = slidePart?.Slide?.CommonSlideData?.ShapeTree;
			if (shapeTree == null)
				return Enumerable.Empty<GroupShape>();

			return shapeTree.Elements<GroupShape>();
		}

		public static IEnumerable<Picture> GetPictures(this SlidePart slidePart)
		{
			var shapeTree = slidePart?.Slide?.CommonSlideData?.ShapeTree;
			if (shapeTree == null)
				return Enumerable.Empty<Picture>();

			return shapeTree.Elements<Picture>();
		}

		public static IEnumerable<GraphicFrame> GetGraphicFrames(this SlidePart slidePart)
		{
			var shapeTree = slidePart?.Slide?.CommonSlideData?.ShapeTree;
			if (shapeTree == null)
				return Enumerable.Empty<GraphicFrame>();

			return shapeTree.Elements<GraphicFrame>();
		}

		public static Shape GetSlideShape(this SlidePart slidePart, uint shapeID)
		{
			var shapes = slidePart.GetShapes();
			// Searches top-level shapes only, unlike GetShapeById, which uses Descendants and so
			// also finds shapes inside groups.
			return shapes?.FirstOrDefault(x => x.HasShapeId(shapeID));
		}

		public static IEnumerable<Shape> GetNoteShapes(this SlidePart slidePart)
		{
			var shapeTree = slidePart?.NotesSlidePart?.NotesSlide?.CommonSlideData?.ShapeTree;
			if (shapeTree == null)
				return Enumerable.Empty<Shape>();

			return shapeTree.Elements<Shape>();
		}

		public static string GetSlideNoteText(this SlidePart slidePart)
		{
			var shapes = slidePart.GetNoteBodyShapes();
			// Paragraphs and shapes are both joined with Environment.NewLine. Body shapes holding
			// paragraphs a and b, then c, give a, b and c on three lines; a slide with no notes
			// gives an empty string.
			return string.Join(Environment.NewLine, shapes.Select(s => string.Join(Environment.NewLine, s.GetTextPerParagraph())));
		}

		public static IEnumerable<Shape> GetNoteBodyShapes(this SlidePart slidePart)
		{
			return slidePart.GetNoteShapes().Where(x => x.IsNoteBodyShape());
		}

		public static Shape GetShapeById(this SlidePart slidePart,int shapeId)
		{
			var shapes = slidePart.Slide.CommonSlideData.ShapeTree.Descendants<Shape>();
			return shapes.FirstOrDefault(x => x.Is(shapeId));
		}

		public static Picture GetPictureById(this SlidePart slidePart, int id)
		{
			var pictures = slidePart.Slide.CommonSlideData.ShapeTree.Descendants<Picture>();
			return pictures.FirstOrDefault(x => x.Is(id));
		}

		public static System.IO.FileInfo GetDataPartReferenceRelationship(this SlidePart slidePart, string id, System.IO.DirectoryInfo directoryInfo)
		{
			// Relationship ids are matched case-insensitively; an unknown id returns null before
			// anything is written.
			var relation = slidePart.DataPartReferenceRelationships.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.InvariantCultureIgnoreCase));
			if (relation == null) return null;
			// Keeps the last non-empty path segment, so /ppt/media/media1.mp4 becomes media1.mp4
			// inside the target directory.
			var localFileName = relation.Uri.OriginalString.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries).Last();
			var destFileName = new System.IO.FileInfo(System.IO.Path.Combine(directoryInfo.FullName, localFileName)).EnsureNotExists();

			// Both streams are disposed even if the copy throws.
			using (var stream = relation.DataPart.GetStream())
			using (var f = destFileName.Create())
			    stream.CopyTo(f);

			return destFileName;
		}

		public static System.IO.FileInfo GetExternalReferenceRelationship(this SlidePart slidePart, string id, System.IO.DirectoryInfo directoryInfo)
		{
			var relation = slidePart.ExternalRelationships.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.InvariantCultureIgnoreCase));
			if (relation == null) return null;
			// A relationship whose target is the literal text NULL is treated as having no file.
			if (relation.Uri.OriginalString == "NULL") return null;

			// Only absolute file URIs are copied; web links and relative targets fall through and
			// return null.
			if (relation.Uri.IsFile && relation.Uri.IsAbsoluteUri)
			{
				var sourceImage = new System.IO.FileInfo(relation.Uri.LocalPath);
				// Because overwrite is false, FileInfo.CopyTo throws if the destination file
				// already exists.
				var destFileName = directoryInfo.GetSameNameFile(sourceImage).EnsureNotExists().FullName;

				// Copy to media directory
				return sourceImage.CopyTo(destFileName, false);
			}

			return null;
		}

		public static IEnumerable<CommonTimeNode> GetEffectsInMainSequence(this SlidePart slidePart)
		{
			var timing = slidePart?.Slide.Timing;
			if (timing == null)
				return Enumerable.Empty<CommonTimeNode>();

			// Finds the first main-sequence node and returns its descendants that have a NodeType
			// set. A slide with no timing or no main sequence gives an empty sequence.
			var tnLst = timing.Descendants<CommonTimeNode>().FirstOrDefault(x => x.NodeType == TimeNodeValues.MainSequence);
			if (tnLst == null)
				return Enumerable.Empty<CommonTimeNode>();

			return tnLst.Descendants<CommonTimeNode>().Where(x => x.NodeType != null);
		}

		internal static bool Is(this Picture x, int localShapeId)
		{
			// Any missing link in the property chain yields null, and null compared with an int is
			// false, so such pictures never match.
			return x?.NonVisualPictureProperties?.NonVisualDrawingProperties?.Id?.Value == localShapeId;
		}

	}
}
