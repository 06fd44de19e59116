/*
 * The list of opened presentations (the program's one file list); finds the file before or after
 * another one, stopping at the ends or going round.
 */
using System.Collections.ObjectModel;
using NLog;

namespace Cydevex.RealNarrators
{
    public class RnFileList : ObservableCollection<RnFile>
    {
        private readonly ILogger _logger;

        public RnFileList(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>The file <paramref name="offset"/> places from <paramref name="file"/>, or null past either end or when the file is not in the list.</summary>
        public RnFile GetRelatedItem(RnFile file, int offset)
        {
            var index = IndexOf(file);
            if (index < 0) return null;
            index += offset;
            _logger?.Trace("Related item index {0} of {1}.", index, Count);
            return 0 <= index && index < Count ? this[index] : null;
        }

        /// <summary>As <see cref="GetRelatedItem"/>, but going round from the last file to the first and back.</summary>
        public RnFile GetRelatedItemLoop(RnFile file, int offset)
        {
            var index = IndexOf(file);
            if (index < 0) return null;
            index = ((index + offset) % Count + Count) % Count;
            return this[index];
        }
    }
}
