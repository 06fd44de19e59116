/*
 * The namespace that the activation files import for their messages; it holds no type.
 */
namespace Cydevex.RealNarrators.Framework.i18n
{
}
