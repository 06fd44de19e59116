/*
 * Stand-in attribute: the interop copies under src/Microsoft carry [TypeIdentifier], which makes
 * the compiler treat them as embedded interop types that no other assembly may use. Inside these
 * two namespaces the name resolves to this inert attribute instead, so the copies compile once
 * here, unchanged, and 013 can use them.
 */
using System;

namespace Microsoft.Office.Interop.PowerPoint
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate)]
    sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}

namespace Microsoft.Office.Core
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate)]
    sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}
