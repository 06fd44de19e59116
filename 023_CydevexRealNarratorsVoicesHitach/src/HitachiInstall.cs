/*
 * Checks whether the Hitachi V4 and V3 engine files are installed and reports what is missing.
 * GetErrors chains the V4 check before the V3 check. Each check tests the DLL file, then the data
 * directory, then one file per narrator from the voice list. Every miss is logged through NLog and
 * also yielded as a user-facing Japanese message. Because the checks are iterators, nothing is
 * tested or logged until the caller enumerates the result. Enumerating twice repeats both the disk
 * checks and the logging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

using NLog;

using Cydevex.RealNarrators.Voices.Hitachi.Voices;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public static class HitachiInstall
    {
        /// <summary>
        /// Class-wide logger, set once by the static constructor before any member of the class
        /// runs.
        /// </summary>
        static readonly ILogger _logger;

        static HitachiInstall()
        {
            _logger = LogManager.GetCurrentClassLogger();
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static void Check(string guid)
        {
            // new Guid throws FormatException on a string that is not a GUID and
            // ArgumentNullException on null, so malformed input fails before any comparison.
            var givenGuid = new Guid(guid);
            var actualGuid = new Guid("{D5EBF88E-1C1A-4F5A-9E85-C156D93B25C3}");

            // Both sides are parsed values, so braces, hyphen layout and letter case in the
            // argument do not affect the match. A mismatch throws InvalidOperationException; a
            // match returns with no effect.
            if (!actualGuid.Equals(givenGuid)) { throw new InvalidOperationException(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static IEnumerable<string> GetErrors(IHitachiConfig config)
            => GetV4Errors(config).Concat(GetV3Errors(config));

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static bool RequireV4()
        {
            // Returns true unconditionally; no configuration or file is read.
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static bool RequireV3()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal static IEnumerable<string> GetV4Errors(IHitachiConfig config)
            => GetV4Use2Errors(config);

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal static IEnumerable<string> GetV3Errors(IHitachiConfig config)
            => GetV3Use10Errors(config);

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        static IEnumerable<string> GetV4Use2Errors(IHitachiConfig config)
        {
            // A missing item yields a message but does not stop the check, so a missing DLL and a
            // missing directory produce two messages.
            if (!File.Exists(config.GetV4DllPath()))
            {
                _logger.Error($"V4 DLL {config.GetV4DllPath()} is not found.");
                yield return string.Format("V4のDLLファイルが存在しません。", config.GetV4DllPath());
            }

            if (!Directory.Exists(config.GetV4DataPath()))
            {
                _logger.Error($"V4 Data directory {config.GetV4DataPath()} is not found.");
                yield return string.Format("V4のデータフォルダが存在しません。", config.GetV4DataPath());
            }

            // The narrator list is checked even when the data directory is missing; in that case
            // every narrator file is reported missing too.
            var nars = HitachiV4Voices.GetV4Voices().ToArray();

            foreach (var nar in nars)
            {
                // Data path joined with the narrator's FileName, e.g. D:\v4data with a.dat gives
                // D:\v4data\a.dat.
                var file = Path.Combine(config.GetV4DataPath(), nar.FileName);
                if (!File.Exists(file))
                {
                    _logger.Error($"V4 Narrator file {file} is not found.");
                    // Only DisplayName fills {0}; the file path appears in the log entry, not in
                    // the message.
                    yield return string.Format("ナレーター {0} の音声ファイルが存在しません。", nar.DisplayName, file);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        static IEnumerable<string> GetV3Use2Errors(IHitachiConfig config)
        {
            if (!File.Exists(config.GetV3DllPath()))
            {
                _logger.Error($"V3 DLL {config.GetV3DllPath()} is not found.");
                yield return string.Format("V3のDLLファイルが存在しません。", config.GetV3DllPath());
            }

            if (!Directory.Exists(config.GetV3DataPath()))
            {
                _logger.Error($"V3 Data directory {config.GetV3DataPath()} is not found.");
                yield return string.Format("V3のデータフォルダが存在しません。", config.GetV3DataPath());
            }

            var nars = HitachiV3Voices.GetV3Voices().ToArray();

            foreach (var nar in nars)
            {
                var file = Path.Combine(config.GetV3DataPath(), nar.FileName);
                if (!File.Exists(file))
                {
                    _logger.Error($"V3 Narraror file {file} is not found.");
                    yield return string.Format("ナレーター {0} の音声ファイルが存在しません。", nar.DisplayName, file);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        static IEnumerable<string> GetV3Use10Errors(IHitachiConfig config)
        {
            // Same sequence as the V4 check, run against the V3 paths and the V3 voice list.
            if (!File.Exists(config.GetV3DllPath()))
            {
                _logger.Error($"V3 DLL {config.GetV3DllPath()} is not found.");
                yield return string.Format("V3のDLLファイルが存在しません。", config.GetV3DllPath());
            }

            if (!Directory.Exists(config.GetV3DataPath()))
            {
                _logger.Error($"V3 Data directory {config.GetV3DataPath()} is not found.");
                yield return string.Format("V3のデータフォルダが存在しません。", config.GetV3DataPath());
            }

            var nars = HitachiV3Voices.GetV3Voices().ToArray();

            foreach (var nar in nars)
            {
                var file = Path.Combine(config.GetV3DataPath(), nar.FileName);
                if (!File.Exists(file))
                {
                    _logger.Error($"V3 Narrator file {file} is not found.");
                    yield return string.Format("ナレーター {0} の音声ファイルが存在しません。", nar.DisplayName, file);
                }
            }
        }
    }
}
