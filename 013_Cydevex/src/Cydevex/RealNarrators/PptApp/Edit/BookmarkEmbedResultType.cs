/*
 * Failed is -1 and the successful outcomes are 0 to 2, so the default value is
 * NewBookmarkNewSequence.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public enum BookmarkEmbedResultType
    {
        Failed = -1,
        NewBookmarkNewSequence,
        ExistingBookmarkNewSequence,
        ExistingBookmarkExistingSequence,
    }
}
