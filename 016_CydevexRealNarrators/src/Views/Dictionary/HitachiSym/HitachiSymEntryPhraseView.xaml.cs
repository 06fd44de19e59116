/*
 * A user control that does nothing beyond loading its XAML-defined content.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Dictionary.HitachiSym;

public partial class HitachiSymEntryPhraseView : UserControl
{
    public HitachiSymEntryPhraseView()
    {
        this.InitializeComponent();
    }
}
