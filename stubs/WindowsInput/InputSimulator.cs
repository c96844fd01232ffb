// Stand-in for the InputSimulator package (WindowsInput; not served here): InputSimulator.Keyboard.KeyPress,
// the one call Shared.Wpf's KeyboardSupport makes. Instead of a system-wide key event it raises the key down
// and key up events, preview first, on the element that holds keyboard focus.
using System.Windows;
using System.Windows.Input;
using WindowsInput.Native;

namespace WindowsInput
{
    internal class InputSimulator
    {
        public KeyboardSimulator Keyboard { get; } = new();
    }

    internal class KeyboardSimulator
    {
        public KeyboardSimulator KeyPress(VirtualKeyCode keyCode)
        {
            if (System.Windows.Input.Keyboard.FocusedElement is not UIElement target)
            {
                return this;
            }
            var source = PresentationSource.FromVisual(target);
            if (source == null)
            {
                return this;
            }

            var key = KeyInterop.KeyFromVirtualKey((int)keyCode);
            foreach (var routedEvent in new[] { System.Windows.Input.Keyboard.PreviewKeyDownEvent, System.Windows.Input.Keyboard.KeyDownEvent,
                                                System.Windows.Input.Keyboard.PreviewKeyUpEvent, System.Windows.Input.Keyboard.KeyUpEvent })
            {
                target.RaiseEvent(new KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, source, 0, key) { RoutedEvent = routedEvent });
            }
            return this;
        }
    }
}
