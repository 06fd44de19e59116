/*
 * A GongSolutions drop handler that treats dragged files specially. If at least one dropped path
 * is a supported PowerPoint file or an existing folder, the drag shows a copy insert marker and
 * the drop raises FileDrop with the paths. Any other drag, such as moving items within a list,
 * falls back to the library's default handling.
 */
using System;
using System.Linq;
using System.Windows;

using System.IO;

using GongSolutions.Wpf.DragDrop;

namespace Cydevex.RealNarrators.Behavior
{
    public class CustomDropHandler : DefaultDropHandler
    {
        public event EventHandler<string[]> FileDrop;

        public override void DragOver(IDropInfo dropInfo)
        {
            if (dropInfo.Data is DataObject dataObject
                && dataObject.ContainsFileDropList()
                && dataObject.GetFileDropList().OfType<string>().Any(x => PptxDocumentType.IsSupported(x) || PptDocumentType.IsSupported(x) || Directory.Exists(x)))
            {
                dropInfo.Effects = DragDropEffects.Copy;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
            else
            {
                base.DragOver(dropInfo);
            }
        }

        public override void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.Data is DataObject dataObject
                && dataObject.ContainsFileDropList()
                && dataObject.GetFileDropList().OfType<string>().Any(x => PptxDocumentType.IsSupported(x) || PptDocumentType.IsSupported(x) || Directory.Exists(x)))
            {
                var filePaths = dataObject.GetFileDropList();
                // The whole list is passed on, unsupported entries included. For example, dropping
                // a .pptx and a .txt together raises FileDrop with both paths, and subscribers
                // must filter.
                OnFileDrop(filePaths.OfType<string>().ToArray());
            }
            else
            {
                base.Drop(dropInfo);
            }
        }

        protected virtual void OnFileDrop(string[] e)
        {
            FileDrop?.Invoke(this, e);
        }
    }
}
