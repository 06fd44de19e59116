/*
 * Exports a presentation to a .wmv file through PowerPoint's CreateVideo. It validates the name
 * and opens the presentation synchronously, then returns a pooled task that starts the export and
 * polls CreateVideoStatus every 100 ms. At Done it waits until the file is reported closed, and at
 * Failed it throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using Cydevex.RealNarrators.Exceptions;
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.PptApp.Export
{
    /// <summary>
    /// wmvファイルを出力する処理を定義します。
    /// </summary>
    public static class WmvCreator
    {
        /// <summary>
        /// このクラスで利用するロガーです。
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 指定されたプレゼンテーションをwmvファイルとして保存します。
        /// </summary>
        /// <param name="pptPresentation"> 保存するプレゼンテーション </param>
        /// <param name="fileName"> 保存するファイル名 </param>
        /// <param name="slideDuration"> スライドの切り替わり時間（秒単位） </param>
        /// <param name="verticalResolution"> 解像度を表す垂直方向の画素数 </param>
        /// <param name="fps"> フレームレート（毎秒フレーム数） </param>
        /// <param name="quality"> クオリティ (<see cref="PpVideoQuality"/>) </param>
        /// <param name="token"> <see cref="CancellationToken"/> </param>
        public static Task SaveWmv(
            this Context.PptPresentation pptPresentation,
            string fileName,
            int slideDuration,
            int verticalResolution,
            int fps,
            int quality,
            CancellationToken token)
        {
            // The method is not async, so a failing check or a failing Open throws straight to the
            // caller before any Task exists.
            fileName.RequireNotNull();
            fileName.RequireNotEmpty();
            // The comparison ignores case, so "clip.WMV" passes, while an .mp4 name fails the
            // check.
            fileName.Require(s => Path.GetExtension(s).Equals(".wmv", StringComparison.InvariantCultureIgnoreCase));

            var presentation = pptPresentation.Container.Application.Open(pptPresentation.Path);

            // The token is not given to Task.Run here, so it is observed only by the check inside
            // the body.
            return Task.Run(() =>
            {
                var sw = Stopwatch.StartNew();

                if (token.IsCancellationRequested)
                {
                    _logger.Info(
                        $"{sw.Elapsed} : " +
                        $"Cancel before start.");

                    // This ends the task as cancelled before CreateVideo is called; after that
                    // point cancellation is not checked again.
                    token.ThrowIfCancellationRequested();
                }

                // slideDuration is in seconds and applies to slides without their own timings, and
                // recorded timings and narration are kept.
                presentation.CreateVideo(
                    FileName: fileName,
                    UseTimingsAndNarrations: true,
                    DefaultSlideDuration: slideDuration,
                    VertResolution: verticalResolution,
                    FramesPerSecond: fps,
                    Quality: quality);

                while (true)
                {
                    switch (presentation.CreateVideoStatus)
                    {
                        case PpMediaTaskStatus.ppMediaTaskStatusNone:
                            _logger.Trace($"{sw.Elapsed} : MediaTaskStatus=None");
                            Thread.Sleep(100);
                            continue;
                        case PpMediaTaskStatus.ppMediaTaskStatusInProgress:
                            _logger.Trace($"{sw.Elapsed} : TaskStatus=InProgress");
                            Thread.Sleep(100);
                            continue;
                        case PpMediaTaskStatus.ppMediaTaskStatusQueued:
                            _logger.Trace($"{sw.Elapsed} : TaskStatus=Queued");
                            Thread.Sleep(100);
                            continue;
                        case PpMediaTaskStatus.ppMediaTaskStatusDone:

                            // A false result sends the loop back to re-read the status and wait
                            // for the file to close again.
                            bool closed = FileShareHelper.WaitOtherProcessFileClose(fileName);
                            _logger.Info($"{sw.Elapsed} : TaskStatus=Done, Closed={closed}");

                            if (!closed)
                            {
                                continue;
                            }

                            return;

                        case PpMediaTaskStatus.ppMediaTaskStatusFailed:
                            _logger.Error($"{sw.Elapsed} : ppMediaTaskStatus=Failed");
                            // A plain Exception faults the returned task, and its message built
                            // with nameof reads "PpMediaTaskStatus.ppMediaTaskStatusFailed".
                            throw new Exception($"{nameof(PpMediaTaskStatus)}.{nameof(PpMediaTaskStatus.ppMediaTaskStatusFailed)}");

                        default:
                            // break exits only the switch, so an unknown status keeps the loop
                            // polling.
                            Thread.Sleep(100);
                            break;
                    }
                }
            });
        }
    }
}
