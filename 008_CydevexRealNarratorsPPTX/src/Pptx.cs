/*
 * Opens PowerPoint Open XML files read-only and reads slide counts, speaker notes, text shapes,
 * graphic frames, group shapes and media file locations from them, mostly as extension methods on
 * PresentationDocument. Every slide lookup starts from the presentation's slide ID list and
 * resolves each ID to its SlidePart before anything else is read. GetSlideInfo is lazy, so the
 * document must stay open until its sequence has been consumed. IsEncrypted only probes a path and
 * closes the document again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using NLog;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.PPTX.Reader;

namespace Cydevex.RealNarrators.PPTX {

    /// <summary>
    /// PowerPointファイル（Open XML）を読み取るためのクラスです。
    /// 
    /// XMLベースのPresentations.xmlの操作方法は以下のサイトが参考になります。
    /// http://www.e-iceblue.com/Tutorials/Spire.Presentation/Spire.Presentation-Program-Guide/Content/Add-Picture-to-Graphics-as-Background-tas
    /// </summary>
    ///
    public static class Pptx {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PowerPointファイルを開きます。
        /// 
        /// 引数に与えられたPowerPointファイルをOpenXMLで読み取り専用で開き、
        /// PresentationDocumentインスタンスを返します。
        /// </summary>
        /// 例外:
        ///   T:System.ArgumentException: サポートされていないファイルの場合
        ///
        public static PresentationDocument OpenRead(string fileName) {
            // The file type is checked before any open attempt, so an unsupported file is logged
            // and rejected without touching the package.
            if (PptxDocumentType.IsSupported(fileName) == false) {
                Logger.Error("Unsupported file " + fileName + ".");
                throw new ArgumentException("fileName");
            }

            // The returned document is not disposed here; the caller owns it and must dispose it.
            return PresentationDocument.Open(fileName, false);
        }

        /// <summary>PowerPointファイルの状態を調べます。</summary>
        /// 戻り値:
        ///     true: フォーマットエラー（暗号化されている）
        ///     false: 暗号化されていない、またはその他のエラー
        ///
        public static bool IsEncrypted(string file) {
            try {
                // A successful open means the package is readable Open XML, so it is closed at
                // once and reported as not encrypted.
                using (PresentationDocument.Open(file, isEditable: false)) {
                    return false;
                }
            }
            catch (FileFormatException ex) {
                Logger.Debug(ex, "OpenXMLフォーマットエラー Path: " + file);
                // A format error is read as encryption, so any other malformed file also reports
                // true.
                return true;
            }
            catch (IOException ex) {
                // The low 16 bits of HResult are logged as the error code; for example 0x80070020
                // gives 32.
                Logger.Error(ex, $"OpenXMLIOエラー Path: {file}, Error code: {ex.HResult & 0xFFFF}");
                // I/O and unknown failures are logged but reported as not encrypted, so false does
                // not prove that the file opens.
                return false;
            }
            catch (Exception ex) {
                Logger.Error(ex, "OpenXML未知のエラー Path: " + file);
                return false;
            }
        }

        /// <summary>ドキュメントに含まれるスライド数を数えます。</summary>
        public static int GetSlideCount(this PresentationDocument pptx) {
            // IDs whose slide part cannot be resolved are dropped, so the count can be lower than
            // the number of entries in the slide ID list.
            var count = pptx.GetSlideIds()
                .Select(x => pptx.GetSlidePart(x))
                .Where(x => x != null)
                .Count();
            Logger.Trace($"pptx has {count} slides.");
            return count;
        }

        /// <summary>
        /// Open XMLドキュメントからノートテキストを返します。
        /// </summary>
        /// <returns>あらゆるスライドのノートテキストを含む列挙型</returns>
        public static IReadOnlyList<SlideNote> GetSlideNotes(this PresentationDocument pptx) {
            var notes = new List<SlideNote>();
            foreach (var slideId in pptx.GetSlideIds()) {
                var notetext = pptx.GetSlidePart(slideId).GetSlideNoteText();
                Logger.Trace($"SlideId={slideId.Id}, Note={notetext}");
                // One note is added for each slide ID, in presentation order, keyed by the slide
                // ID rather than by slide position.
                notes.Add(new SlideNote(slideId.Id.Value, notetext));
            }

            return notes.AsReadOnly();
        }

        /// <summary>
        /// Open XMLドキュメントからノートテキストを返します。
        /// </summary>
        /// <param name="id">取得するスライドID</param>
        /// <returns>指定されたスライドのノートテキスト</returns>
        public static SlideNote GetSlideNote(this PresentationDocument pptx, uint id) {
            var slideId = pptx.GetSlideId(id);
            if (slideId == null) {
                // A missing ID still yields a note carrying the requested ID and empty text, so
                // callers never receive null.
                return new SlideNote(id, "");
            }

            var slide = pptx.GetSlidePart(slideId);
            if (slide == null) {
                return new SlideNote(id, "");
            }

            // Null note text is normalized to an empty string.
            var notetext = slide.GetSlideNoteText() ?? "";
            Logger.Trace($"SlideId={slideId.Id}, Note={notetext}");
            return new SlideNote(slideId.Id.Value, notetext);
        }

        /// <summary>
        /// Lazily builds one SlideInfo per slide ID in presentation order; each slide part is read
        /// only when the caller advances the enumeration.
        /// </summary>
        public static IEnumerable<SlideInfo> GetSlideInfo(this PresentationDocument pptx) {
            foreach (var slideId in pptx.GetSlideIds()) {
                var slide = pptx.GetSlidePart(slideId);
                var notetext = slide.GetSlideNoteText();
                Logger.Trace($"SlideId={slideId.Id}, Note={notetext}");
                var notes = new SlideNote(slideId.Id.Value, notetext);
                // Only shapes that report text are kept, while all graphic frames and group shapes
                // are wrapped without filtering.
                var shapes = slide.GetShapes()
                    .Where(s => s.HasText())
                    .Select(x => new SlideShape(x))
                    .ToList();
                var graphicFrames = slide.GetGraphicFrames()
                     .Select(x => new SlideGraphicFrame(x))
                     .ToList();
                var groupShapes = slide.GetGroupShapes()
                     .Select(x => new SlideGroupShape(x))
                     .ToList();
                yield return new SlideInfo((uint)slideId.Id, notes, shapes, graphicFrames, groupShapes);
            }
        }

        /// <summary>指定されたスライドIDとシェイプIDのメディアファイルのパスを返します。</summary>
        public static FileInfo GetMediaFile(this PresentationDocument pptx, uint slideId, int shapeId, DirectoryInfo directory) {
            var slide = pptx.GetSlidePartById(slideId);
            // Candidate reference IDs are tried in order, and FirstOrDefault stops the lazy chain
            // at the first file found, so later lookups are skipped once a match exists. If
            // nothing matches, null is returned.
            return GetShapeMediaRefIds(slide, shapeId)
                .SelectMany(x => GetReferredItems(slide, x, directory))
                .Where(x => x != null)
                .FirstOrDefault();
        }

        /// <summary>
        /// Yields six candidate relationship IDs: three from the picture with this ID, then three
        /// from the plain shape with the same ID.
        /// </summary>
        private static IEnumerable<string> GetShapeMediaRefIds(SlidePart p, int shapeId) {
            var pic = p.GetPictureById(shapeId);
            yield return pic.GetOpenXmlMediaRefId();
            yield return pic.GetOfficeMediaEmbedRefId();
            yield return pic.GetOfficeMediaLinkRefId();
            var shape = p.GetShapeById(shapeId);
            yield return shape.GetOpenXmlMediaRefId();
            yield return shape.GetOfficeMediaEmbedRefId();
            yield return shape.GetOfficeMediaLinkRefId();
        }

        private static IEnumerable<FileInfo> GetReferredItems(SlidePart p, string refId, DirectoryInfo directory) {
            if (p == null) {
                yield break;
            }
            // Shapes without a given kind of reference yield null IDs, which are skipped here
            // rather than looked up.
            if (refId == null) {
                yield break;
            }
            // An embedded data part is tried before an external link for the same relationship ID.
            yield return p.GetDataPartReferenceRelationship(refId, directory);
            yield return p.GetExternalReferenceRelationship(refId, directory);
        }

        private static Property[] GetProperties(string fileName) {
            if (PptxDocumentType.IsSupported(fileName) == false) {
                Logger.Error("Unsupported file " + fileName + ".");
                throw new ArgumentException("fileName");
            }

            // The document is opened only for the lifetime of the property read and is disposed
            // before the merged array is returned.
            using (var doc = PresentationDocument.Open(fileName, isEditable: false)) {
                //// ファイルシステムのメタデータを収集する
                var fileinfoProperties = FileMetaDataReader.Read(fileName).ToArray();
                Logger.Trace("File system metadata " + fileinfoProperties.ToLines() + ".");

                //// DocumentPropertiesのメタデータを収集する
                var pptxProperties = PptxPropertyReader.Read(doc).ToArray();
                Logger.Trace("Property metadata " + pptxProperties.ToLines() + ".");

                //// データを統合して1つのコレクションにする
                return fileinfoProperties.Concat(pptxProperties).ToArray();
            }
        }
    }
}
