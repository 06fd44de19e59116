/*
 * Guard extension methods that throw when a value fails a check, so callers can validate inline
 * before using it.
 */
using System;

namespace Cydevex.RealNarrators.Exceptions
{
    public static class ExceptionHelper
    {
        public static void RequireNotNull<T>(this T obj) where T : class
        {
            if (obj is null) throw new ArgumentNullException();
        }

        /// <summary>
        /// Throws ArgumentException when the predicate returns false; the message defaults to
        /// empty.
        /// </summary>
        public static void Require<T>(this T obj,
            Predicate<T> pred, string message = "")
        {
            if (pred(obj)) return;
            throw new ArgumentException(message);
        }

        /// <summary>
        /// Same check, but the caller's factory builds the exception from the failing value.
        /// </summary>
        public static void Require<T, TException>(this T obj,
            Predicate<T> pred, Func<T, TException> exceptionFactory)
            where TException : Exception
        {
            if (pred(obj)) return;
            throw exceptionFactory(obj);
        }
    }
}
