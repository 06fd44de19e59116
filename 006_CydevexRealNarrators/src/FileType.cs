/*
 * Describes a file type by name, description and extensions, and builds its file-dialog filter
 * string once, at construction.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators
{
    public class FileType
    {
        public FileType(string name, string description, IEnumerable<string> extensions)
        {
            Name        = name;
            Description = description;
            Extensions  = extensions.ToList();
            // With description "Audio" and extensions ".mp3" and ".wav", this gives SamplePart
            // "*.mp3,*.wav", FilterPart "*.mp3;*.wav" and Filter "Audio
            // (*.mp3,*.wav)|*.mp3;*.wav".
            var parts = Extensions.Select(e => "*" + e).ToArray();
            SamplePart = string.Join(",", parts);
            FilterPart = string.Join(";", parts);
            Filter     = Description + " (" + SamplePart + ")|" + FilterPart;
        }

        public string              Name             { get; }
        public string              Description      { get; }
        public IReadOnlyList<string> Extensions     { get; }
        /// <summary>
        /// The first listed extension, or null when the list is empty.
        /// </summary>
        public string              DefaultExtension => Extensions.FirstOrDefault();
        public string              Filter           { get; } //OpenFileDialogのダイアログに表示するフィルタ
        public string              SamplePart       { get; } //表示のみ用
        public string              FilterPart       { get; } //フィルタにのみ使用

        public bool IsSupported(string path)
        {
            if (path.IsNullOrWhiteSpace()) return false;
            var ext = Path.GetExtension(path);
            if (ext.IsNullOrWhiteSpace()) return false;
            // Path.GetExtension keeps the dot, so ".mp3" matches a.MP3 regardless of case; because
            // the test is EndsWith, an entry without the dot, such as "mp3", also matches.
            return Extensions.Any(e => ext.EndsWith(e, System.StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
