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
    }
}
