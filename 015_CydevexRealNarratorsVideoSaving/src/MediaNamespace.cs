/*
 * The namespace Cydevex.RealNarrators.Media, which IVideoSaveSettings, IVideoSavingService and
 * IHtml5SaveService import; none of their types lives in it.
 */
namespace Cydevex.RealNarrators.Media
{
}
