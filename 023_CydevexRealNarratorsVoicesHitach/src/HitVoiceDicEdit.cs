/*
 * Presents several dictionary contexts as one by sending every call to each of them in array
 * order. Writes and deletes go to every context; lookups query all contexts, return the first
 * non-null answer and only log when every answer is null or when the answers disagree. Word counts
 * reduce to the largest per-context count, and the extended listing merges all contexts' entries
 * without duplicates. Disposal visits every context even if some throw.
 */
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public class HitVoiceDicEdit : IHitVoiceDictionaryOperationContext
    {
        private readonly IHitVoiceDictionaryOperationContext[] _contexts;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// The array is stored as passed. With no arguments it is empty, so lookups log "All Null"
        /// and return null, and CountWords returns 0.
        /// </summary>
        public HitVoiceDicEdit(params IHitVoiceDictionaryOperationContext[] contexts)
        {
            _contexts = contexts;
        }

        public void Dispose()
        {
            foreach (var i in _contexts)
            {
                // Each Dispose is wrapped separately, so one context failing to dispose is logged
                // and the remaining contexts are still disposed.
                try
                {
                    i.Dispose();
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                }
            }
        }

        public void RegWord(DictionaryWord dictionaryWord)
        {
            foreach (var i in _contexts)
            {
                // No exception handling here, so a throw from one context stops the loop and later
                // contexts never receive the word.
                i.RegWord(dictionaryWord);
            }
        }

        public DictionaryWord GetWord(string hyoki)
        {
            // ToArray queries every context up front, even after a hit, because the comparison
            // below needs all answers.
            var results = _contexts.Select(x => x.GetWord(hyoki)).ToArray();
            if (results.All(x => x == null))
            {
                _logger.Error($"Hyoki {hyoki} : All Null.");
                return null;
            }

            var result = results.First(x => x != null);
            // A disagreement is only logged; the first non-null answer wins. For answers null, w1
            // and w2, w1 is returned and the mismatch is logged.
            if (results.Any(x => !result.Equals(x)))
            {
                _logger.Error($"Hyoki {hyoki} : Not match exists.");
            }
            return result;
        }

        public DictionaryWord ListWord(int recNo)
        {
            var results = _contexts.Select(x => x.ListWord(recNo)).ToArray();
            if (results.All(x => x == null))
            {
                _logger.Error($"No {recNo} : All Null.");
                return null;
            }
            var result = results.First(x => x != null);
            if (results.Any(x => !result.Equals(x)))
            {
                _logger.Error($"No {recNo} : Not match exists.");
            }

            return result;

        }

        public void DeleteWord(string hyoki)
        {
            foreach (var i in _contexts)
            {
                i.DeleteWord(hyoki);
            }
        }

        public int CountWords()
        {
            var result = 0;
            foreach (var i in _contexts)
            {
                var count = i.CountWords();
                _logger.Debug("Count : {0}", count);
                // Contexts may hold different numbers of words, so the largest count is reported.
                // For counts 3 and 5 the result is 5.
                result = Math.Max(result, count);
            }
            return result;
        }

        public void RegWordEx(HitachiEntry dictionaryWord)
        {
            foreach (var i in _contexts)
            {
               i.RegWordEx(dictionaryWord);
            }
            
        }

        public HitachiEntry ListWordEx(int recNo)
        {
            var results = _contexts.Select(x => x.ListWordEx(recNo)).ToArray();
            // `is null` tests the reference directly and ignores any overloaded == on
            // HitachiEntry.
            if (results.All(x => x is null))
            {
                _logger.Error($"No {recNo} : All Null.");
                return null;
            }
            var result = results.First(x => !(x is null));
            if (results.Any(x => !result.Equals(x)))
            {
                _logger.Error($"No {recNo} : Not match exists.");
            }

            return result;
        }

        public void RegWord2(DictionaryWord dictionaryWord)
        {
            foreach (var i in _contexts)
            {
                i.RegWord2(dictionaryWord);
            }
        }

        public DictionaryWord GetWord2(string hyoki)
        {
            var results = _contexts.Select(x => x.GetWord2(hyoki)).ToArray();
            if (results.All(x => x == null))
            {
                _logger.Error($"Hyoki {hyoki} : All Null.");
                return null;
            }

            var result = results.First(x => x != null);
            if (results.Any(x => !result.Equals(x)))
            {
                _logger.Error($"Hyoki {hyoki} : Not match exists.");
            }
            return result;
        }

        public DictionaryWord ListWord2(int recNo)
        {
            var results = _contexts.Select(x => x.ListWord2(recNo)).ToArray();
            if (results.All(x => x == null))
            {
                _logger.Error($"No {recNo} : All Null.");
                return null;
            }
            var result = results.First(x => x != null);
            if (results.Any(x => !result.Equals(x)))
            {
                _logger.Error($"No {recNo} : Not match exists.");
            }

            return result;
        }

        public void RegWordEx2(HitachiEntry dictionaryWord, int kanagaki)
        {
            foreach (var i in _contexts)
            {
                i.RegWordEx2(dictionaryWord, kanagaki);
            }
        }

        public HitachiEntry ListWordEx2(int recNo, out int kanagaki)
        {
            var results = _contexts.Select(x =>
            {
                // Each context's out value is captured next to its entry so the two stay paired.
                return (entry: x.ListWordEx2(recNo, out var kana), kana: kana);
            }).ToArray();
            if (results.All(x => x.entry is null))
            {
                _logger.Error($"No {recNo} : All Null.");
                // An out parameter must be assigned on every return path, so 0 is given when no
                // context has the record.
                kanagaki = 0;
                return null;
            }
            var result = results.First(x => !(x.entry is null));
            // Here whole tuples are compared, so kana values also count. The same entry with kana
            // 1 in one context and 2 in another is logged as a mismatch.
            if (results.Any(x => !result.Equals(x)))
            {
                _logger.Error($"No {recNo} : Not match exists.");
            }

            kanagaki = result.kana;
            return result.entry;
        }

        public IEnumerable<HitachiEntry> ListWordsEx()
        {
            // The result is lazy, so contexts are only read when it is enumerated. Entries are
            // concatenated in context order, and the comparer keeps the first of any equal
            // entries.
            return _contexts.SelectMany(x => x.ListWordsEx()).Distinct(HitachiEntryEqualityComparer.Instance);
        }
    }
}
