/*
 * Works like CustomDropHandler, except that the test for which dropped paths count is a predicate
 * given to the constructor. When any path satisfies it, the drag is marked as a copy and the drop
 * raises FileDrop with every dropped path. Otherwise the drop falls back to the library default.
 */
using System;
using System.Linq;
using System.Windows;

using GongSolutions.Wpf.DragDrop;

namespace Cydevex.RealNarrators.Behavior
{
    public class CustomDropHandler2 : DefaultDropHandler
    {
        private readonly Func<string, bool> _isSupported;

        public CustomDropHandler2(Func<string, bool> isSupported)
        {
            _isSupported = isSupported;
        }

        public event EventHandler<string[]> FileDrop;

        public override void DragOver(IDropInfo dropInfo)
        {
            if (dropInfo.Data is DataObject dataObject
                && dataObject.ContainsFileDropList()
                && dataObject.GetFileDropList().OfType<string>().Any(_isSupported))
            {
                dropInfo.Effects = DragDropEffects.Copy;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
            else
            {
                // The drag feedback never defers to the base handler: any other drag always shows
                // an insert marker with a move effect.
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = DragDropEffects.Move;
            }
        }

        public override void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.Data is DataObject dataObject
                && dataObject.ContainsFileDropList()
                && dataObject.GetFileDropList().OfType<string>().Any(_isSupported))
            {
                var dropFromFiles = dataObject.GetFileDropList();
                // All dropped paths are forwarded, including those the predicate rejects.
                OnFileDrop(dropFromFiles.OfType<string>().ToArray());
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
