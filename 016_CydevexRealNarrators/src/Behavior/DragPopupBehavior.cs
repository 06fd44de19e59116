/*
 * Lets the user drag a Popup with the left mouse button. Pressing the button records the pointer's
 * screen position and captures the mouse on the popup's child. Each move while the button is held
 * adds the change in screen position to the popup's offsets. Releasing the button ends the drag
 * and releases capture.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Cydevex.RealNarrators.Behavior
{
    public class DragPopupBehavior : Behavior<Popup>
    {
        private bool _mouseDown;
        private Point _oldPosition;

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
            AssociatedObject.MouseMove += AssociatedObject_MouseMove;
            AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonUp;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= AssociatedObject_MouseLeftButtonDown;
            AssociatedObject.MouseMove -= AssociatedObject_MouseMove;
            AssociatedObject.MouseLeftButtonUp -= AssociatedObject_MouseLeftButtonUp;

            base.OnDetaching();
        }

        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _mouseDown = false;
            AssociatedObject.Child.ReleaseMouseCapture();
        }

        private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_mouseDown)
            {
                return;
            }

            // Screen coordinates are used because the popup moves under the pointer, which would
            // shift any position measured relative to it.
            var mousePos = AssociatedObject.PointToScreen(e.GetPosition(AssociatedObject));
            var diff = mousePos - _oldPosition;
            _oldPosition = mousePos;

            // Example: a move from (100, 100) to (110, 95) shifts the popup 10 right and 5 up.
            AssociatedObject.HorizontalOffset += diff.X;
            AssociatedObject.VerticalOffset += diff.Y;
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mouseDown = true;
            _oldPosition = AssociatedObject.PointToScreen(e.GetPosition(AssociatedObject));
            // Capturing on the child keeps move and button-up events arriving while the pointer is
            // outside the popup.
            AssociatedObject.Child.CaptureMouse();
        }
    }
}
