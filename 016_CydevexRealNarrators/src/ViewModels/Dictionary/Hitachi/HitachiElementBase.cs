/*
 * Empty base class shared by the reset, character and separator elements of the entry editor.
 */
using System.Windows;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi
{
    public class HitachiElementBase
    {
    }
}
