/*
 * Readings (yomi) of Japanese text from an outside morphological analyser. The tool is MeCab
 * (mecab, or mecab.exe on Windows) found in the package directory the settings name (or its bin
 * folder); it reads the text on standard input and writes one morpheme a line, "surface<TAB>
 * features" with the reading as the eighth feature, ending each line of input with EOS. Without
 * the tool no reading is made and callers keep the text as it is.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.MorphologicalAnalysis
{
    public interface IMaAppProvider
    {
        string PackageDirectory { get; }
    }

    public interface IMorph
    {
        string Surface { get; }

        /// <summary>The reading in katakana; the surface when the analyser gives none.</summary>
        string Reading { get; }
    }

    public static class TextYomi
    {
        public static bool AnyToolAvailable(IMaAppProvider provider)
        {
            return FindTool(provider) != null;
        }

        public static async Task<IEnumerable<IMorph>> GetMorphsAuto(string text, IMaAppProvider provider, CancellationToken token)
        {
            var tool = FindTool(provider) ?? throw new FileNotFoundException("No morphological analyser in " + provider?.PackageDirectory);
            var info = new ProcessStartInfo(tool)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                StandardInputEncoding = new UTF8Encoding(false),
                StandardOutputEncoding = Encoding.UTF8,
            };
            using (var process = Process.Start(info))
            {
                await process.StandardInput.WriteLineAsync(text.AsMemory(), token).ConfigureAwait(false);
                process.StandardInput.Close();
                var output = await process.StandardOutput.ReadToEndAsync(token).ConfigureAwait(false);
                await process.WaitForExitAsync(token).ConfigureAwait(false);
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException($"{tool} ended with {process.ExitCode}.");
                }
                return output.Split('\n')
                    .Select(x => x.TrimEnd('\r'))
                    .Where(x => x.Length > 0 && x != "EOS")
                    .Select(Parse)
                    .ToList();
            }
        }

        private static IMorph Parse(string line)
        {
            var tab = line.IndexOf('\t');
            if (tab < 0)
            {
                return new Morph(line, line);
            }
            var surface = line.Substring(0, tab);
            var features = line.Substring(tab + 1).Split(',');
            var reading = features.Length > 7 && features[7] != "*" ? features[7] : surface;
            return new Morph(surface, reading);
        }

        private static string FindTool(IMaAppProvider provider)
        {
            var dir = provider?.PackageDirectory;
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return null;
            }
            return new[] { dir, Path.Combine(dir, "bin") }
                .SelectMany(d => new[] { Path.Combine(d, "mecab.exe"), Path.Combine(d, "mecab") })
                .FirstOrDefault(File.Exists);
        }

        private class Morph : IMorph
        {
            public Morph(string surface, string reading)
            {
                Surface = surface;
                Reading = reading;
            }

            public string Surface { get; }
            public string Reading { get; }
        }
    }
}
