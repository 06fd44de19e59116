/*
 * Attribute for enum fields that carries a description string, read back through Description.
 */
using System;

namespace Cydevex.RealNarrators
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
