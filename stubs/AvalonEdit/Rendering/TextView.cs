/*
 * Stand-in for AvalonEdit's TextView (the library is not served here). Inserted layers are put
 * in a panel that lies over the editor's text; DocumentHeight is the height of the TextBox's
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public sealed class TextView
    {
        private readonly TextArea _textArea;

        internal TextView(TextArea textArea)
        {
            _textArea = textArea;
        }

        internal Grid LayerPanel { get; } = new Grid { IsHitTestVisible = false };

        public double DocumentHeight => _textArea.ExtentHeight;

        public void InsertLayer(UIElement layer, KnownLayer referencedLayer, LayerInsertionPosition position)
        {
            LayerPanel.Children.Add(layer);
        }

        public void InvalidateLayer(KnownLayer knownLayer)
        {
            foreach (UIElement layer in LayerPanel.Children)
            {
                layer.InvalidateVisual();
            }
        }
    }

    public enum KnownLayer
    {
        Selection,
    }

    public enum LayerInsertionPosition
    {
        Above,
    }
}
