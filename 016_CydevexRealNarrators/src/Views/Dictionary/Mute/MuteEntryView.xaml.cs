/*
 * A window whose whole layout comes from its XAML markup.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views.Dictionary.Mute;

public partial class MuteEntryView : Window
{
    public MuteEntryView()
    {
        this.InitializeComponent();
    }
}
