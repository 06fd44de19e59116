/*
 * Declares the delegate shapes for the engine's user-dictionary exports: opening and closing a
 * dictionary file, and registering, deleting, getting, listing and counting entries. An entry is a
 * ptnMidasi array and a ptnYomi array of 16-bit units. The plain, Ex, 2 and Ex2 variants differ in
 * whether lengths travel as IntPtr sizes and whether an iLanguageID is passed in or written back.
 * HitVoiceV4Dll treats the five 2-series exports as optional.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable CA1401 // P/Invokes は COM で表示する必要があります

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    /// <summary>
    /// This delegate and HVDicClose have no access modifier, so they are internal by default, like
    /// the delegates marked internal explicitly.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    delegate HitVoiceV4Result HVDicOpen(string dicFilePath);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    delegate HitVoiceV4Result HVDicClose();

    /// <summary>
    /// Each array is followed by its size as an IntPtr, which is 4 bytes wide in a 32-bit process
    /// and 8 in a 64-bit one. An int count therefore has to be converted explicitly, for example
    /// (IntPtr)n.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVDicRegWord(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnMidasi, IntPtr iMSize,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnYomi, IntPtr iYSize);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVDicDelWord(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnMidasi, IntPtr iMSize);

    /// <summary>
    /// These arrays carry no in modifier, and ushort arrays are blittable. The marshaller pins
    /// them, so anything the engine writes into them is visible to the caller after the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVDicGetWord(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnMidasi, IntPtr iMSize,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnYomi, IntPtr iYSize);

    /// <summary>
    /// No lengths accompany the two buffers, so their capacity is set only by the arrays the caller
    /// allocates.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVDicListWord(
        int iIndex,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnMidasi,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnYomi);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVDicGetCount(ref int retWordsNum);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVDicRegWordEx(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnMidasi,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnYomi);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVDicListWordEx(
        int iIndex,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnMidasi,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnYomi);

    /// <summary>
    /// The 2-series adds iLanguageID to the older shapes. HitVoiceV4Dll declares these properties
    /// nullable and reports through HVDic2Supported whether all five were found.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVDicRegWord2(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnMidasi, IntPtr iMSize,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnYomi, IntPtr iYSize,
        int iLanguageID);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVDicGetWord2(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnMidasi, IntPtr iMSize,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnYomi, IntPtr iYSize);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVDicListWord2(
        int iIndex,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnMidasi,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnYomi);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVDicRegWordEx2(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnMidasi,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnYomi,
        int iLanguageID);

    /// <summary>
    /// Only this variant writes a language ID back, through piLanguageID, alongside the two filled
    /// buffers.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVDicListWordEx2(
        int iIndex,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnMidasi,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnYomi,
        ref int piLanguageID);
}
