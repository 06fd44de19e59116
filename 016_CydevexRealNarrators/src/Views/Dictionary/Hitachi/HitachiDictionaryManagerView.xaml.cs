/*
 * Hosts a user control whose content and bindings are loaded entirely from its XAML.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Dictionary.Hitachi;

public partial class HitachiDictionaryManagerView : UserControl
{
    public HitachiDictionaryManagerView()
    {
        this.InitializeComponent();
    }
}
