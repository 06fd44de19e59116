/*
 * Stand-in for NAudio 1.x's MarshalHelpers, which NAudio 2.2.1 no longer has. Only the members
 * 005 and 015 call, over System.Runtime.InteropServices.Marshal.
 */
using System;
using System.Runtime.InteropServices;

namespace NAudio.Utils
{
    public static class MarshalHelpers
    {
        public static int SizeOf<T>()
        {
            return Marshal.SizeOf<T>();
        }

        public static T PtrToStructure<T>(IntPtr pointer)
        {
            return Marshal.PtrToStructure<T>(pointer);
        }
    }
}
