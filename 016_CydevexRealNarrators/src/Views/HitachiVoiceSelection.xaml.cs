/*
 * Start-up window shown by BootStrap.CheckVoice when the Hitachi voice files are not found: the
 * user picks their folder, starts without voice, or ends the program
 * (HitachiVoiceSelectionViewModel).
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class HitachiVoiceSelection : Window
    {
        public HitachiVoiceSelection()
        {
            InitializeComponent();
        }
    }
}
