/*
 * Test stand-in for 016's DictionaryDialogs (a WPF class): the file chosen in the open dialog,
 * and the import window, where the test may change a line's action as the user would.
 */
using System;
using System.Collections.Generic;
using Cydevex.RealNarrators.ViewModels.Dictionary;

namespace Cydevex.RealNarrators.Services
{
    public class DictionaryDialogs
    {
        public string ImportFile { get; set; }

        public Action<IReadOnlyList<ImportingItem>> Choose { get; set; }

        public string GetImportFile() => ImportFile;

        public void ShowImporting(IReadOnlyList<ImportingItem> items) => Choose(items);
    }
}
