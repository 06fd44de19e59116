/*
 * Declares Office shape enums and a TextRange2 exposing only Text, BoundLeft and BoundTop, whereas
 * Office's TextRange2 also offers members such as Font and Paragraphs.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoHorizontalAnchor")]
    public enum MsoHorizontalAnchor
    {
        msoHorizontalAnchorMixed = -2,

        msoAnchorNone = 1,

        msoAnchorCenter = 2,
    }

    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoShapeType")]
    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2,

        msoAutoShape = 1,

        msoCallout = 2,

        msoChart = 3,

        msoComment = 4,

        msoFreeform = 5,

        msoGroup = 6,

        msoEmbeddedOLEObject = 7,

        msoFormControl = 8,

        msoLine = 9,

        msoLinkedOLEObject = 10,

        msoLinkedPicture = 11,

        msoOLEControlObject = 12,

        msoPicture = 13,

        msoPlaceholder = 14,

        msoTextEffect = 15,

        msoMedia = 16,

        msoTextBox = 17,

        msoScriptAnchor = 18,

        msoTable = 19,

        msoCanvas = 20,

        msoDiagram = 21,

        msoInk = 22,

        msoInkComment = 23,

        msoSmartArt = 24,

        msoSlicer = 25,

        msoWebVideo = 26,
    }

    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTextOrientation")]
    public enum MsoTextOrientation
    {
        msoTextOrientationMixed = -2,

        msoTextOrientationHorizontal = 1,

        msoTextOrientationUpward = 2,

        msoTextOrientationDownward = 3,

        msoTextOrientationVerticalFarEast = 4,

        msoTextOrientationVertical = 5,

        msoTextOrientationHorizontalRotatedFarEast = 6,
    }

    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState
    {
        msoTrue = -1,

        msoFalse = 0,

        msoCTrue = 1,

        msoTriStateToggle = -3,

        msoTriStateMixed = -2,
    }

    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoVerticalAnchor")]
    public enum MsoVerticalAnchor
    {
        msoVerticalAnchorMixed = -2,

        msoAnchorTop = 1,

        msoAnchorTopBaseline = 2,

        msoAnchorMiddle = 3,

        msoAnchorBottom = 4,

        msoAnchorBottomBaseLine = 5,
    }

    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Text")]
    [Guid("000C0397-0000-0000-C000-000000000046")]
    public interface TextRange2 : _IMsoDispObj, System.Collections.IEnumerable
    {
        [DispId(0)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(14)]
        float BoundLeft { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(14)] get; }

        [DispId(15)]
        float BoundTop { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(15)] get; }
    }
}
