/*
 * A user control that only loads the layout declared in its XAML file.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Dictionary.HitachiSym;

public partial class HitachiSymDictionaryManagerView : UserControl
{
    public HitachiSymDictionaryManagerView()
    {
        this.InitializeComponent();
    }
}
