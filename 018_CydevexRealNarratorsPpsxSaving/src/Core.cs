/*
 * The namespace the PPSX saving files import; no type of it is used.
 */
namespace Cydevex.RealNarrators.Core
{
}
