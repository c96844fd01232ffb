// Stand-in for FastReport's Report (the FastReport package is not served here). It keeps the layout
// bytes, the registered data sets and the print settings; there is no report engine, so nothing is
// rendered, and a printer is a device, so Print sends nothing anywhere.
using System.Collections;
using System.IO;
using FastReport.Design;
using FastReport.Export;
using FastReport.Utils;

namespace FastReport
{
    public class PrintSettings
    {
        public string Printer { get; set; } = string.Empty;
        public bool ShowDialog { get; set; } = true;
        public int Copies { get; set; } = 1;
    }

    public class Report
    {
        private byte[] _layout = [];
        private readonly Dictionary<string, IEnumerable> _data = new();

        public PrintSettings PrintSettings { get; } = new();
        public string FileName { get; set; } = string.Empty;

        public void Load(string fileName)
        {
            _layout = File.ReadAllBytes(fileName);
            FileName = fileName;
        }

        public void Load(Stream stream)
        {
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            _layout = copy.ToArray();
        }

        public void Save(Stream stream)
        {
            stream.Write(_layout, 0, _layout.Length);
        }

        public void RegisterData(IEnumerable data, string name)
        {
            _data[name] = data;
        }

        /// <summary>
        /// With no engine there are no pages to prepare.
        /// </summary>
        public bool Prepare()
        {
            return false;
        }

        public void Print()
        {
            Prepare();
            PrintPrepared();
        }

        public void PrintPrepared()
        {
        }

        public void Export(ExportBase export, Stream stream)
        {
            Prepare();
            export.Export(this, stream);
        }

        /// <summary>
        /// Opens and closes the designer without a window: the loaded and closed handlers run, no
        /// change is made, so nothing is saved and the result is false.
        /// </summary>
        public bool Design()
        {
            var designer = new DesignerControl();
            Config.DesignerSettings.OnDesignerLoaded(designer);
            Config.DesignerSettings.OnDesignerClosed(designer);
            return false;
        }
    }
}
