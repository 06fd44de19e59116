/*
 * Attribute for enum fields that carries a display name string, read back through DisplayName.
 */
using System;

namespace Cydevex.RealNarrators
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDisplayNameAttribute : Attribute
    {
        public EnumDisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }
}
