using System;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Views
{
    /// <summary>
    /// FileOpenPassDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class FileOpenPassDialogView : Window
    {
        public FileOpenPassDialogView()
        {
            InitializeComponent();
        }

        public String Password
        {
            get { return FloatingPasswordBox.Password; } 
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //If set true, the associated showDialog method will return with success
            this.DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            //If set false, the associated showDialog method will return with failure
            this.DialogResult = false;
        }
    }
}
