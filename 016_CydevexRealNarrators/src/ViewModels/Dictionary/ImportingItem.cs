/*
 * One line of a dictionary file being imported: its state against the dictionary (new, present,
 * the same, invalid), the entry read and the one registered, and what the import does with it
 * (chosen by the user in the import window; the default follows the state).
 */
using System.Collections.Generic;
using Cydevex.RealNarrators.Voices.Dictionary.IO;

namespace Cydevex.RealNarrators.ViewModels.Dictionary
{
    public class ImportingItem
    {
        public ImportingItem(ImportState importState, ImportEntry importEntry, ImportEntry registeredEntry)
        {
            ImportState = importState;
            ImportEntry = importEntry;
            RegisteredEntry = registeredEntry;
            switch (importState)
            {
                case ImportState.NotExits:
                    ImportAction = ImportAction.Add;
                    Actions = new[] { ImportAction.Add, ImportAction.DoNothing };
                    break;
                case ImportState.Exist:
                    ImportAction = ImportAction.OverWrite;
                    Actions = new[] { ImportAction.OverWrite, ImportAction.AltName, ImportAction.DoNothing };
                    break;
                case ImportState.Same:
                    ImportAction = ImportAction.DoNothing;
                    Actions = new[] { ImportAction.DoNothing, ImportAction.AltName };
                    break;
                default:
                    ImportAction = ImportAction.DoNothing;
                    Actions = new[] { ImportAction.DoNothing };
                    break;
            }
        }

        public ImportState ImportState { get; }

        public ImportEntry ImportEntry { get; }

        public ImportEntry RegisteredEntry { get; }

        /// <summary>The actions the user may choose for this line.</summary>
        public IReadOnlyList<ImportAction> Actions { get; }

        public ImportAction ImportAction { get; set; }

        public override string ToString() => $"{ImportState} -> {ImportAction}: {ImportEntry}";
    }
}
