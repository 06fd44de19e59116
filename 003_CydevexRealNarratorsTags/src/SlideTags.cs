/*
 * The program's own tags for narration and slides: <SPause n> a pause of n seconds, <VA n> a wait
 * of n seconds, <SCaptionMode n> captions off/on, <SAnime n> the next animation step,
 * <SBookmark id,seconds> a bookmark on a shape, <Bgm slides,volume,file> background music and
 * <Chapter name> a chapter mark. The patterns are those of the note splitter (020 Phase1TagRegex,
 * Phase2TagRegex).
 */
using System;
using System.Globalization;
using System.Linq;

namespace Cydevex.RealNarrators.Tags
{
    public class TagSPause : VoiceTag
    {
        /// <summary>
        /// The pattern takes one to three digits, so &lt;SPause25&gt; is read with value 25
        /// although the editor's menu offers only 1 to 10.
        /// </summary>
        public TagSPause() : base("SPause", TagType.Original, "[0-9]{1,3}", "ポーズ (SPause)", "指定した秒数の間をあけます", Numbers(1, 10)) { }

        public TimeSpan ValueToTimeSpan(int value)
        {
            // The value counts whole seconds: 3 gives 00:00:03.
            return TimeSpan.FromSeconds(value);
        }
    }

    public class TagVA : VoiceTag
    {
        /// <summary>
        /// Only one digit is allowed: &lt;VA5&gt; is a five-second wait, while &lt;VA12&gt; does
        /// not match.
        /// </summary>
        public TagVA() : base("VA", TagType.Original, "[0-9]", "待機 (VA)", "指定した秒数だけ待ちます", Numbers(0, 9)) { }

        public TimeSpan ValueToTimeSpan(int value)
        {
            return TimeSpan.FromSeconds(value);
        }
    }

    public class TagSCaptionMode : VoiceTag
    {
        public TagSCaptionMode() : base("SCaptionMode", TagType.Original, "[0-1]", "字幕表示 (SCaptionMode)", "字幕の表示を切り替えます", Numbers(0, 1)) { }
    }

    public class TagSAnime : VoiceTag
    {
        public TagSAnime() : base("SAnime", TagType.Original, "[0-1]", "アニメーション (SAnime)", "次のアニメーションを開始します", Numbers(0, 1)) { }
    }

    public class TagSBookmark : VoiceTag
    {
        /// <summary>
        /// The full pattern puts shapeId and position where the value group would be.
        /// &lt;SBookmark12,3.5&gt; gives shape 12 at 3.5 seconds, and a fourth decimal place stops
        /// the match. With no values, the editor's input tags leave it out.
        /// </summary>
        public TagSBookmark()
            : base("SBookmark", TagType.Original, @"<SBookmark(?<shapeId>\d+?),(?<position>\d+(?:\.\d{1,3})?)>", "ブックマーク (SBookmark)",
                "図形のメディアのブックマーク位置を指定します", Array.Empty<VoiceTagValue>(), null) { }

        public int GetShapeId(string text)
        {
            // The text must hold a bookmark tag; otherwise the group is empty and int.Parse throws
            // FormatException.
            return int.Parse(Reg.Match(text).Groups["shapeId"].Value, CultureInfo.InvariantCulture);
        }

        public TimeSpan GetPosition(string text)
        {
            // Invariant culture keeps '.' as the decimal point whatever the system's culture.
            return TimeSpan.FromSeconds(double.Parse(Reg.Match(text).Groups["position"].Value, CultureInfo.InvariantCulture));
        }
    }

    public class TagBgm : VoiceTag
    {
        /// <summary>
        /// &lt;Bgm3,80,music.mp3&gt; gives 3 slides, volume 80 and file music.mp3; the lazy file
        /// group ends at the first '&gt;'.
        /// </summary>
        public TagBgm()
            : base("Bgm", TagType.Original, @"<Bgm(?<length>[0-9]{1,3}),(?<volume>[0-9]{1,3}),(?<file>.+?)>", "BGM (Bgm)",
                "スライド枚数,音量,ファイル で BGM を指定します", Array.Empty<VoiceTagValue>(), null) { }

        public bool TryGetBgmData(string text, out int length, out int volume, out string path)
        {
            var m = Reg.Match(text);
            // Without a match the outputs are 0, 0 and null, and the result is false.
            length = m.Success ? int.Parse(m.Groups["length"].Value, CultureInfo.InvariantCulture) : 0;
            volume = m.Success ? int.Parse(m.Groups["volume"].Value, CultureInfo.InvariantCulture) : 0;
            path = m.Success ? m.Groups["file"].Value : null;
            return m.Success;
        }
    }

    public class TagChapter : VoiceTag
    {
        /// <summary>
        /// The name may be empty: &lt;Chapter&gt; matches with an empty name.
        /// </summary>
        public TagChapter()
            : base("Chapter", TagType.Original, "<Chapter(?<chapterName>.*?)>", "チャプター (Chapter)", "チャプターを指定します",
                Array.Empty<VoiceTagValue>(), null) { }

        public bool TryGetName(string text, out string name)
        {
            var m = Reg.Match(text);
            name = m.Success ? m.Groups["chapterName"].Value : null;
            return m.Success;
        }
    }
}
