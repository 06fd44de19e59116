using System;
using System.Windows;
using System.Windows.Interop;
using MaterialDesignThemes.Wpf;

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

            var handle = new WindowInteropHelper(this);
            WindowHandle = handle.Handle;
        }

        public IntPtr WindowHandle { get; }
 
    }
}
