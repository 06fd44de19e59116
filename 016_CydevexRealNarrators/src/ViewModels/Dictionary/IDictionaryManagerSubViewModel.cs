/*
 * Declares the contract for a dictionary manager sub-view, which has a header, an observable item
 * collection and text filtering. It also defines the import action and import state enums.
 */
using System.Collections.Specialized;

namespace Cydevex.RealNarrators.ViewModels.Dictionary
{
    public interface IDictionaryManagerSubViewModel
    {
        string Header { get; }
        INotifyCollectionChanged Items { get; }
        void UpdateFilter(string text);
    }

    public enum ImportAction
    {
        DoNothing,
        Add,
        OverWrite,
        AltName
    }

    public enum ImportState
    {
        NotExits,
        Exist,
        Same,
        Invalid
    }
}
