namespace Cydevex.RealNarrators.Views.Main
{
    using System.Windows;
    using System.Windows.Controls;

    using Cydevex.RealNarrators.ViewModels.Main;

    using Unity;

    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressView" /> class.
        /// </summary>
        public ProgressView()
        {
            this.InitializeComponent();
            if (Application.Current is App app)
            {
                this.DataContext = app.Container.Resolve<ProgressViewModel>();
            }
        }
    }
}
