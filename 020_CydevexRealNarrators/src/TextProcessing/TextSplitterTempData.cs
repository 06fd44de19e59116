/*
 * Immutable work item passed between the splitting stages. It carries the original segment, the
 * text to read, the caption, and optional translation, bgm, chapter, animation and bookmark data.
 * Child items are built through the parent-copy constructor, so any field a stage does not set is
 * inherited from the item it was split from.
 */
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.TextProcessing
{
    internal class TextSplitterTempData
    {
        /// <summary>
        /// Starting item: the read text and the caption both equal the segment's text, and all
        /// optional data is null.
        /// </summary>
        public TextSplitterTempData(StringSegment segment) {
            Original = segment;
            Read = segment.SubString();
            Caption = segment.SubString();
        }

        public TextSplitterTempData(StringSegment segment, BgmData bgmData)
        {
            Original = segment;
            BgmData = bgmData;
            Read = segment.SubString();
            Caption = segment.SubString();
        }

        public TextSplitterTempData(StringSegment segment, ChapterData chapterData)
        {
            Original = segment;
            ChapterData = chapterData;
            Read = segment.SubString();
            Caption = segment.SubString();
        }

        /// <summary>
        /// Sets IsTranslated with no parent, so nothing else is inherited, and ForceCaption stays
        /// false.
        /// </summary>
        public TextSplitterTempData(StringSegment segment, string read, string show, IVoice voice) 
        {
            Original = segment;
            Read = read;
            Caption = show;
            Voice = voice;
            IsTranslated = true;
        }


        /// <summary>
        /// Replaces the read text, the caption and the forced flag; the data fields stay as the
        /// parent's.
        /// </summary>
        public TextSplitterTempData(StringSegment segment, string read, string show, bool forceCaption, TextSplitterTempData parent)
            :this(parent) 
        {
            Original = segment;
            Read = read;
            Caption = show;
            ForceCaption = forceCaption;
        }

        /// <summary>
        /// Caption, ForceCaption and all data fields stay as the parent's.
        /// </summary>
        public TextSplitterTempData(StringSegment segment, string read, TextSplitterTempData parent)
            :this(parent) 
        {
            Original = segment;
            Read = read;
        }

        public TextSplitterTempData(StringSegment segment, string read, string show, SAnimeData sAnimeData, TextSplitterTempData parent)
            : this(parent)
        {
            Original = segment;
            Read = read;
            Caption = show;
            SAnimeData = sAnimeData;
        }

        public TextSplitterTempData(StringSegment segment, string read, string show, SBookMarkData bookMarkData, TextSplitterTempData parent)
            : this(parent)
        {
            Original = segment;
            Read = read;
            Caption = show;
            SBookMarkData = bookMarkData;
        }

        /// <summary>
        /// Copies every property; the other parent-based constructors then overwrite the ones they
        /// change.
        /// </summary>
        public TextSplitterTempData(TextSplitterTempData parent) 
        {
            Original = parent.Original;
            Read = parent.Read;
            Caption = parent.Caption;
            ForceCaption = parent.ForceCaption;
            Voice = parent.Voice;
            IsTranslated = parent.IsTranslated;
            BgmData = parent.BgmData;
            ChapterData = parent.ChapterData;
            SAnimeData = parent.SAnimeData;
            SBookMarkData = parent.SBookMarkData;
        }

        public StringSegment Original { get; }

        public string Read { get; }

        public string Caption { get; }

        public bool ForceCaption { get; }

        public IVoice Voice { get; }

        public bool IsTranslated { get; }

        public BgmData BgmData { get; }

        public ChapterData ChapterData { get; }

        public bool IsBgm => BgmData != null;

        public bool IsChapter => ChapterData != null;

        /// <summary>
        /// Bgm and chapter items are final: every splitter returns them unchanged, and grouping
        /// skips them.
        /// </summary>
        public bool IsFinal => BgmData != null || ChapterData != null;

        public SAnimeData SAnimeData { get; }

        public SBookMarkData SBookMarkData { get; }

        



    }
}
