/*
 * Declares a change-notifying element view model that exposes one read-write String property.
 */
using System.ComponentModel;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    interface IHitachiSymElementViewModel : INotifyPropertyChanged
    {
        string String { set; get; }
    }
}
