/*
 * Lets LINQ read the Effect items of a PowerPoint animation Sequence, logging exceptions via NLog
 * and returning empty or false instead of throwing.
 */
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.PptApp.Extension
{
    public static class SequenceExtensions
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static IEnumerable<Effect> AsEnumerable(this Sequence sequence)
        {
            try
            {
                // OfType is deferred: items are read later, when the caller enumerates, not inside
                // this try.
                return sequence.OfType<Effect>();
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                return Enumerable.Empty<Effect>();
            }
        }

        public static bool Contains(this Sequence sequence, Effect effect)
        {
            try
            {
                // ToList enumerates here, so errors while reading items, or a null effect, are
                // logged and give false.
                return sequence.OfType<Effect>().Where(x => effect.Equals(x)).ToList().Count > 0;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }
    }
}
