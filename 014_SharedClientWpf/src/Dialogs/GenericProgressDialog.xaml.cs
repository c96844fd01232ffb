using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Dialogs;

/// <summary>
/// Runs Operation as soon as it is shown, with a progress bar and a cancel button. It closes with
/// true and the operation's value in OperationResult, or with false when cancelled or failed.
/// </summary>
[ObservableObject]
public partial class GenericProgressDialog : Window
{
    [ObservableProperty]
    private int progress;

    public CancellationTokenSource Cts { get; set; } = new();

    public Func<IProgress<int>, CancellationToken, Task<object?>>? Operation { get; set; }

    public object? OperationResult { get; private set; }

    public GenericProgressDialog()
    {
        InitializeComponent();
        DataContext = this;
    }

    private async void Window_Loaded(object sender, RoutedEventArgs e)
    {
        if (Operation is null)
        {
            DialogResult = false;
            return;
        }

        // Progress<T> posts back to this (UI) thread, so the bar can be set directly.
        var reporter = new Progress<int>(percent => Progress = percent);
        try
        {
            OperationResult = await Operation(reporter, Cts.Token);
            DialogResult = true;
        }
        catch (OperationCanceledException)
        {
            DialogResult = false;
        }
        catch (Exception ex)
        {
            ServiceLocator.GetRequiredService<IMessageDialogManager>().Show(ex.Message, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
            DialogResult = false;
        }
    }

    [RelayCommand]
    private void Cancel()
    {
        Cts.Cancel();
    }
}
