/*
 * Finds media shapes on a slide and the effects that play them, and builds MediaInfo descriptions
 * from them. Reading a shape's media properties can throw, so those reads are wrapped and a
 * failure is logged and turned into a null result, and such shapes are left out of lists. The
 * play-effect lookup searches the main sequence, and the file-path lookup works only for linked
 * media.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public static class SlideMedia
    {
        static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static Effect FindMediaPlayEffect(Slide slide, Shape mediaShape)
        {
            return FindMediaPlayEffect(slide.TimeLine.MainSequence, mediaShape);
        }

        // シーケンスからメディアシェイプを探してエフェクトを返す。
        public static Effect FindMediaPlayEffect(Sequence sequence, Shape mediaShape)
        {
            // Returns the first effect whose Shape is the given media shape and whose type is
            // media play or play-from-bookmark; any other effect on the same shape is skipped, and
            // null means none was found.
            foreach (Effect effect in sequence)
            {
                if (effect.Shape == mediaShape)
                {
                    if (effect.EffectType == MsoAnimEffect.msoAnimEffectMediaPlay ||
                        effect.EffectType == MsoAnimEffect.msoAnimEffectMediaPlayFromBookmark)
                    {
                        return effect;
                    }
                }
            }
            return null;
        }

        public static IReadOnlyList<MediaInfo> GetMediaInfos(Slide slide, Presentation presentation)
        {
            var list = new List<MediaInfo>();
            foreach (Shape shape in slide.Shapes)
            {
                // Only shapes of media type are inspected, and those whose info cannot be built
                // (unsupported type or an exception) are left out of the list.
                if (shape.Type == MsoShapeType.msoMedia)
                {
                    var mi = SlideMedia.GetMediaInfoFromShape(shape);
                    if (mi != null)
                    {
                        list.Add(mi);
                    }
                }
            }
            return list;
        }

        public static MediaInfo GetMediaInfoFromShape(Shape shape)
        {
            try
            {
                var type = MediaTypeHelper.From(shape.MediaType);

                // Unsupported media types give null before any shape, timing or bookmark data is
                // read.
                if (type == MediaType.NotSupported)
                {
                    return null;
                }

                var shapeInfo = ShapeInfoHelper.From(shape);
                var timeInfo = TimeInfoHelper.From(shape.MediaFormat);
                var mediaBookmarks = shape.MediaFormat.MediaBookmarks.ToBookMarkInfos();

                return new MediaInfo(shapeInfo, type, timeInfo, mediaBookmarks.ToList());
            }
            catch (Exception ex)
            {
                // SlideShow中に、メディアによっては、MediaTypeなど、プロパティにアクセスするとエラーでます。
                _logger.Debug(ex);
                return null;
            }
        }

        public static string GetMedia(Slide slide, MediaInfo info)
        {
            // The shape is matched by comparing the stored ShapeInfo with each live shape; the
            // first match wins, and null is returned when the shape no longer exists on the slide.
            var shape = slide.Shapes.OfType<Shape>().FirstOrDefault(x => info.ShapeInfo.Equals(x));
            if (shape == null)
            {
                _logger.Debug("shape == null");
                return null;
            }

            // リンクしたメディアの場合は、LinkedMedia->LinkFormat.SourceFullNameでファイルパスが取得できる
            try
            {
                return shape.LinkFormat.SourceFullName;
            }
            catch (Exception ex)
            {
                // 埋め込みメディアの場合は、LinkFormatにアクセスするとエラーでます。
                _logger.Debug(ex);
                return null;
            }
        }
    }
}
