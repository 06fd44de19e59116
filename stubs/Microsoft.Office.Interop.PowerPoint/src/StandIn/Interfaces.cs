/*
 * Stand-in for the PowerPoint automation types (Microsoft.Office.Interop.PowerPoint,
 * Microsoft.Office.Core) that are not among the first commit's own copies under src/Microsoft:
 * the interfaces and enums the program calls, with only the members it calls. Enum values are the
 * stand-in's own; nothing here talks to PowerPoint. The classes in Model.cs implement them.
 */
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Empty here, while Office's _IMsoDispObj exposes the Application and Creator properties.
    /// </summary>
    public interface _IMsoDispObj
    {
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Collection : IEnumerable
    {
    }

    public interface EApplication_Event
    {
        event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        event EApplication_SlideShowEndEventHandler SlideShowEnd;
        event EApplication_SlideShowNextBuildEventHandler SlideShowNextBuild;
        event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        event EApplication_SlideShowOnNextEventHandler SlideShowOnNext;
        event EApplication_SlideShowOnPreviousEventHandler SlideShowOnPrevious;
    }

    public interface _Application
    {
        Presentations Presentations { get; }
    }

    /// <summary>
    /// Carries no CoClass attribute, so it cannot be instantiated, unlike PowerPoint's interop
    /// Application, which C# lets code create with new; nothing here starts PowerPoint.
    /// </summary>
    public interface Application : _Application, EApplication_Event
    {
    }

    public interface Presentations : IEnumerable
    {
        int Count { get; }
        Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue);
    }

    public interface Presentation : _Presentation
    {
    }

    public interface Slides : IEnumerable
    {
        int Count { get; }
        Slide FindBySlideID(int SlideID);
        Slide AddSlide(int Index, CustomLayout pCustomLayout);
    }

    public interface Slide : _Slide
    {
    }

    public interface Shapes : IEnumerable
    {
        Shape AddMediaObject2(string FileName, MsoTriState LinkToFile = MsoTriState.msoFalse, MsoTriState SaveWithDocument = MsoTriState.msoTrue, float Left = 0, float Top = 0, float Width = -1, float Height = -1);
        Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height);
    }

    public interface Shape
    {
        int Id { get; }
        string Name { get; }
        string Title { get; }
        MsoShapeType Type { get; }
        float Left { get; }
        float Top { get; }
        float Width { get; }
        float Height { get; }
        int ZOrderPosition { get; }
        MsoTriState HasTextFrame { get; }
        TextFrame TextFrame { get; }
        TextFrame2 TextFrame2 { get; }
        FillFormat Fill { get; }
        PpMediaType MediaType { get; }
        MediaFormat MediaFormat { get; }
        LinkFormat LinkFormat { get; }
        AnimationSettings AnimationSettings { get; }
    }

    public interface LinkFormat
    {
        string SourceFullName { get; }
    }

    public interface MediaFormat
    {
        int Length { get; }
        int StartPoint { get; }
        int EndPoint { get; }
        float Volume { get; set; }
        MediaBookmarks MediaBookmarks { get; }
        void Resample(bool TrimVideo = false, int SampleHeight = 768, int SampleWidth = 1280, int VideoFrameRate = 24, int AudioSamplingRate = 48000, int VideoBitRate = 7000000);
    }

    public interface MediaBookmarks : IEnumerable
    {
        int Count { get; }
        MediaBookmark Add(int Position, string Name);
    }

    public interface MediaBookmark
    {
        string Name { get; }
        int Position { get; }
    }

    public interface PlaySettings
    {
        MsoTriState PlayOnEntry { get; set; }
        MsoTriState PauseAnimation { get; set; }
        int StopAfterSlides { get; set; }
    }

    public interface Sequences : IEnumerable
    {
        int Count { get; }
        Sequence this[int Index] { get; }
        Sequence Add(int Index = -1);
    }

    public interface Sequence : IEnumerable
    {
        int Count { get; }
        Effect this[int Index] { get; }
        Effect AddEffect(Shape Shape, MsoAnimEffect effectId, MsoAnimateByLevel Level = MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType trigger = MsoAnimTriggerType.msoAnimTriggerOnPageClick, int Index = -1);
        Effect AddTriggerEffect(Shape pShape, MsoAnimEffect effectId, MsoAnimTriggerType trigger, Shape pTriggerShape, string bookmark = "", MsoAnimateByLevel Level = MsoAnimateByLevel.msoAnimateLevelNone);
    }

    public interface Timing
    {
        float Duration { get; set; }
        float RepeatDuration { get; }
        int RepeatCount { get; }
        float TriggerDelayTime { get; }
        MsoAnimTriggerType TriggerType { get; set; }
        string TriggerBookmark { get; }
    }

    public interface SlideShowTransition
    {
        MsoTriState AdvanceOnClick { get; set; }
        MsoTriState AdvanceOnTime { get; set; }
        float AdvanceTime { get; set; }
        MsoTriState Hidden { get; set; }
        PpEntryEffect EntryEffect { get; set; }
        float Duration { get; set; }
        PpTransitionSpeed Speed { get; set; }
        SoundEffect SoundEffect { get; }
    }

    public interface SoundEffect
    {
        PpSoundEffectType Type { get; set; }
        string Name { get; set; }
    }

    public interface SlideShowSettings
    {
        PpSlideShowType ShowType { get; set; }
        PpSlideShowAdvanceMode AdvanceMode { get; set; }
        int StartingSlide { get; set; }
        int EndingSlide { get; set; }
        PpSlideShowRangeType RangeType { get; set; }
        MsoTriState ShowMediaControls { get; set; }
        MsoTriState LoopUntilStopped { get; set; }
        SlideShowWindow Run();
    }

    public interface SlideShowWindow
    {
        SlideShowView View { get; }
        Presentation Presentation { get; }
        int HWND { get; }
        void Activate();
    }

    public interface SlideShowView
    {
        PpSlideShowState State { get; set; }
        Slide Slide { get; }
        Slide LastSlideViewed { get; }
        void Next();
        void Previous();
        void GotoClick(int Index);
        int GetClickIndex();
        int GetClickCount();
        void Exit();
        Player Player(int ShapeId);
    }

    public interface Player
    {
        int CurrentPosition { get; }
        PpPlayerState State { get; }
    }

    public interface PageSetup
    {
        float SlideWidth { get; }
        float SlideHeight { get; }
    }

    public interface Master
    {
        CustomLayouts CustomLayouts { get; }
    }

    public interface CustomLayout
    {
    }

    public enum MsoAnimTextUnitEffect { msoAnimTextUnitEffectMixed = -1, msoAnimTextUnitEffectByParagraph = 0, msoAnimTextUnitEffectByCharacter = 1, msoAnimTextUnitEffectByWord = 2 }
    public enum MsoAnimTriggerType { msoAnimTriggerMixed = -1, msoAnimTriggerNone = 0, msoAnimTriggerOnPageClick = 1, msoAnimTriggerWithPrevious = 2, msoAnimTriggerAfterPrevious = 3, msoAnimTriggerOnShapeClick = 4, msoAnimTriggerOnMediaBookmark = 5 }
    /// <summary>
    /// PowerPoint's MsoAnimateByLevel also names the text and chart levels, but only
    /// msoAnimateLevelNone (0) exists here.
    /// </summary>
    public enum MsoAnimateByLevel { msoAnimateLevelNone = 0 }
    public enum PpAutoSize { ppAutoSizeMixed = -2, ppAutoSizeNone = 0, ppAutoSizeShapeToFitText = 1 }
    /// <summary>
    /// PowerPoint defines many more entry effects, among them ppEffectMixed (-2), so only these
    /// nine values carry a name here.
    /// </summary>
    public enum PpEntryEffect { ppEffectNone = 0, ppEffectUncoverLeft = 2049, ppEffectUncoverUp = 2050, ppEffectUncoverRight = 2051, ppEffectUncoverDown = 2052, ppEffectUncoverLeftUp = 2053, ppEffectUncoverRightUp = 2054, ppEffectUncoverLeftDown = 2055, ppEffectUncoverRightDown = 2056 }
    public enum PpMediaTaskStatus { ppMediaTaskStatusNone = 0, ppMediaTaskStatusInProgress = 1, ppMediaTaskStatusQueued = 2, ppMediaTaskStatusDone = 3, ppMediaTaskStatusFailed = 4 }
    public enum PpMediaType { ppMediaTypeMixed = -2, ppMediaTypeOther = 1, ppMediaTypeSound = 2, ppMediaTypeMovie = 3 }
    public enum PpPlayerState { ppPlaying = 0, ppPaused = 1, ppStopped = 2, ppNotReady = 3 }
    public enum PpSaveAsFileType { ppSaveAsDefault = 11, ppSaveAsOpenXMLPresentation = 24, ppSaveAsOpenXMLShow = 28 }
    public enum PpSlideShowAdvanceMode { ppSlideShowManualAdvance = 1, ppSlideShowUseSlideTimings = 2 }
    /// <summary>
    /// PowerPoint also has ppShowNamedSlideShow (3), which has no member here.
    /// </summary>
    public enum PpSlideShowRangeType { ppShowAll = 1, ppShowSlideRange = 2 }
    /// <summary>
    /// PowerPoint also uses 3 and 4 for the black-screen and white-screen states, and neither has a
    /// member here.
    /// </summary>
    public enum PpSlideShowState { ppSlideShowRunning = 1, ppSlideShowPaused = 2, ppSlideShowDone = 5 }
    public enum PpSlideShowType { ppShowTypeSpeaker = 1, ppShowTypeWindow = 2, ppShowTypeKiosk = 3, ppShowTypeWindow2 = 4 }
    /// <summary>
    /// PowerPoint also has ppSoundStopPrevious (1) and ppSoundEffectsMixed (-2), which are left out
    /// here.
    /// </summary>
    public enum PpSoundEffectType { ppSoundNone = 0, ppSoundFile = 2 }
    /// <summary>
    /// PowerPoint also has ppTransitionSpeedSlow (1) and ppTransitionSpeedMixed (-2), which have no
    /// member here.
    /// </summary>
    public enum PpTransitionSpeed { ppTransitionSpeedMedium = 2, ppTransitionSpeedFast = 3 }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Members are numbered alphabetically from 1 here, but PowerPoint's own enum uses another
    /// order, with msoAnimEffectCustom as 0 and msoAnimEffectFly as 2. The same member therefore
    /// has a different number in the two, and a stored number does not carry over.
    /// </summary>
    public enum MsoAnimEffect
    {
        msoAnimEffectAppear = 1,
        msoAnimEffectArcUp = 2,
        msoAnimEffectAscend = 3,
        msoAnimEffectBlast = 4,
        msoAnimEffectBlinds = 5,
        msoAnimEffectBoldFlash = 6,
        msoAnimEffectBoldReveal = 7,
        msoAnimEffectBoomerang = 8,
        msoAnimEffectBounce = 9,
        msoAnimEffectBox = 10,
        msoAnimEffectBrushOnColor = 11,
        msoAnimEffectBrushOnUnderline = 12,
        msoAnimEffectCenterRevolve = 13,
        msoAnimEffectChangeFillColor = 14,
        msoAnimEffectChangeFont = 15,
        msoAnimEffectChangeFontColor = 16,
        msoAnimEffectChangeFontSize = 17,
        msoAnimEffectChangeFontStyle = 18,
        msoAnimEffectChangeLineColor = 19,
        msoAnimEffectCheckerboard = 20,
        msoAnimEffectCircle = 21,
        msoAnimEffectColorBlend = 22,
        msoAnimEffectColorReveal = 23,
        msoAnimEffectColorWave = 24,
        msoAnimEffectComplementaryColor = 25,
        msoAnimEffectComplementaryColor2 = 26,
        msoAnimEffectContrastingColor = 27,
        msoAnimEffectCrawl = 28,
        msoAnimEffectCredits = 29,
        msoAnimEffectCustom = 30,
        msoAnimEffectDarken = 31,
        msoAnimEffectDesaturate = 32,
        msoAnimEffectDescend = 33,
        msoAnimEffectDiamond = 34,
        msoAnimEffectDissolve = 35,
        msoAnimEffectEaseIn = 36,
        msoAnimEffectExpand = 37,
        msoAnimEffectFade = 38,
        msoAnimEffectFadedSwivel = 39,
        msoAnimEffectFadedZoom = 40,
        msoAnimEffectFlashBulb = 41,
        msoAnimEffectFlashOnce = 42,
        msoAnimEffectFlicker = 43,
        msoAnimEffectFlip = 44,
        msoAnimEffectFloat = 45,
        msoAnimEffectFly = 46,
        msoAnimEffectFold = 47,
        msoAnimEffectGlide = 48,
        msoAnimEffectGrowAndTurn = 49,
        msoAnimEffectGrowShrink = 50,
        msoAnimEffectGrowWithColor = 51,
        msoAnimEffectLightSpeed = 52,
        msoAnimEffectLighten = 53,
        msoAnimEffectMediaPause = 54,
        msoAnimEffectMediaPlay = 55,
        msoAnimEffectMediaPlayFromBookmark = 56,
        msoAnimEffectMediaStop = 57,
        msoAnimEffectPath4PointStar = 58,
        msoAnimEffectPath5PointStar = 59,
        msoAnimEffectPath6PointStar = 60,
        msoAnimEffectPath8PointStar = 61,
        msoAnimEffectPathArcDown = 62,
        msoAnimEffectPathArcLeft = 63,
        msoAnimEffectPathArcRight = 64,
        msoAnimEffectPathArcUp = 65,
        msoAnimEffectPathBean = 66,
        msoAnimEffectPathBounceLeft = 67,
        msoAnimEffectPathBounceRight = 68,
        msoAnimEffectPathBuzzsaw = 69,
        msoAnimEffectPathCircle = 70,
        msoAnimEffectPathCrescentMoon = 71,
        msoAnimEffectPathCurvedSquare = 72,
        msoAnimEffectPathCurvedX = 73,
        msoAnimEffectPathCurvyLeft = 74,
        msoAnimEffectPathCurvyRight = 75,
        msoAnimEffectPathCurvyStar = 76,
        msoAnimEffectPathDecayingWave = 77,
        msoAnimEffectPathDiagonalDownRight = 78,
        msoAnimEffectPathDiagonalUpRight = 79,
        msoAnimEffectPathDiamond = 80,
        msoAnimEffectPathDown = 81,
        msoAnimEffectPathEqualTriangle = 82,
        msoAnimEffectPathFigure8Four = 83,
        msoAnimEffectPathFootball = 84,
        msoAnimEffectPathFunnel = 85,
        msoAnimEffectPathHeart = 86,
        msoAnimEffectPathHeartbeat = 87,
        msoAnimEffectPathHexagon = 88,
        msoAnimEffectPathHorizontalFigure8 = 89,
        msoAnimEffectPathInvertedSquare = 90,
        msoAnimEffectPathInvertedTriangle = 91,
        msoAnimEffectPathLeft = 92,
        msoAnimEffectPathLoopdeLoop = 93,
        msoAnimEffectPathNeutron = 94,
        msoAnimEffectPathOctagon = 95,
        msoAnimEffectPathParallelogram = 96,
        msoAnimEffectPathPeanut = 97,
        msoAnimEffectPathPentagon = 98,
        msoAnimEffectPathPlus = 99,
        msoAnimEffectPathPointyStar = 100,
        msoAnimEffectPathRight = 101,
        msoAnimEffectPathRightTriangle = 102,
        msoAnimEffectPathSCurve1 = 103,
        msoAnimEffectPathSCurve2 = 104,
        msoAnimEffectPathSineWave = 105,
        msoAnimEffectPathSpiralLeft = 106,
        msoAnimEffectPathSpiralRight = 107,
        msoAnimEffectPathSpring = 108,
        msoAnimEffectPathSquare = 109,
        msoAnimEffectPathStairsDown = 110,
        msoAnimEffectPathSwoosh = 111,
        msoAnimEffectPathTeardrop = 112,
        msoAnimEffectPathTrapezoid = 113,
        msoAnimEffectPathTurnDown = 114,
        msoAnimEffectPathTurnRight = 115,
        msoAnimEffectPathTurnUp = 116,
        msoAnimEffectPathTurnUpRight = 117,
        msoAnimEffectPathUp = 118,
        msoAnimEffectPathVerticalFigure8 = 119,
        msoAnimEffectPathWave = 120,
        msoAnimEffectPathZigzag = 121,
        msoAnimEffectPeek = 122,
        msoAnimEffectPinwheel = 123,
        msoAnimEffectPlus = 124,
        msoAnimEffectRandomBars = 125,
        msoAnimEffectRandomEffects = 126,
        msoAnimEffectRiseUp = 127,
        msoAnimEffectShimmer = 128,
        msoAnimEffectSling = 129,
        msoAnimEffectSpin = 130,
        msoAnimEffectSpinner = 131,
        msoAnimEffectSpiral = 132,
        msoAnimEffectSplit = 133,
        msoAnimEffectStretch = 134,
        msoAnimEffectStretchy = 135,
        msoAnimEffectStrips = 136,
        msoAnimEffectStyleEmphasis = 137,
        msoAnimEffectSwish = 138,
        msoAnimEffectSwivel = 139,
        msoAnimEffectTeeter = 140,
        msoAnimEffectThinLine = 141,
        msoAnimEffectTransparency = 142,
        msoAnimEffectUnfold = 143,
        msoAnimEffectVerticalGrow = 144,
        msoAnimEffectWave = 145,
        msoAnimEffectWedge = 146,
        msoAnimEffectWheel = 147,
        msoAnimEffectWhip = 148,
        msoAnimEffectWipe = 149,
        msoAnimEffectZip = 150,
        msoAnimEffectZoom = 151
    }
}
