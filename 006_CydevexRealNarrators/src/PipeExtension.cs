/*
 * Lets a value be passed into a function in call-chain style, so x.Pipe(f) and x.Let(f) return f(x).
 */
using System;

namespace Cydevex.RealNarrators
{
    public static class PipeExtension
    {
        public static TR Pipe<T, TR>(this T obj, Func<T, TR> func)
        {
            return func(obj);
        }

        public static TR Let<T, TR>(this T obj, Func<T, TR> func)
        {
            return func(obj);
        }
    }
}
