/*
 * Drives FastReport for the application. Init sets up the shared designer settings. Export, Print
 * and Design each build a fresh Report from a ReportFile's stored bytes and named data sources.
 * Export renders PDF bytes, Print sends the report to a named printer without a dialog, and Design
 * opens the designer and writes saved layouts back into the ReportFile. Init's handlers trim the
 * designer menu while a designer is open.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using FastReport;
using FastReport.Design;
using FastReport.Design.StandardDesigner;
using FastReport.Export.Pdf;
using FastReport.Utils;
using Reporting.Interfaces;
using Shared.Data.Entities;

namespace Reporting.Wpf.Managers;

public class ReportManager : IReportManager
{
    /// <summary>
    /// Menu of the currently open designer; set on DesignerLoaded and reset to null on
    /// DesignerClosed.
    /// </summary>
    private DesignerMenu? _mainMenu;
    public Action? OnSave;
    
    public ReportManager()
    { }


    private void DesignerSettings_CustomOpenReport(object? sender, OpenSaveReportEventArgs e)
    {
    }


    private void DesignerSettings_CustomOpenDialog(object? sender, OpenSaveDialogEventArgs e)
    {
    }

    private void DesignerSettings_CustomSaveDialog(object? sender, OpenSaveDialogEventArgs e)
    {
    }

    public void Init()
    {
        Config.CompilerWarmup();
        // Switches FastReport's resource strings to the pt-PT locale.
        Res.LoadLocale(new CultureInfo("pt-pt"));
        
        // Handlers go onto the process-wide Config.DesignerSettings, so they affect every designer
        // opened after Init.
        Config.DesignerSettings.DesignerClosed += (sender, e) => { _mainMenu = null; };
        
        Config.DesignerSettings.DesignerLoaded += (sender, e) =>
        {
            if (sender == null) return;
            
            var designerControl = sender as DesignerControl;

            _mainMenu = designerControl!.MainMenu;

            // Hides the cloud, save-as, random-data and add-data commands from the designer menu.
            _mainMenu.miFileSaveToCloud.Visible = false;
            _mainMenu.miFileCloudPreview.Visible = false;
            _mainMenu.miFileOpenViaCloud.Visible = false;
            _mainMenu.miFileSaveAs.Visible = false;
            _mainMenu.miFileSaveWithRandomData.Visible = false;
            _mainMenu.miDataAdd.Visible = false;
        };
        
        Config.DesignerSettings.CustomSaveDialog += DesignerSettings_CustomSaveDialog;
        Config.DesignerSettings.CustomOpenDialog += DesignerSettings_CustomOpenDialog;
        Config.DesignerSettings.CustomOpenReport += DesignerSettings_CustomOpenReport;
    }

    
    public async Task<byte[]> Export(ReportFile reportFile, string printer, Dictionary<string, IEnumerable>? data )
    {
        var report = new Report();
        
        if (data != null)
        {
            // Each key is registered as the data source name for its enumerable.
            foreach (var (key, value) in data)
            {
                report.RegisterData(value, key);   
            }
        }

        // When Content is null or empty, no template is loaded and the blank Report is exported.
        if (reportFile.Content is { Length: > 0 })
            report.Load(new MemoryStream(reportFile.Content));
        
        report.PrintSettings.Printer = printer;
        report.PrintSettings.ShowDialog = false;
        // The PDF is written to a MemoryStream whose bytes go back to the caller.
        var pdf = new MemoryStream();
        report.Export(new PDFExport(),pdf);
        await Task.CompletedTask;
        return pdf.ToArray();
    }

    public async Task Print(ReportFile reportFile, string printer, int numCopies, Dictionary<string, IEnumerable>? data)
    {
        var report = new Report();
        
        if (data != null)
        {
            foreach (var (key, value) in data)
            {
                report.RegisterData(value, key);   
            }
        }
        
        if (reportFile.Content is { Length: > 0 })
            report.Load(new MemoryStream(reportFile.Content));
        
        report.PrintSettings.Printer = printer;
        report.PrintSettings.Copies = numCopies;
        
        // With ShowDialog false, Print goes straight to the given printer without prompting.
        report.PrintSettings.ShowDialog = false;
        report.Print();
        await Task.CompletedTask;
    }

    public async Task<bool> Design(ReportFile reportFile, Dictionary<string, IEnumerable>? data, Func<ReportFile, Task>? callback)
    {
        var report = new Report();
        
        if (data != null)
        {
            foreach (var (key, value) in data)
            {
                report.RegisterData(value, key);   
            }
        }
        
        if (reportFile.Content is { Length: > 0 })
        {
            report.Load(new MemoryStream(reportFile.Content));
            // FileName is set only when a template was loaded, taken from the ReportFile's Name.
            report.FileName = reportFile.Name;
        }

        // Designer_Save is attached only around the Design call, so saves from this session write
        // into this reportFile; removing it afterward stops later designer sessions from updating
        // it.
        Config.DesignerSettings.CustomSaveReport += Designer_Save;
        
        var saved = report.Design();

        Config.DesignerSettings.CustomSaveReport -= Designer_Save;

        // Serializes the designer's report to bytes, replaces reportFile.Content with them, then
        // awaits callback so the caller can persist the updated file.
        async void Designer_Save(object? sender, OpenSaveReportEventArgs e)
        {
            var str = new MemoryStream();
            
            e.Report.Save(str);
                
            reportFile.Content = str.ToArray();

            if (callback != null)
                await callback.Invoke(reportFile);        
        }


        return await Task.FromResult(saved);
    }
}
