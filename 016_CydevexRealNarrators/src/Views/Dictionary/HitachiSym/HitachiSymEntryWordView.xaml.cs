using System.Windows.Controls;

// ReSharper disable InconsistentNaming

namespace Cydevex.RealNarrators.Views.Dictionary.HitachiSym
{
    /// <summary>
    /// HitachiSymEntryWordView.xaml の相互作用ロジック
    /// </summary>
    public partial class HitachiSymEntryWordView
    {
        public HitachiSymEntryWordView()
        {
            InitializeComponent();
        }
    }
}
