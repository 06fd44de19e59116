/*
 * Code-behind for a WPF user control that builds its XAML content and keeps an NLog logger.
 */
using System.Windows.Controls;
using NLog;
using Unity;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// TranslationView.xaml の相互作用ロジック
    /// </summary>
    public partial class TranslationView : UserControl
    {
        private readonly ILogger _logger;

        /// <summary>
        /// This attribute marks the constructor that Unity calls when it resolves the view.
        /// </summary>
        [InjectionConstructor]
        public TranslationView()
        {
            _logger = LogManager.GetCurrentClassLogger();
            InitializeComponent();
        }
    }
}
