/*
 * Opens the slide range dialog for one file and, if it ends with a true result, builds an
 * RnSlideRange that holds the SlideId of each slide marked Selected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;

namespace Cydevex.RealNarrators.Services
{
    internal static class SlideRangeDialogService
    {
        public static async Task<RnSlideRange> SelectSlideRange(RnFile file)
        {
            // The closing callback fills this in, and it is read only after the await finishes.
            IReadOnlyList<RnSlideViewModel> slides = null;
            var result = await GenericWindowService
                .ShowDialog(
                    (SlideRangeDialogView v, SlideRangeViewModel vm) => { vm.File.Value = file; },
                    (SlideRangeDialogView v, SlideRangeViewModel vm) =>
                    {
                        slides = vm.Slides.Value;
                    },
                    GenericWindowService.ParentWindow.ActiveWindow
                )
                .ConfigureAwait(false);

            // A false or null dialog result gives null. For example, if five slides are listed and
            // the second and fourth are selected, the range holds those two SlideIds in list
            // order.
            if (result == true)
            {
                var r = new RnSlideRange(file);

                foreach (var vm in slides)
                {
                    if (vm.Selected)
                    {
                        r.AddSelection(vm.Slide.SlideId);
                    }
                }

                return r;
            }

            return null;
        }
    }
}
