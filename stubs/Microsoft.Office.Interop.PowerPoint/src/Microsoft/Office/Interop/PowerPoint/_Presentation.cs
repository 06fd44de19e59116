/*
 * Declares the PowerPoint presentation COM interface with the members used to reach slides,
 * master, page setup and slide show settings, to save, protect and close the file, and to export
 * it as a video. Each member maps to the COM object by its DispId, and the default parameter
 * values in SaveAs, SaveCopyAs and CreateVideo apply whenever a caller passes nothing for them.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("9149349D-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    [ComImport]
    public interface _Presentation
    {
        [DispId(2003)]
        Master SlideMaster { [DispId(2003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2011)]
        Slides Slides { [DispId(2011), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2012)]
        PageSetup PageSetup { [DispId(2012), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2015)]
        SlideShowSettings SlideShowSettings { [DispId(2015), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2023)]
        MsoTriState ReadOnly { [DispId(2023), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2024)]
        string FullName { [DispId(2024), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Saved reports whether the presentation has unsaved changes, and setting it to msoTrue
        /// marks the presentation as unchanged.
        /// </summary>
        [DispId(2027)]
        MsoTriState Saved { [DispId(2027), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2027), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(2035), MethodImpl(MethodImplOptions.InternalCall)]
        void Save();
        [DispId(2036), MethodImpl(MethodImplOptions.InternalCall)]
        void SaveAs([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, [In] MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        /// <summary>
        /// SaveCopyAs writes a copy to FileName, but unlike SaveAs it leaves the open
        /// presentation's path and FullName as they were.
        /// </summary>
        [DispId(2037), MethodImpl(MethodImplOptions.InternalCall)]
        void SaveCopyAs([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, [In] MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        [DispId(2039), MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
        [DispId(2047)]
        SlideShowWindow SlideShowWindow { [DispId(2047), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2078)]
        bool PasswordEncryptionFileProperties { [DispId(2078), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Password is the password needed to open the file and WritePassword is the one needed to
        /// modify it; both are passed as BSTR strings.
        /// </summary>
        [DispId(2080)]
        string Password { [DispId(2080), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(2080), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2081)]
        string WritePassword { [DispId(2081), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(2081), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2104)]
        bool Final { [DispId(2104), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2104), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// CreateVideo returns before the video is finished, so callers poll CreateVideoStatus to
        /// follow the export, and a done or failed PpMediaTaskStatus ends the wait.
        /// </summary>
        [DispId(2122)]
        PpMediaTaskStatus CreateVideoStatus { [DispId(2122), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// By default the export uses timings and narrations, gives slides without timings 5
        /// seconds each, and writes output 720 pixels high at 30 frames per second with quality 85
        /// on a 1 to 100 scale.
        /// </summary>
        [DispId(2123), MethodImpl(MethodImplOptions.InternalCall)]
        void CreateVideo([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] bool UseTimingsAndNarrations = true, [In] int DefaultSlideDuration = 5, [In] int VertResolution = 720, [In] int FramesPerSecond = 30, [In] int Quality = 85);
    }
}
