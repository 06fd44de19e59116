/*
 * Code-behind for a WPF user control whose constructor builds the XAML-defined layout, then
 * fetches an NLog logger named after this class.
 */
using NLog;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EditTagInputView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditTagInputView : UserControl
    {
        private readonly Logger _logger;

        public EditTagInputView()
        {
            InitializeComponent();
            _logger = LogManager.GetCurrentClassLogger();
        }
    }
}
