/*
 * Code-behind for a WPF user control whose constructor creates a class-named NLog logger, then
 * builds the XAML layout.
 */
using NLog;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit;
using Cydevex.RealNarrators.Translation;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EditView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditView : UserControl
    {
        private readonly ILogger _logger;

        public EditView()
        {
            // Set first, so the logger is already available while InitializeComponent runs.
            _logger = LogManager.GetCurrentClassLogger();
            InitializeComponent();
        }
    }
}
