/*
 * Tells whether a PowerPoint object is missing: null, or a COM object already released.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.PptApp.Extension
{
    /// <summary>
    /// Reports whether an object is null or a released COM wrapper; non-COM objects, and every
    /// object off Windows, count as present.
    /// </summary>
    public static class ComObjectExtensions
    {
        public static bool IsComNull(this object self)
        {
            if (self == null)
            {
                return true;
            }

            if (!OperatingSystem.IsWindows() || !Marshal.IsComObject(self))
            {
                return false;
            }

            try
            {
                // Getting the pointer throws for a released wrapper; a pointer that is obtained is
                // released at once, so the reference count ends unchanged.
                Marshal.Release(Marshal.GetIUnknownForObject(self));
                return false;
            }
            catch (InvalidComObjectException)
            {
                return true;
            }
        }
    }
}
