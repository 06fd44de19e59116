/*
 * Stand-in for gong-wpf-dragdrop (the library is not served here). An element marked with
 * DragDrop.IsDropTarget passes WPF's DragOver and Drop events to its DropHandler as IDropInfo.
 * No drag sources and no adorners are drawn: DropTargetAdorner is only kept, and the default
 * handler accepts nothing (there is nothing in the application to move between lists).
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        object Data { get; }

        DragDropEffects Effects { get; set; }

        Type DropTargetAdorner { get; set; }
    }

    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }

    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragOver(IDropInfo dropInfo)
        {
            dropInfo.Effects = DragDropEffects.None;
        }

        public virtual void Drop(IDropInfo dropInfo)
        {
        }
    }

    public static class DropTargetAdorners
    {
        public static Type Insert { get; } = typeof(Adorner);
    }

    public static class DragDrop
    {
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop),
                new PropertyMetadata(false, IsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty =
            DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));

        private static readonly IDropTarget DefaultHandler = new DefaultDropHandler();

        public static bool GetIsDropTarget(UIElement element) => (bool)element.GetValue(IsDropTargetProperty);

        public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

        public static IDropTarget GetDropHandler(UIElement element) => (IDropTarget)element.GetValue(DropHandlerProperty);

        public static void SetDropHandler(UIElement element, IDropTarget value) => element.SetValue(DropHandlerProperty, value);

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not UIElement element) { return; }
            element.DragEnter -= OnDragOver;
            element.DragOver -= OnDragOver;
            element.Drop -= OnDrop;
            element.AllowDrop = (bool)e.NewValue;
            if ((bool)e.NewValue)
            {
                element.DragEnter += OnDragOver;
                element.DragOver += OnDragOver;
                element.Drop += OnDrop;
            }
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            // Data is always WPF's raw IDataObject. gong's DropInfo gives the dragged items for
            // drags it started itself and the data object only for drags from elsewhere, and it
            // also carries target item, index and more members that this stub lacks.
            var info = new DropInfo(e.Data);
            Handler(sender).DragOver(info);
            e.Effects = info.Effects;
            e.Handled = true;
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            var info = new DropInfo(e.Data);
            Handler(sender).Drop(info);
            e.Handled = true;
        }

        private static IDropTarget Handler(object sender) => GetDropHandler((UIElement)sender) ?? DefaultHandler;

        private sealed class DropInfo : IDropInfo
        {
            public DropInfo(object data)
            {
                Data = data;
            }

            public object Data { get; }

            public DragDropEffects Effects { get; set; }

            public Type DropTargetAdorner { get; set; }
        }
    }
}
