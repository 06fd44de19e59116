/*
 * A user control whose whole layout comes from its XAML markup.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Dictionary.HitachiSym;

public partial class HitachiSymEntryLineView : UserControl
{
    public HitachiSymEntryLineView()
    {
        this.InitializeComponent();
    }
}
