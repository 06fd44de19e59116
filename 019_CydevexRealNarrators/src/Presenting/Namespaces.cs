/*
 * Namespaces that files of this folder import and that hold none of the types they use.
 */
namespace Cydevex.RealNarrators.Voices.Playback
{
}

namespace Cydevex.RealNarrators.Presenting.Events
{
}

namespace Cydevex.RealNarrators.Presenting.Extensions
{
}

namespace Cydevex.ApplicationSettings.Attributes
{
}
