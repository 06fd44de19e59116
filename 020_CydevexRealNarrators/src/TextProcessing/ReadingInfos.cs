/*
 * One reading of a split note: Original is the part of the note it comes from, Read the text the
 * synthesiser speaks (with its inline setting tags), Show the caption text. The subclasses carry
 * what the tag that began the reading says (voice, pause, caption mode, translation voice).
 */
using System;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.TextProcessing
{
    public interface IReadingInfo
    {
        StringSegment Original { get; }

        string Read { get; }

        string Show { get; }
    }

    public abstract class ReadingInfoBase : IReadingInfo
    {
        protected ReadingInfoBase(StringSegment original, string read, string show)
        {
            Original = original;
            Read = read;
            Show = show;
        }

        public StringSegment Original { get; }

        public string Read { get; }

        public string Show { get; }

        public override string ToString()
        {
            return $"{GetType().Name} Read: {Read}, Show: {Show}";
        }
    }

    /// <summary>
    /// Text read with the voice in force. Split is true when the text ends a line and the
    /// newline split mode is on.
    /// </summary>
    public class AutoReadingInfo : ReadingInfoBase
    {
        public AutoReadingInfo(StringSegment original, string read, string show)
            : this(original, read, show, false)
        {
        }

        public AutoReadingInfo(StringSegment original, string read, string show, bool split)
            : base(original, read, show)
        {
            Split = split;
        }

        public bool Split { get; }
    }

    /// <summary>
    /// Text after a &lt;VK n&gt; tag: read by the Hitachi voice of kind VkValue.
    /// </summary>
    public class HitachiReadingInfo : ReadingInfoBase
    {
        public HitachiReadingInfo(StringSegment original, string read, string show, EngineType engineType, int vkValue)
            : base(original, read, show)
        {
            EngineType = engineType;
            VkValue = vkValue;
        }

        public EngineType EngineType { get; }

        public int VkValue { get; }
    }

    /// <summary>
    /// Text after a &lt;SVChange name&gt; tag: read by the Microsoft voice of that name.
    /// </summary>
    public class SapiReadingInfo : ReadingInfoBase
    {
        public SapiReadingInfo(StringSegment original, string read, string show, EngineType engineType, string svChangeValue)
            : base(original, read, show)
        {
            EngineType = engineType;
            SvChangeValue = svChangeValue;
        }

        public EngineType EngineType { get; }

        public string SvChangeValue { get; }
    }

    /// <summary>
    /// A &lt;SPause n&gt; tag: silence of that length.
    /// </summary>
    public class SPauseReadingInfo : ReadingInfoBase
    {
        public SPauseReadingInfo(StringSegment original, string read, string show, TimeSpan sPauseValue)
            : base(original, read, show)
        {
            SPauseValue = sPauseValue;
        }

        public TimeSpan SPauseValue { get; }
    }

    /// <summary>
    /// A &lt;VA n&gt; tag: silence of that length.
    /// </summary>
    public class VaReadingInfo : ReadingInfoBase
    {
        public VaReadingInfo(StringSegment original, string read, string show, TimeSpan vaValue)
            : base(original, read, show)
        {
            VaValue = vaValue;
        }

        public TimeSpan VaValue { get; }
    }

    /// <summary>
    /// A &lt;SCaptionMode n&gt; tag: captions are shown from here on when n is 1, hidden when 0.
    /// </summary>
    public class CaptionModeReadingInfo : ReadingInfoBase
    {
        public CaptionModeReadingInfo(StringSegment original, string read, string show, int sCaptionModeValue)
            : base(original, read, show)
        {
            SCaptionModeValue = sCaptionModeValue;
        }

        public int SCaptionModeValue { get; }

        public bool ShowCaption => SCaptionModeValue == 1;
    }

    /// <summary>
    /// Text translated from a &lt;Translate v&gt; tag, read by the tag's voice.
    /// </summary>
    public class TranslatedReadingInfo : ReadingInfoBase
    {
        public TranslatedReadingInfo(StringSegment original, string read, string show, IVoice voice)
            : base(original, read, show)
        {
            Voice = voice;
        }

        public IVoice Voice { get; }
    }

    /// <summary>
    /// A &lt;Bgm slides,volume,file&gt; tag. Markers read and show nothing.
    /// </summary>
    public class BgmReadingInfo : ReadingInfoBase
    {
        public BgmReadingInfo(StringSegment original, string file, int volume, int slides)
            : base(original, "", "")
        {
            File = file;
            Volume = volume;
            Slides = slides;
        }

        public string File { get; }

        public int Volume { get; }

        public int Slides { get; }
    }

    /// <summary>
    /// A &lt;Chapter name&gt; tag.
    /// </summary>
    public class ChapterReadingInfo : ReadingInfoBase
    {
        public ChapterReadingInfo(StringSegment original, string name)
            : base(original, "", "")
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A &lt;SAnime n&gt; tag: the readings after it go with the next animation.
    /// </summary>
    public class SAnimeReadingInfo : ReadingInfoBase
    {
        public SAnimeReadingInfo(StringSegment original, int value)
            : base(original, "", "")
        {
            Value = value;
        }

        public int Value { get; }
    }

    /// <summary>
    /// A &lt;SBookmark shape,seconds&gt; tag: the readings after it go with that media bookmark.
    /// </summary>
    public class SBookmarkReadingInfo : ReadingInfoBase
    {
        public SBookmarkReadingInfo(StringSegment original, int shapeId, TimeSpan position)
            : base(original, "", "")
        {
            ShapeId = shapeId;
            Position = position;
        }

        public int ShapeId { get; }

        public TimeSpan Position { get; }
    }
}
