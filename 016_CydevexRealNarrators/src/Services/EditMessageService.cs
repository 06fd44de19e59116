/*
 * RaiseAppend hands text to every Append handler with a null sender, running the handlers on the
 * caller's thread; with none attached, nothing happens.
 */
using System;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.Services
{
    internal static class EditMessageService
    {
        public static event EventHandler<string> Append;

        public static void RaiseAppend(string text)
        {
            OnInput(text);
        }

        private static void OnInput(string e)
        {
            Append?.Invoke(null, e);
        }
    }
}
