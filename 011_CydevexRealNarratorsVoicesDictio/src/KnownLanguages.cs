/*
 * Namespaces the dictionary files import; nothing in them is used yet.
 */
namespace Cydevex.RealNarrators.KnownLanguages
{
}

namespace Cydevex.RealNarrators.KnownLanguages.Dictionaries
{
}
