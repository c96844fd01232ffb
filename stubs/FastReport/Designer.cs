// Stand-in for FastReport's designer control and its main menu (the FastReport package is not
// served here): the menu entries the callers hide, with no window behind them.
namespace FastReport.Design.StandardDesigner
{
    public class DesignerMenuItem
    {
        public bool Visible { get; set; } = true;
    }

    public class DesignerMenu
    {
        public DesignerMenuItem miFileSaveToCloud { get; } = new();
        public DesignerMenuItem miFileCloudPreview { get; } = new();
        public DesignerMenuItem miFileOpenViaCloud { get; } = new();
        public DesignerMenuItem miFileSaveAs { get; } = new();
        public DesignerMenuItem miFileSaveWithRandomData { get; } = new();
        public DesignerMenuItem miDataAdd { get; } = new();
    }
}

namespace FastReport.Design
{
    public class DesignerControl
    {
        public StandardDesigner.DesignerMenu MainMenu { get; } = new();
    }
}
