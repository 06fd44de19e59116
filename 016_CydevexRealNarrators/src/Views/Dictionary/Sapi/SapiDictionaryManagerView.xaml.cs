/*
 * A user control that does nothing beyond loading its XAML-defined content.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Dictionary.Sapi;

public partial class SapiDictionaryManagerView : UserControl
{
    public SapiDictionaryManagerView()
    {
        this.InitializeComponent();
    }
}
