/*
 * Typed list of an enum's members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators
{
    public static class EnumHelper
    {
        public static IEnumerable<T> GetValues<T>() where T : struct, Enum
        {
            // Enum.GetValues returns the members sorted by underlying value; Cast<T> only unboxes
            // each one.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
