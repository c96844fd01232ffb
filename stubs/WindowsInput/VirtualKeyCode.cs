// Stand-in for WindowsInput.Native.VirtualKeyCode of the InputSimulator package (not served here): the Windows
// virtual-key codes that Shared.Wpf sends.
namespace WindowsInput.Native
{
    internal enum VirtualKeyCode
    {
        RETURN = 0x0D,
    }
}
