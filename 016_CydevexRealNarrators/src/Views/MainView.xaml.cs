using System;
using System.Windows;
using System.Windows.Interop;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// MainView.xaml の相互作用ロジック
    /// </summary>
    internal partial class MainView
    {
        public MainView()
        {
            InitializeComponent();
        }

        /// <summary>The window's handle, created on first use (it does not exist before the window is shown).</summary>
        public IntPtr WindowHandle => new WindowInteropHelper(this).EnsureHandle();
 
    }
}
