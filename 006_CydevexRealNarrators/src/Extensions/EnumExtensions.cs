/*
 * Checks boxed values against an enum type with Enum.IsDefined and converts them, either throwing
 * or returning null when a value has no named member.
 */
using System;

namespace Cydevex.RealNarrators.Extensions
{
    public static class EnumExtensions
    {
        public static bool IsDefined<TEnum>(this object self) where TEnum : struct
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException(nameof(TEnum));
            }

            // Enum.IsDefined throws if self is null or is neither TEnum, its underlying type nor a
            // string. A combined flag value, such as 3 for members 1 and 2, is not defined unless
            // some member has that value.
            return Enum.IsDefined(typeof(TEnum), self);
        }

        public static TEnum Cast<TEnum>(this object self) where TEnum : struct
        {
            if (Enum.IsDefined(typeof(TEnum), self))
            {
                return (TEnum)self;
            }
            else
            {
                throw new ArgumentException(nameof(self));
            }
        }

        /// <summary>
        /// Same check as Cast, but an undefined value yields null instead of an exception.
        /// </summary>
        public static TEnum? SafeCast<TEnum>(this object self) where TEnum : struct
        {
            if (Enum.IsDefined(typeof(TEnum), self))
            {
                return (TEnum)self;
            }
            else
            {
                return null;
            }
        }
    }
}
