/*
 * Provides three shared ways to put a message into an AvalonEdit editor: replace the current
 * selection, append it at the end of the document, or insert it at the start. Each is a stateless
 * singleton behind a static property, so callers pick a behavior by picking an instance.
 */
using ICSharpCode.AvalonEdit;

namespace Cydevex.RealNarrators.Behavior
{
    internal static class InputMethod
    {
        private class ReplaceMethod : IInputMethod
        {
            public void Input(string message, TextEditor textEditor)
            {
                textEditor.SelectedText = message;
            }
        }

        private class AppendMethod : IInputMethod
        {
            public void Input(string message, TextEditor textEditor)
            {
                textEditor.AppendText(message);
            }
        }

        private class InsertHeadMethod : IInputMethod
        {
            public void Input(string message, TextEditor textEditor)
            {
                // An empty selection at offset 0 turns the SelectedText assignment below into a
                // plain insertion at the document start, and any earlier selection is lost.
                textEditor.SelectionStart = 0;
                textEditor.SelectionLength = 0;
                textEditor.SelectedText = message;
            }
        }

        public static IInputMethod Replace { get; } = new ReplaceMethod();
        public static IInputMethod Append { get; } = new AppendMethod();
        public static IInputMethod InsertHead { get; } = new InsertHeadMethod();

    }
}
