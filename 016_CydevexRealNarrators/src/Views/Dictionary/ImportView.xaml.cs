/*
 * A window that only loads the content declared in its XAML.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views.Dictionary;

public partial class ImportView : Window
{
    public ImportView()
    {
        this.InitializeComponent();
    }
}
