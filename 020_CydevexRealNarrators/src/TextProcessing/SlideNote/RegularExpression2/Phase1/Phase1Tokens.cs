/*
 * Phase 1 of the note splitter: the note is cut into the tags that need no voice (BGM, chapter,
 * translation, caption, animation, bookmark) and the text between them.
 */
using System;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase1
{
    /// <summary>
    /// Each token keeps the span of the note it was cut from, so later phases can still refer to
    /// the original text.
    /// </summary>
    public interface IPhase1Token
    {
        /// <summary>
        /// For tag tokens this is the whole tag including its markup; for TextToken it is the text
        /// run.
        /// </summary>
        StringSegment StringSegment { get; }
    }

    /// <summary>
    /// Phase1Tokenizer yields tokens in note order, with the text between tags as TextToken.
    /// </summary>
    public interface IPhase1Tokenizer
    {
        IEnumerable<IPhase1Token> Tokenize(StringSegment stringSegment);
    }

    /// <summary>&lt;Translate v&gt;source&lt;/Translate&gt;: Voice is v.</summary>
    public class TranslateToken : IPhase1Token
    {
        public TranslateToken(StringSegment stringSegment, string voice, StringSegment translateSource)
        {
            StringSegment = stringSegment;
            // The tag's value is passed on as the matched string, without parsing.
            Voice = voice;
            // Only the inner text between the opening and closing tags, without the markup.
            TranslateSource = translateSource;
        }

        public string Voice { get; }
        public StringSegment TranslateSource { get; }
        public StringSegment StringSegment { get; }
    }

    /// <summary>&lt;SCaption&gt;read&lt;SC/&gt;show&lt;/SCaption&gt;</summary>
    public class SCaptionToken : IPhase1Token
    {
        public SCaptionToken(StringSegment stringSegment, StringSegment read, StringSegment show)
        {
            StringSegment = stringSegment;
            Read = read;
            Show = show;
        }

        /// <summary>
        /// The part before &lt;SC/&gt;.
        /// </summary>
        public StringSegment Read { get; }
        /// <summary>
        /// The part after &lt;SC/&gt;, up to &lt;/SCaption&gt;.
        /// </summary>
        public StringSegment Show { get; }
        public StringSegment StringSegment { get; }
    }

    public class SAnimeToken : IPhase1Token
    {
        public SAnimeToken(StringSegment stringSegment, int value)
        {
            StringSegment = stringSegment;
            // Already parsed to an int by the tokenizer.
            Value = value;
        }

        public int Value { get; }
        public StringSegment StringSegment { get; }
    }

    public class SBookmarkToken : IPhase1Token
    {
        public SBookmarkToken(StringSegment stringSegment, int shapeId, TimeSpan position)
        {
            StringSegment = stringSegment;
            ShapeId = shapeId;
            Position = position;
        }

        /// <summary>
        /// Parsed as an integer from the tag; the factory groups bookmarks by this value together
        /// with Position.
        /// </summary>
        public int ShapeId { get; }
        /// <summary>
        /// Built from the tag's seconds value with TimeSpan.FromSeconds.
        /// </summary>
        public TimeSpan Position { get; }
        public StringSegment StringSegment { get; }
    }

    /// <summary>
    /// Plain text between tags, left uncut; phase 2 splits it into readings.
    /// </summary>
    public class TextToken : IPhase1Token
    {
        public TextToken(StringSegment stringSegment)
        {
            StringSegment = stringSegment;
        }

        public StringSegment StringSegment { get; }
    }
}
