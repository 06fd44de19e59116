/*
 * Keeps a chapter's name, fixed at construction and readable but never reassignable afterward.
 */
namespace Cydevex.RealNarrators.Edit
{
    /// <summary>
    /// Holds information about a chapter.
    /// </summary>
    public class ChapterInfo
    {
        public ChapterInfo(string name)
        {
            // Stored as given, with no null check.
            Name = name;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }
    }
}
