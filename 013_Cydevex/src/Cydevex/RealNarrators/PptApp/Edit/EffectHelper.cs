/*
 * The PowerPoint operations behind SlideEditor and PresentationEditor: finding an effect again
 * from its snapshot, adding narration sound shapes and caption text boxes with their effects,
 * placing new effects in a sequence, switching effect triggers, BGM play settings and media
 * bookmarks.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public static class EffectHelper
    {
        public static void ResampleForMp3(Shape shape)
        {
            shape.MediaFormat.Resample();
        }

        /// <summary>
        /// Effects that start after the previous one start on a click instead.
        /// </summary>
        public static void SetClickEffectTriggerType(Slide slide)
        {
            foreach (Effect effect in slide.TimeLine.MainSequence)
            {
                if (effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                {
                    effect.Timing.TriggerType = MsoAnimTriggerType.msoAnimTriggerOnPageClick;
                }
            }
        }

        /// <summary>
        /// Effects that start on a click start after the previous one instead.
        /// </summary>
        public static void SetAfterPreviousTriggerType(Slide slide)
        {
            foreach (Effect effect in slide.TimeLine.MainSequence)
            {
                if (effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick)
                {
                    effect.Timing.TriggerType = MsoAnimTriggerType.msoAnimTriggerAfterPrevious;
                }
            }
        }

        /// <summary>
        /// Finds the effect a snapshot was taken from, in the main sequence first, then in the
        /// interactive sequences; among equal effects the SameCount-th one. Null when target is
        /// null or no effect matches.
        /// </summary>
        public static Effect GetTarget(EffectInfo target, Slide slide, out Sequence sequence)
        {
            sequence = null;
            if (target == null)
            {
                return null;
            }

            var sequences = new[] { slide.TimeLine.MainSequence }.Concat(slide.TimeLine.InteractiveSequences.OfType<Sequence>());
            foreach (var s in sequences)
            {
                var found = s.OfType<Effect>().Where(x => target.Equals(EffectInfo.CreateInstance(x))).Skip(target.SameCount).FirstOrDefault();
                if (found != null)
                {
                    sequence = s;
                    return found;
                }
            }

            return null;
        }

        public static Shape EmbedSoundShape(Slide slide, Narration narration)
        {
            return slide.Shapes.AddMediaObject2(narration.NarratorSoundFile, MsoTriState.msoFalse, MsoTriState.msoTrue, 0f, 0f);
        }

        public static Effect EmbedSoundPlayEffect(Sequence sequence, Shape sound)
        {
            return sequence.AddEffect(sound, MsoAnimEffect.msoAnimEffectMediaPlay, MsoAnimateByLevel.msoAnimateLevelNone,
                MsoAnimTriggerType.msoAnimTriggerAfterPrevious);
        }

        /// <summary>
        /// Places a new effect right after its target; without a target, at the head of the
        /// sequence for <see cref="EffectMoveOption.Head"/>, else it stays at the tail where it was
        /// added.
        /// </summary>
        public static void MoveEffect(Effect embed, Effect target, EffectMoveOption option, Sequence sequence)
        {
            if (target != null)
            {
                embed.MoveAfter(target);
            }
            else if (option == EffectMoveOption.Head)
            {
                embed.MoveTo(1);
            }
        }

        /// <summary>
        /// Adds the caption text box: along the bottom or top edge, or down the left or right edge
        /// in vertical writing, sized by the caption's percentages of the slide.
        /// </summary>
        public static Shape EmbedTextShape(Slide slide, Caption caption, Presentation presentation)
        {
            var slideWidth = presentation.PageSetup.SlideWidth;
            var slideHeight = presentation.PageSetup.SlideHeight;
            var width = slideWidth * caption.CaptionWidthPercent / 100f;
            var height = slideHeight * caption.CaptionHeightPercent / 100f;
            var vertical = caption.CaptionMode == CaptionMode.LeftVertical || caption.CaptionMode == CaptionMode.RightVertical;
            var orientation = vertical ? MsoTextOrientation.msoTextOrientationVerticalFarEast : MsoTextOrientation.msoTextOrientationHorizontal;

            Shape shape;
            switch (caption.CaptionMode)
            {
                case CaptionMode.TopHorizontal:
                    shape = slide.Shapes.AddTextbox(orientation, 0f, 0f, slideWidth, height);
                    break;
                case CaptionMode.LeftVertical:
                    shape = slide.Shapes.AddTextbox(orientation, 0f, 0f, width, slideHeight);
                    break;
                case CaptionMode.RightVertical:
                    shape = slide.Shapes.AddTextbox(orientation, slideWidth - width, 0f, width, slideHeight);
                    break;
                default:
                    shape = slide.Shapes.AddTextbox(orientation, 0f, slideHeight - height, slideWidth, height);
                    break;
            }

            var frame = shape.TextFrame;
            frame.WordWrap = MsoTriState.msoTrue;
            frame.AutoSize = caption.AutoSize ? PpAutoSize.ppAutoSizeShapeToFitText : PpAutoSize.ppAutoSizeNone;
            frame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
            frame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            frame.TextRange.Text = caption.CaptionValue;

            var font = frame.TextRange.Font;
            if (!string.IsNullOrEmpty(caption.CaptionFontName))
            {
                font.Name = caption.CaptionFontName;
                font.NameFarEast = caption.CaptionFontName;
                font.NameAscii = caption.CaptionFontName;
            }
            font.Size = caption.CaptionFontSize;
            font.Color.RGB = caption.CaptionFontColor;
            font.Bold = caption.CaptionFontBold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            font.Italic = caption.CaptionFontItalic ? MsoTriState.msoTrue : MsoTriState.msoFalse;

            shape.Fill.Solid();
            shape.Fill.ForeColor.RGB = caption.CaptionBackColor;
            shape.Fill.Transparency = 1f - caption.CaptionOpacity;
            return shape;
        }

        public static Effect EmbedCaptionEffect(Shape textShape, Sequence sequence)
        {
            return sequence.AddEffect(textShape, MsoAnimEffect.msoAnimEffectAppear, MsoAnimateByLevel.msoAnimateLevelNone,
                MsoAnimTriggerType.msoAnimTriggerWithPrevious);
        }

        /// <summary>
        /// Adds the exit of a caption right after the effect that shows it.
        /// </summary>
        public static Effect AddCaptionHideEffect(Effect captionEffect, Sequence sequence)
        {
            var hide = sequence.AddEffect(captionEffect.Shape, MsoAnimEffect.msoAnimEffectAppear, MsoAnimateByLevel.msoAnimateLevelNone,
                MsoAnimTriggerType.msoAnimTriggerAfterPrevious);
            hide.Exit = MsoTriState.msoTrue;
            hide.MoveAfter(captionEffect);
            return hide;
        }

        /// <summary>
        /// The BGM starts with the slide, does not hold the slide, plays on across slides, at the
        /// given volume.
        /// </summary>
        public static void SetBgmSettings(Shape sound, BgmInfo bgm)
        {
            var play = sound.AnimationSettings.PlaySettings;
            play.PlayOnEntry = MsoTriState.msoTrue;
            play.PauseAnimation = MsoTriState.msoFalse;
            play.StopAfterSlides = 999;
            sound.MediaFormat.Volume = bgm.Volume / 100f;
        }

        public static Shape FindMediaShape(int shapeId, Slide slide)
        {
            return slide.Shapes.OfType<Shape>().FirstOrDefault(x => x.Id == shapeId && x.Type == MsoShapeType.msoMedia);
        }

        public static MediaBookmark AddBookMark(Shape mediaShape, TimeSpan position)
        {
            var bookmarks = mediaShape.MediaFormat.MediaBookmarks;
            return bookmarks.Add((int)position.TotalMilliseconds, $"RN{bookmarks.Count + 1}");
        }
    }
}
