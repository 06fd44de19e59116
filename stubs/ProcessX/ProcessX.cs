/*
 * Stand-in for the ProcessX library (Cysharp.Diagnostics), which is not served here.
 * Only the members 004 and 014 call, written on System.Diagnostics.Process:
 * starts a program and hands its standard output and error as async streams of lines.
 * Enumerating throws ProcessErrorException when the program ends with a non-zero exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Cysharp.Diagnostics
{
    public static class ProcessX
    {
        public static (Process Process, ProcessAsyncEnumerable StdOut, ProcessAsyncEnumerable StdError) GetDualAsyncEnumerable(
            string fileName, string arguments, string workingDirectory = null, IDictionary<string, string> environmentVariable = null, Encoding encoding = null)
        {
            var info = new ProcessStartInfo(fileName, arguments ?? string.Empty)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = encoding,
                StandardErrorEncoding = encoding,
            };

            if (workingDirectory != null)
            {
                info.WorkingDirectory = workingDirectory;
            }

            if (environmentVariable != null)
            {
                foreach (var pair in environmentVariable)
                {
                    info.Environment[pair.Key] = pair.Value;
                }
            }

            var process = Process.Start(info);
            var stdOut = Pump(process, process.StandardOutput);
            var stdErr = Pump(process, process.StandardError);

            return (process, new ProcessAsyncEnumerable(stdOut), new ProcessAsyncEnumerable(stdErr));
        }

        static ChannelReader<string> Pump(Process process, StreamReader reader)
        {
            var channel = Channel.CreateUnbounded<string>();

            Task.Run(async () =>
            {
                try
                {
                    string line;
                    while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                    {
                        channel.Writer.TryWrite(line);
                    }

                    await process.WaitForExitAsync().ConfigureAwait(false);

                    channel.Writer.TryComplete(process.ExitCode == 0 ? null : new ProcessErrorException(process.ExitCode));
                }
                catch (Exception e)
                {
                    channel.Writer.TryComplete(e);
                }
            });

            return channel.Reader;
        }
    }

    /// <summary>
    /// Offers only enumeration. The library's class also has helpers such as ToTask.
    /// </summary>
    public class ProcessAsyncEnumerable : IAsyncEnumerable<string>
    {
        readonly ChannelReader<string> _reader;

        internal ProcessAsyncEnumerable(ChannelReader<string> reader)
        {
            _reader = reader;
        }

        public IAsyncEnumerator<string> GetAsyncEnumerator(CancellationToken cancellationToken = default)
        {
            return _reader.ReadAllAsync(cancellationToken).GetAsyncEnumerator(cancellationToken);
        }
    }

    /// <summary>
    /// Carries only the exit code. The library's exception also holds the lines the process wrote
    /// to standard error.
    /// </summary>
    public class ProcessErrorException : Exception
    {
        public ProcessErrorException(int exitCode)
            : base("Process returned error, ExitCode:" + exitCode)
        {
            ExitCode = exitCode;
        }

        public int ExitCode { get; }
    }
}
