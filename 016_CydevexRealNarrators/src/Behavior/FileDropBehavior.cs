/*
 * Makes any element accept file drops and hand them to a bound command. The drag shows a copy only
 * when the data is a file list that contains a supported PowerPoint file or an existing folder.
 * The drop then passes the full path array to FileDropCommand. Events that another handler has
 * already handled are left alone.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

using System.IO;

namespace Cydevex.RealNarrators.Behavior
{
    public class FileDropBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty FileDropCommandProperty =
            DependencyProperty.Register("FileDropCommand", typeof(ICommand), typeof(FileDropBehavior), new PropertyMetadata(null));

        public ICommand FileDropCommand
        {
            get => (ICommand)GetValue(FileDropCommandProperty);
            set => SetValue(FileDropCommandProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Without AllowDrop the element receives no drag events at all.
            AssociatedObject.AllowDrop = true;

            AssociatedObject.DragOver += AssociatedObject_DragOver;
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Drop -= AssociatedObject_Drop;
            AssociatedObject.DragOver -= AssociatedObject_DragOver;
        }

        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            if (e.Handled)
                return;

            // Starting at None means any early return below shows the drag as refused.
            e.Effects = DragDropEffects.None;

            // Passing true also accepts data that can be converted to the file-drop format.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop, true)) return;
            if (!(e.Data.GetData(DataFormats.FileDrop) is string[] filePaths)) return;

            // PPT/PPTXファイル、もしくはフォルダが含まれていなければ弾く
            if (!filePaths.Any(x => PptxDocumentType.IsSupported(x) || PptDocumentType.IsSupported(x) || Directory.Exists(x))) return;

            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            if (e.Handled)
                return;

            var filePaths = e.Data.GetData(DataFormats.FileDrop) as string[];

            if (filePaths != null)
            {
                // Every dropped path goes to the command, unsupported entries included, and
                // CanExecute is not consulted.
                FileDropCommand.Execute(filePaths);
            }
        }
    }
}
