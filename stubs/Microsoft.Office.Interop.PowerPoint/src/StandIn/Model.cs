/*
 * Stand-in for PowerPoint itself: in-memory objects behind the automation interfaces, holding what
 * the program puts in and reads back (slides, shapes, effects and sequences, media bookmarks,
 * slide show settings). Presentations are read from and written to real .pptx files
 * through PackageIO. Nothing is rendered or played: Export and CreateVideo fail, a slide show only
 * moves its position when told to, and media players stay at position 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            Presentations = new PresentationsImpl(this);
        }

        public Presentations Presentations { get; }

        public event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;
        public event EApplication_SlideShowNextBuildEventHandler SlideShowNextBuild;
        public event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        public event EApplication_SlideShowOnNextEventHandler SlideShowOnNext;
        public event EApplication_SlideShowOnPreviousEventHandler SlideShowOnPrevious;

        internal void OnBegin(SlideShowWindow w) => SlideShowBegin?.Invoke(w);
        internal void OnEnd(Presentation p) => SlideShowEnd?.Invoke(p);
        internal void OnNextBuild(SlideShowWindow w) => SlideShowNextBuild?.Invoke(w);
        internal void OnNextSlide(SlideShowWindow w) => SlideShowNextSlide?.Invoke(w);
        internal void OnNext(SlideShowWindow w) => SlideShowOnNext?.Invoke(w);
        internal void OnPrevious(SlideShowWindow w) => SlideShowOnPrevious?.Invoke(w);
    }

    class PresentationsImpl : Presentations
    {
        readonly ApplicationClass _app;
        internal readonly List<PresentationImpl> List = new List<PresentationImpl>();

        public PresentationsImpl(ApplicationClass app) => _app = app;

        public int Count => List.Count;

        /// <summary>
        /// Untitled and WithWindow are ignored here and FullName is always the full path of the
        /// file. In PowerPoint, Untitled set to msoTrue opens the file as an untitled copy.
        /// </summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            var p = new PresentationImpl(_app, Path.GetFullPath(FileName), ReadOnly == MsoTriState.msoTrue);
            PackageIO.Load(p);
            List.Add(p);
            return p;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    class PresentationImpl : Presentation
    {
        internal readonly ApplicationClass App;
        internal readonly SlidesImpl SlideList;
        internal byte[] Package;
        internal SlideShowWindowImpl Window;

        public PresentationImpl(ApplicationClass app, string fullName, bool readOnly)
        {
            App = app;
            FullName = fullName;
            ReadOnly = readOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            SlideList = new SlidesImpl(this);
            SlideShowSettings = new SlideShowSettingsImpl(this);
        }

        public Master SlideMaster { get; } = new MasterImpl();
        public Slides Slides => SlideList;
        public PageSetup PageSetup { get; internal set; }
        public SlideShowSettings SlideShowSettings { get; }
        public MsoTriState ReadOnly { get; }
        public string FullName { get; private set; }
        public MsoTriState Saved { get; set; } = MsoTriState.msoTrue;
        public SlideShowWindow SlideShowWindow => Window;
        public bool PasswordEncryptionFileProperties => false;
        public string Password { get; set; } = "";
        public string WritePassword { get; set; } = "";
        public bool Final { get; set; }
        public PpMediaTaskStatus CreateVideoStatus { get; private set; }

        public void Save() => SaveAs(FullName);

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            SaveCopyAs(FileName, FileFormat, EmbedTrueTypeFonts);
            Package = File.ReadAllBytes(FileName);
            SlideList.List.SelectMany(x => x.ShapeList.List).ToList().ForEach(x => x.Added = false);
            FullName = Path.GetFullPath(FileName);
            Saved = MsoTriState.msoTrue;
        }

        /// <summary>
        /// EmbedTrueTypeFonts is ignored, and every FileFormat except ppSaveAsOpenXMLShow is
        /// written as a .pptx package. PowerPoint converts to the format asked for, such as PDF or
        /// .ppt.
        /// </summary>
        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            if (!string.IsNullOrEmpty(Password) || !string.IsNullOrEmpty(WritePassword))
            {
                throw new NotSupportedException("The PowerPoint stand-in cannot encrypt a file with a password.");
            }

            PackageIO.Save(this, FileName, FileFormat == PpSaveAsFileType.ppSaveAsOpenXMLShow);
        }

        public void Close()
        {
            Window?.View.Exit();
            ((PresentationsImpl)App.Presentations).List.Remove(this);
        }

        // The stand-in renders nothing, so a video export always ends as failed.
        public void CreateVideo(string FileName, bool UseTimingsAndNarrations = true, int DefaultSlideDuration = 5, int VertResolution = 720, int FramesPerSecond = 30, int Quality = 85)
        {
            CreateVideoStatus = PpMediaTaskStatus.ppMediaTaskStatusFailed;
        }
    }

    class MasterImpl : Master
    {
        public CustomLayouts CustomLayouts { get; } = new CustomLayoutsImpl();
    }

    class CustomLayoutsImpl : CustomLayouts
    {
        readonly List<CustomLayout> _list = new List<CustomLayout>();
        public int Count => _list.Count;

        public CustomLayout Add(int Index)
        {
            var layout = new CustomLayoutImpl();
            _list.Insert(Math.Min(Math.Max(Index - 1, 0), _list.Count), layout);
            return layout;
        }

        public IEnumerator GetEnumerator() => _list.GetEnumerator();
    }

    class CustomLayoutImpl : CustomLayout
    {
    }

    class PageSetupImpl : PageSetup
    {
        public float SlideWidth { get; set; } = 720f;
        public float SlideHeight { get; set; } = 540f;
    }

    class SlidesImpl : Slides
    {
        readonly PresentationImpl _presentation;
        internal readonly List<SlideImpl> List = new List<SlideImpl>();

        public SlidesImpl(PresentationImpl presentation) => _presentation = presentation;

        public int Count => List.Count;

        public Slide FindBySlideID(int SlideID) => List.FirstOrDefault(x => x.SlideID == SlideID);

        /// <summary>
        /// pCustomLayout is ignored here and Saved is left unchanged. PowerPoint builds the slide
        /// on the given layout and marks the presentation as changed.
        /// </summary>
        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            var slide = new SlideImpl(_presentation, List.Count == 0 ? 256 : List.Max(x => x.SlideID) + 1);
            List.Insert(Math.Min(Math.Max(Index - 1, 0), List.Count), slide);
            return slide;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    class SlideImpl : Slide
    {
        internal readonly PresentationImpl Presentation;
        internal readonly ShapesImpl ShapeList;
        internal string PartUri;

        public SlideImpl(PresentationImpl presentation, int slideId)
        {
            Presentation = presentation;
            SlideID = slideId;
            ShapeList = new ShapesImpl(this);
            TimeLine = new TimeLineImpl();
        }

        public object Parent => Presentation;
        public Shapes Shapes => ShapeList;
        public SlideShowTransition SlideShowTransition { get; } = new SlideShowTransitionImpl();
        public int SlideID { get; }
        public int SlideIndex => Presentation.SlideList.List.IndexOf(this) + 1;
        /// <summary>
        /// SlideNumber always equals SlideIndex here. In PowerPoint the numbering starts from
        /// PageSetup.FirstSlideNumber.
        /// </summary>
        public int SlideNumber => SlideIndex;
        public TimeLine TimeLine { get; }

        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            throw new NotSupportedException("The PowerPoint stand-in does not render slides.");
        }
    }

    class SlideShowTransitionImpl : SlideShowTransition
    {
        public MsoTriState AdvanceOnClick { get; set; } = MsoTriState.msoTrue;
        public MsoTriState AdvanceOnTime { get; set; } = MsoTriState.msoFalse;
        public float AdvanceTime { get; set; }
        public MsoTriState Hidden { get; set; } = MsoTriState.msoFalse;
        public PpEntryEffect EntryEffect { get; set; } = PpEntryEffect.ppEffectNone;
        public float Duration { get; set; }
        public PpTransitionSpeed Speed { get; set; } = PpTransitionSpeed.ppTransitionSpeedMedium;
        public SoundEffect SoundEffect { get; } = new SoundEffectImpl();
    }

    class SoundEffectImpl : SoundEffect
    {
        public PpSoundEffectType Type { get; set; } = PpSoundEffectType.ppSoundNone;
        public string Name { get; set; } = "";
    }

    class ShapesImpl : Shapes
    {
        readonly SlideImpl _slide;
        internal readonly List<ShapeImpl> List = new List<ShapeImpl>();

        public ShapesImpl(SlideImpl slide) => _slide = slide;

        internal int NextId() => List.Count == 0 ? 2 : List.Max(x => x.Id) + 1;

        internal ShapeImpl Add(ShapeImpl shape)
        {
            shape.Added = true;
            List.Add(shape);
            shape.ZOrderPosition = List.Count;
            _slide.Presentation.Saved = MsoTriState.msoFalse;
            return shape;
        }

        /// <summary>
        /// LinkToFile and SaveWithDocument are ignored, so the media is embedded when the
        /// presentation is saved. A width or height below 0 becomes 48 points here, where
        /// PowerPoint uses the media's own size.
        /// </summary>
        public Shape AddMediaObject2(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("Media file not found.", FileName);
            }

            var ext = Path.GetExtension(FileName).ToLowerInvariant();
            var sound = new[] { ".wav", ".mp3", ".wma", ".m4a", ".aac", ".mid" }.Contains(ext);
            var id = NextId();
            var shape = new ShapeImpl(id, Path.GetFileNameWithoutExtension(FileName), MsoShapeType.msoMedia, Left, Top, Width < 0 ? 48 : Width, Height < 0 ? 48 : Height)
            {
                MediaType = sound ? PpMediaType.ppMediaTypeSound : PpMediaType.ppMediaTypeMovie,
                MediaFile = Path.GetFullPath(FileName),
            };
            shape.Media.Length = MediaLength(FileName, ext);
            return Add(shape);
        }

        // The length in ms of the media formats NAudio.Core reads; the others stay 0.
        static int MediaLength(string fileName, string ext)
        {
            if (ext != ".wav") return 0;
            using (var reader = new NAudio.Wave.WaveFileReader(fileName))
            {
                return (int)reader.TotalTime.TotalMilliseconds;
            }
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            var id = NextId();
            var shape = new ShapeImpl(id, "TextBox " + (id - 1), MsoShapeType.msoTextBox, Left, Top, Width, Height);
            shape.Frame.Orientation = Orientation;
            return Add(shape);
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    class ShapeImpl : Shape, LinkFormat
    {
        internal readonly TextFrameImpl Frame;
        internal string MediaFile;
        internal MediaFormatImpl Media;
        internal bool Added;

        public ShapeImpl(int id, string name, MsoShapeType type, float left, float top, float width, float height)
        {
            Id = id;
            Name = name;
            Type = type;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            Frame = new TextFrameImpl(this);
            AnimationSettings = new AnimationSettingsImpl();
            Media = new MediaFormatImpl();
        }

        internal string Text { get; set; } = "";

        public int Id { get; }
        public string Name { get; }
        public string Title { get; internal set; } = "";
        public MsoShapeType Type { get; }
        public float Left { get; }
        public float Top { get; }
        public float Width { get; }
        public float Height { get; }
        public int ZOrderPosition { get; internal set; }
        public MsoTriState HasTextFrame => Type == MsoShapeType.msoMedia || Type == MsoShapeType.msoPicture ? MsoTriState.msoFalse : MsoTriState.msoTrue;
        public TextFrame TextFrame => Frame;
        public TextFrame2 TextFrame2 => Frame;
        public FillFormat Fill { get; } = new FillFormatImpl();
        public PpMediaType MediaType { get; internal set; } = PpMediaType.ppMediaTypeMixed;
        public MediaFormat MediaFormat => Type == MsoShapeType.msoMedia ? Media : null;
        public LinkFormat LinkFormat => this;
        public AnimationSettings AnimationSettings { get; }
        public string SourceFullName => MediaFile;
    }

    class TextFrameImpl : TextFrame, TextFrame2, TextRange, TextRange2
    {
        readonly ShapeImpl _shape;

        public TextFrameImpl(ShapeImpl shape) => _shape = shape;

        public MsoTextOrientation Orientation { get; set; } = MsoTextOrientation.msoTextOrientationHorizontal;
        public MsoTriState HasText => string.IsNullOrEmpty(_shape.Text) ? MsoTriState.msoFalse : MsoTriState.msoTrue;
        public MsoHorizontalAnchor HorizontalAnchor { get; set; } = MsoHorizontalAnchor.msoAnchorNone;
        public MsoVerticalAnchor VerticalAnchor { get; set; } = MsoVerticalAnchor.msoAnchorTop;
        public PpAutoSize AutoSize { get; set; } = PpAutoSize.ppAutoSizeNone;
        public MsoTriState WordWrap { get; set; } = MsoTriState.msoTrue;
        public string Text { get => _shape.Text; set => _shape.Text = value ?? ""; }
        public Font Font { get; } = new FontImpl();
        public float BoundLeft => _shape.Left;
        public float BoundTop => _shape.Top;

        TextRange TextFrame.TextRange => this;
        TextRange2 TextFrame2.TextRange => this;

        public IEnumerator GetEnumerator() => Enumerable.Empty<object>().GetEnumerator();
    }

    class FontImpl : Font
    {
        public ColorFormat Color { get; } = new ColorFormatImpl();
        public MsoTriState Bold { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Italic { get; set; } = MsoTriState.msoFalse;
        public float Size { get; set; } = 18f;
        public string Name { get; set; } = "";
        public string NameFarEast { get; set; } = "";
        public string NameAscii { get; set; } = "";
    }

    class ColorFormatImpl : ColorFormat
    {
        public int RGB { get; set; }
    }

    class FillFormatImpl : FillFormat
    {
        public bool IsSolid { get; private set; }
        public void Solid() => IsSolid = true;
        public ColorFormat ForeColor { get; set; } = new ColorFormatImpl();
        public float Transparency { get; set; }
    }

    class MediaFormatImpl : MediaFormat, MediaBookmarks
    {
        readonly List<MediaBookmarkImpl> _bookmarks = new List<MediaBookmarkImpl>();

        public int Length { get; internal set; }
        public int StartPoint { get; internal set; }
        public int EndPoint { get; internal set; }
        public float Volume { get; set; } = 1f;
        public MediaBookmarks MediaBookmarks => this;
        int MediaBookmarks.Count => _bookmarks.Count;

        // Resampling re-encodes the media inside PowerPoint; the stand-in keeps the media as it is.
        public void Resample(bool TrimVideo, int SampleHeight, int SampleWidth, int VideoFrameRate, int AudioSamplingRate, int VideoBitRate)
        {
        }

        public MediaBookmark Add(int Position, string Name)
        {
            var bookmark = new MediaBookmarkImpl(Name, Position);
            _bookmarks.Add(bookmark);
            _bookmarks.Sort((a, b) => a.Position.CompareTo(b.Position));
            return bookmark;
        }

        public IEnumerator GetEnumerator() => _bookmarks.ToList().GetEnumerator();
    }

    class MediaBookmarkImpl : MediaBookmark
    {
        public MediaBookmarkImpl(string name, int position)
        {
            Name = name;
            Position = position;
        }

        public string Name { get; }
        public int Position { get; }
    }

    class AnimationSettingsImpl : AnimationSettings
    {
        public PlaySettings PlaySettings { get; } = new PlaySettingsImpl();
    }

    class PlaySettingsImpl : PlaySettings
    {
        public MsoTriState PlayOnEntry { get; set; } = MsoTriState.msoFalse;
        public MsoTriState PauseAnimation { get; set; } = MsoTriState.msoTrue;
        public int StopAfterSlides { get; set; } = 1;
    }

    class TimeLineImpl : TimeLine
    {
        public Sequence MainSequence { get; } = new SequenceImpl();
        public Sequences InteractiveSequences { get; } = new SequencesImpl();
    }

    class SequencesImpl : Sequences
    {
        readonly List<SequenceImpl> _list = new List<SequenceImpl>();

        public int Count => _list.Count;
        public Sequence this[int Index] => _list[Index - 1];

        public Sequence Add(int Index = -1)
        {
            var s = new SequenceImpl();
            _list.Insert(Index < 1 || Index > _list.Count ? _list.Count : Index - 1, s);
            return s;
        }

        public IEnumerator GetEnumerator() => _list.ToList().GetEnumerator();
    }

    class SequenceImpl : Sequence
    {
        internal readonly List<EffectImpl> List = new List<EffectImpl>();

        public int Count => List.Count;
        public Effect this[int Index] => List[Index - 1];

        internal EffectImpl Insert(EffectImpl effect, int index)
        {
            List.Insert(index < 1 || index > List.Count ? List.Count : index - 1, effect);
            return effect;
        }

        /// <summary>
        /// Level is ignored, so no effect is split by text level as it would be in PowerPoint.
        /// </summary>
        public Effect AddEffect(Shape Shape, MsoAnimEffect effectId, MsoAnimateByLevel Level, MsoAnimTriggerType trigger, int Index)
        {
            return Insert(new EffectImpl(this, Shape, effectId, trigger, null), Index);
        }

        /// <summary>
        /// pTriggerShape and Level are not kept, and the effect is always appended to this
        /// sequence. PowerPoint ties the effect to the trigger shape or to the named bookmark.
        /// </summary>
        public Effect AddTriggerEffect(Shape pShape, MsoAnimEffect effectId, MsoAnimTriggerType trigger, Shape pTriggerShape, string bookmark, MsoAnimateByLevel Level)
        {
            return Insert(new EffectImpl(this, pShape, effectId, trigger, bookmark), -1);
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    class EffectImpl : Effect, EffectInformation, Timing
    {
        readonly SequenceImpl _sequence;

        public EffectImpl(SequenceImpl sequence, Shape shape, MsoAnimEffect type, MsoAnimTriggerType trigger, string bookmark)
        {
            _sequence = sequence;
            Shape = shape;
            EffectType = type;
            TriggerType = trigger;
            TriggerBookmark = bookmark ?? "";
            Duration = type == MsoAnimEffect.msoAnimEffectAppear ? 0.001f
                : type == MsoAnimEffect.msoAnimEffectMediaPlay && shape?.MediaFormat?.Length > 0 ? shape.MediaFormat.Length / 1000f : 0.5f;
        }

        public Shape Shape { get; set; }
        public MsoAnimEffect EffectType { get; set; }
        public MsoTriState Exit { get; set; } = MsoTriState.msoFalse;
        public int Index => _sequence.List.IndexOf(this) + 1;
        public Timing Timing => this;
        public EffectInformation EffectInformation => this;
        public int TextRangeLength => Shape is ShapeImpl s ? s.Text.Length : 0;
        public string DisplayName => $"{Shape?.Name}: {EffectType}";
        public PlaySettings PlaySettings => Shape?.AnimationSettings.PlaySettings;
        public MsoAnimTextUnitEffect TextUnitEffect => MsoAnimTextUnitEffect.msoAnimTextUnitEffectByParagraph;

        public float Duration { get; set; }
        /// <summary>
        /// RepeatDuration, RepeatCount and TriggerDelayTime are fixed values that are neither read
        /// from the file nor settable. PowerPoint reports each effect's own timing.
        /// </summary>
        public float RepeatDuration => 0f;
        public int RepeatCount => 1;
        public float TriggerDelayTime => 0f;
        public MsoAnimTriggerType TriggerType { get; set; }
        public string TriggerBookmark { get; }

        public void MoveTo(int toPos)
        {
            _sequence.List.Remove(this);
            _sequence.Insert(this, toPos);
        }

        public void MoveAfter(Effect Effect)
        {
            _sequence.List.Remove(this);
            var after = _sequence.List.IndexOf(Effect as EffectImpl);
            _sequence.List.Insert(after < 0 ? _sequence.List.Count : after + 1, this);
        }
    }
}
