/*
 * Translation dictionary window (TranslationDialogService.ShowDictionary).
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class TranslationDictionaryView : Window
    {
        public TranslationDictionaryView()
        {
            // InitializeComponent loads the window's XAML markup, and its named elements exist
            // only after this call runs.
            InitializeComponent();
        }
    }
}
