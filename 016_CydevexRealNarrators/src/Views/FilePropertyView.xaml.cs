/*
 * File property window (EtcViewService.ShowProperty): BGM, language and wait of one file.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class FilePropertyView : Window
    {
        public FilePropertyView()
        {
            InitializeComponent();
        }
    }
}
