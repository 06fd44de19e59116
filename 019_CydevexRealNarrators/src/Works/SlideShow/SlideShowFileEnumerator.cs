/*
 * Walks an RnFileList forward from a start file and yields the enabled files in order. The
 * LoopSlideShow setting, read once in the constructor, decides whether each next file comes from
 * GetRelatedItem or GetRelatedItemLoop. Disabled files are not yielded but still become the
 * current position, so the walk continues past them. Each walk ends when the list returns null for
 * the next item.
 */
using System.Collections.Generic;
using NLog;
using Cydevex.RealNarrators.FileList;

namespace Cydevex.RealNarrators.Works.SlideShow
{
    internal class SlideShowFileEnumerator
    {
        private readonly RnFileList _fileList;
        private readonly RnFile _startRnFile;
        private readonly bool _isLoop;
        private readonly ILogger _logger;

        public SlideShowFileEnumerator(
            RnFile firstFile, 
            RnFileList fileList, 
            IApplicationSlideShowSettings applicationSlideShowSettings)
        {
            _fileList = fileList;
            _startRnFile = firstFile;
            _isLoop = applicationSlideShowSettings.LoopSlideShow;
            _logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// The mode log line is written when Enumerate is called, but the returned iterators do no
        /// work until they are enumerated.
        /// </summary>
        public IEnumerable<RnFile> Enumerate()
        {
            if (_isLoop)
            {
                _logger.Debug("Loop Mode.");
                return EnumerateLoop();
            }
            else
            {
                _logger.Debug("Normal Mode.");
                return EnumerateNoLoop();
            }
        }

        private IEnumerable<RnFile> EnumerateNoLoop()
        {
            _logger.Trace("First Item {0}.", _startRnFile);
            // The start file is yielded only if it is enabled, yet it is always the point the walk
            // moves on from.
            if (_startRnFile.Enable)
            {
                yield return _startRnFile;
            }
            else
            {
                _logger.Debug("First Item {0} is skipped.", _startRnFile.FullPath);
            }

            var current = _startRnFile;
            while (true)
            {
                // Steps one item forward from current; a null result ends the enumeration.
                var next = _fileList.GetRelatedItem(current, 1);
                if (next == null)
                {
                    _logger.Debug("Next item is null.");
                    yield break;
                }
                else
                {
                    _logger.Trace("Next item is {0}.", next);
                }

                if (next.Enable)
                {
                    _logger.Debug("Yield return Next Item {0}.", next.FullPath);
                    yield return next;
                }
                else
                {
                    _logger.Debug("Next Item {0} is skipped.", next.FullPath);
                }

                current = next;
            }
        }

        private IEnumerable<RnFile> EnumerateLoop()
        {
            _logger.Debug("First Item {0}.", _startRnFile);
            if (_startRnFile.Enable)
            {
                yield return _startRnFile;
            }
            else
            {
                _logger.Debug("First Item {0} is skipped.", _startRnFile.FullPath);
            }
            var current = _startRnFile;
            while (true)
            {
                // This is the same walk as EnumerateNoLoop, except that the next item comes from
                // GetRelatedItemLoop; enumeration still stops as soon as that returns null.
                var next = _fileList.GetRelatedItemLoop(current, 1);
                if (next == null)
                {
                    _logger.Debug("Next item is null.");
                    yield break;
                }
                else
                {
                    _logger.Trace("Next item is {0}.", next);
                }

                if (next.Enable)
                {
                    _logger.Debug("Yield return Next Item {0}.", next.FullPath);
                    yield return next;
                }
                else
                {
                    _logger.Debug("Next Item {0} is skipped.", next.FullPath);
                }

                current = next;
            }
        }
    }
}
