/*
 * Chooses a WPF data template by the runtime type of each item, returning the template in the
 * property that matches a line, phrase or word view model.
 */
using Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Dictionary.HitachiSym {
    public class MyContentTemplateSelector : DataTemplateSelector {
        public DataTemplate LineTemplate { get; set; }
        public DataTemplate PhraseTemplate { get; set; }
        public DataTemplate WordTemplate { get; set; }

        /// <summary>
        /// Tests run in order, so a type matching more than one check gets the first. Unmatched
        /// items fall back to the base selector, which returns null, and an unset property also
        /// yields null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            if (item is SymLineViewModel)
                return LineTemplate;
            else if (item is PhraseViewModel)
                return PhraseTemplate;
            else if (item is WordViewModel)
                return WordTemplate;
            return base.SelectTemplate(item, container);
        }

    }
}
