/*
 * A user control whose content is loaded entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Dictionary.Mute;

public partial class MuteDictionaryManagerMuteView : UserControl
{
    public MuteDictionaryManagerMuteView()
    {
        this.InitializeComponent();
    }
}
