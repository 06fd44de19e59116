/*
 * The import window's model: the lines read from the file with the action chosen for each.
 * Continue closes the window and lets the import run; Cancel sets every line to do nothing first,
 * because the importers save the list whatever way the window was closed.
 */
using System.Collections.Generic;
using Reactive.Bindings;
using Cydevex.RealNarrators.Behavior;

namespace Cydevex.RealNarrators.ViewModels.Dictionary
{
    internal class ImportViewModel
    {
        public ImportViewModel()
        {
            Continue = new ReactiveCommand().WithSubscribe(() => DialogCloseRequester.Request(true));
            Cancel = new ReactiveCommand().WithSubscribe(OnCancel);
        }

        public IReadOnlyList<ImportingItem> Items { get; set; } = new ImportingItem[0];

        public DialogCloseRequester DialogCloseRequester { get; } = new DialogCloseRequester();

        public ReactiveCommand Continue { get; }

        public ReactiveCommand Cancel { get; }

        private void OnCancel()
        {
            foreach (var item in Items)
            {
                item.ImportAction = ImportAction.DoNothing;
            }
            DialogCloseRequester.Request(false);
        }
    }
}
