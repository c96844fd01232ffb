/*
 * Stores horizontal and vertical scale factors, both 1 initially, and raises ScaleChanged after
 * UpdateScale sets them.
 */
namespace Shared.Wpf.Managers;

public class TerminalScaleManager {
    public delegate void ScaleChangedEventHandler(object sender, double scaleX, double scaleY);

    public event ScaleChangedEventHandler? ScaleChanged;
    public double ScaleX { get; private set; } = 1;
    public double ScaleY { get; private set; } = 1;

    public void UpdateScale(double scaleX, double scaleY) {
        ScaleX = scaleX;
        ScaleY = scaleY;
        // Fires even when the values are unchanged.
        ScaleChanged?.Invoke(this, scaleX, scaleY);
    }

}
