/*
 * Declares a contract that takes a string message together with an AvalonEdit TextEditor to act
 * on.
 */
using ICSharpCode.AvalonEdit;

namespace Cydevex.RealNarrators.Behavior
{
    interface IInputMethod
    {
        void Input(string message, TextEditor textEditor);
    }
}
