/*
 * A window whose content is loaded entirely from its XAML markup.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views.Dictionary.Hitachi;

public partial class HitachiEntryView : Window
{
    public HitachiEntryView()
    {
        this.InitializeComponent();
    }
}
