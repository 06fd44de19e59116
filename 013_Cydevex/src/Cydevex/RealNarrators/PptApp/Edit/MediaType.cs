/*
 * Media kinds, where NotSupported is 0, so an unset value means unsupported.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public enum MediaType
    {
        NotSupported,
        Sound,
        Movie
    }
}
