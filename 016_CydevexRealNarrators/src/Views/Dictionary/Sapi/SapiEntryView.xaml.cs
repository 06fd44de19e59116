/*
 * A window that only loads the content declared in its XAML.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views.Dictionary.Sapi;

public partial class SapiEntryView : Window
{
    public SapiEntryView()
    {
        this.InitializeComponent();
    }
}
