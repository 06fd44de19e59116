/*
 * Runs an external program with a single argument string and collects its standard output and
 * standard error as text, one appended line per line read. Both streams are read at the same time,
 * and the pair of strings is returned only after both are finished. A ProcessErrorException raised
 * while reading is logged with its exit code and then rethrown to the caller.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Cysharp.Diagnostics;
using NLog;

namespace Cydevex.RealNarrators.VideoTool
{
    static class ConsoleAppExec
    {
        static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static async Task<(string, string)> Execute(string exe, string arg)
        {
            _logger.Trace("exe: " + exe + ", arg : " + arg);

            var outBuf = new StringBuilder();
            var errBuf = new StringBuilder();

            var (_, stdOut, stdError) = ProcessX.GetDualAsyncEnumerable(exe, arg, null, null, Encoding.UTF8);

            // Each stream is read on its own task, so output piling up on one stream can't hold up
            // reading the other.
            var outTask = Task.Run(async () =>
            {
                await foreach (var line in stdOut)
                {
                    outBuf.AppendLine(line);
                }
            });

            var errTask = Task.Run(async () =>
            {
                await foreach (var line in stdError)
                {
                    errBuf.AppendLine(line);
                }
            });

            try
            {
                await Task.WhenAll(outTask, errTask);
            }
            catch (ProcessErrorException e)
            {
                _logger.Debug("ERROR, ExitCode: " + e.ExitCode);
                throw;
            }

            return (outBuf.ToString(), errBuf.ToString());
        }
    }
}
