/*
 * Wraps a directory so that disposing the wrapper deletes the directory and all its contents,
 * logging the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using NLog;

namespace Cydevex.RealNarrators
{
    public sealed class AutoDeleteDirectory : IDisposable
    {
        private readonly ILogger _logger;

        public AutoDeleteDirectory(DirectoryInfo directoryInfo)
        {
            DirectoryInfo = directoryInfo;
            _logger       = LogManager.GetCurrentClassLogger();
        }

        public DirectoryInfo DirectoryInfo { get; }

        public override string ToString()
        {
            return $"{nameof(DirectoryInfo)}: {DirectoryInfo}";
        }

        public void Dispose()
        {
            // A directory that is already gone is logged as deleted and left alone.
            if (!DirectoryInfo.Exists)
            {
                _logger.Trace("Directory deleted. " + DirectoryInfo.FullName + ".");
                return;
            }

            try
            {
                DirectoryInfo.Delete(true);
                _logger.Trace("Directory deleted. " + DirectoryInfo.FullName + ".");
            }
            catch (Exception e)
            {
                // Any delete failure is logged and swallowed, so Dispose never throws from the
                // delete.
                _logger.Error(e, "Directory delete failed. " + DirectoryInfo.FullName + ".");
            }
        }
    }
}
