/*
 * Holds one value per RnFile for the length of a slideshow session, together with a working
 * directory that callers write generated files into. A lock guards the dictionary so Register and
 * TryResolve can be called from different threads. Disposing the cache disposes the directory
 * wrapper through the shared CompositeDisposable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Disposables;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using NLog;

namespace Cydevex.RealNarrators.Presenting
{
    internal class Cache<TValue> : IDisposable
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Owns the AutoDeleteDirectory added in the constructor; Dispose releases it through this
        /// container.
        /// </summary>
        private readonly CompositeDisposable _d = new CompositeDisposable();
        private readonly object thisLock = new object();
        private readonly Dictionary<RnFile, TValue> _dictionary;
        private readonly AutoDeleteDirectory _autoDeleteDirectory;

        public Cache()
        {
            _autoDeleteDirectory = new AutoDeleteDirectory(DirectoryService.TempDirectory.CreateDirectoryFor("slideShow", true)).AddTo(_d);
            // Keys compare through RnfileEqualityComparer, so separate RnFile instances that it
            // treats as equal share one entry.
            _dictionary = new Dictionary<RnFile, TValue>(RnfileEqualityComparer.Default);
        }

        public DirectoryInfo TempFolder => _autoDeleteDirectory.DirectoryInfo;

        public void Register(RnFile rnFile, TValue embed)
        {
            _logger.Debug($"Register new item for {rnFile} -> {embed}");
            lock (thisLock)
            {
                // Dictionary.Add throws when an equal key is already present, so each file can be
                // registered only once per cache.
                _dictionary.Add(rnFile, embed);
            }
        }

        public bool TryResolve(RnFile rnFile, out TValue cache)
        {
            lock (thisLock)
            {
                var result = _dictionary.TryGetValue(rnFile, out cache);
                if (result)
                {
                    _logger.Debug($"Cache matched for {rnFile} -> {cache}");
                }
                else
                {
                    _logger.Debug($"Cache unmatched for {rnFile}.");
                }

                return result;
            }
        }

        public void Dispose()
        {
            _d.Dispose();
        }
    }
}
