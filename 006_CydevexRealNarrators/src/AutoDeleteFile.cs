/*
 * Wraps a file so that disposing the wrapper deletes the file, logging success and swallowing any
 * delete error.
 */
using System;
using System.IO;
using NLog;

namespace Cydevex.RealNarrators
{
    public class AutoDeleteFile : IDisposable
    {
        private readonly ILogger _logger;

        public AutoDeleteFile(FileInfo fileInfo)
        {
            FileInfo = fileInfo;
            _logger  = LogManager.GetCurrentClassLogger();
        }

        public FileInfo FileInfo { get; }

        public void Dispose()
        {
            // A file that no longer exists counts as deleted, and nothing is thrown.
            if (!FileInfo.Exists)
            {
                _logger.Trace($"File deleted. {FileInfo}.");
                return;
            }

            try
            {
                FileInfo.Delete();
                _logger.Trace($"File deleted. {FileInfo}.");
            }
            catch (Exception e)
            {
                // A delete failure, such as one on a locked file, is logged and not rethrown.
                LogManager.GetCurrentClassLogger().Error(e, $"File delete failed. {FileInfo}.");
            }
        }
    }
}
