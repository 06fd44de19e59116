/*
 * Hitachi sign window (DictionaryRegistrationService.OpenHitachiSign): which signs are read aloud.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class HitachiSignView : Window
    {
        public HitachiSignView()
        {
            InitializeComponent();
        }
    }
}
