/*
 * Chooses a WPF data template from the runtime type of a dictionary sub-view-model. The four
 * template properties are assigned from outside, usually in XAML, and SelectTemplate hands back
 * the one that matches the item.
 */
using System.Windows;
using System.Windows.Controls;
using Cydevex.RealNarrators.ViewModels.Dictionary;
using Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi;
using Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym;
using Cydevex.RealNarrators.ViewModels.Dictionary.Mute;
using Cydevex.RealNarrators.ViewModels.Dictionary.Sapi;

namespace Cydevex.RealNarrators.Views.Dictionary
{
    internal class DictionaryTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template stays null until it is assigned, and then its matching item gets null, as
        /// an unmatched item does.
        /// </summary>
        public DataTemplate HitachiTemplate { get; set; }
        public DataTemplate HitachiSymTemplate { get; set; }
        public DataTemplate SapiTemplate { get; set; }
        public DataTemplate MuteTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The `as` cast gives null for anything that does not implement the interface,
            // including a null item.
            var subViewModel = item as IDictionaryManagerSubViewModel;
            if (subViewModel == null)
            {
                return null;
            }

            // Type patterns are tested top to bottom, and the first match wins.
            switch (subViewModel)
            {
                case HitachiDictionaryManagerViewModel _:
                    return HitachiTemplate;
                case HitachiSymDictionaryManagerViewModel _:
                    return HitachiSymTemplate;
                case MuteDictionaryManagerMuteViewModel _:
                    return MuteTemplate;
                case SapiDictionaryManagerViewModel _:
                    return SapiTemplate;
            }

            // Any other implementation of the interface gets no template.
            return null;
        }
    }
}
