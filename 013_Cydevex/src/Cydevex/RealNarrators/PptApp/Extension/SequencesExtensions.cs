/*
 * Lets LINQ read the Sequence items of a Sequences collection and finds the first one holding a
 * given Effect, using the Sequence helpers.
 */
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.PptApp.Extension
{
    public static class SequencesExtensions
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static IEnumerable<Sequence> AsEnumerable(this Sequences sequences)
        {
            return sequences.OfType<Sequence>();
        }

        public static Sequence FindSequence(this Sequences sequences, Effect effect)
        {
            // Returns null when no sequence contains the effect.
            return sequences.AsEnumerable().FirstOrDefault(x => x.Contains(effect));
        }
    }
}
