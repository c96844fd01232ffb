/*
 * A WPF window that binds to itself to show a percentage set through ReportProgress; its Cancel
 * command cancels whichever token source the caller assigned to Cts.
 */
using System.Windows;


using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Shared.Client.Wpf.Dialogs;

[ObservableObject]
public partial class ProgressDialog : Window
{
    [ObservableProperty]
    private int progress;

    public CancellationTokenSource Cts { get; set; }

    public ProgressDialog()
    {
        InitializeComponent();
        DataContext = this;
    }

    public async Task RunTask(Task task, IProgress<int> progress)
    {
        var progressReporter = new Progress<int>();
        await task;
    }

    public void ReportProgress(int percent)
    {
        // The generated Progress setter raises PropertyChanged, which refreshes the bound view.
        Progress = percent;
    }

    [RelayCommand]
    private void Cancel()
    {
        // Does nothing if Cts was never set.
        Cts?.Cancel();
    }
}
