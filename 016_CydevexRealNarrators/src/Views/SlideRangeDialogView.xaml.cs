/*
 * Slide range window (SlideRangeDialogService.SelectSlideRange): the slides to save.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views
{
    public partial class SlideRangeDialogView : Window
    {
        public SlideRangeDialogView()
        {
            InitializeComponent();
        }

        // Continue closes with DialogResult true; Cancel (IsCancel) closes with false.
        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
