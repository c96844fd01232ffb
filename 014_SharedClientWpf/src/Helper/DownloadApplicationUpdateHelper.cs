/*
 * Runs the release service's update download behind a modal progress dialog and returns the
 * download's string result, or null when the dialog does not end with one. The service call
 * receives the dialog's progress reporter and cancellation token, so the dialog drives both
 * progress display and cancellation. The message dialog manager is taken from the service locator
 * at construction and is used only by the older path, which shows a non-modal dialog and tells the
 * user when the download was cancelled.
 */
using CommunityToolkit.Mvvm.Messaging;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Services;
using Shared.Client.Wpf.Dialogs;
using Shared.DI.Infrastructure;
using GenericProgressDialog = Shared.Client.Wpf.Dialogs.GenericProgressDialog;

namespace Shared.Client.Wpf.Helper;

public class DownloadApplicationUpdateHelper
{
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ApiReleaseService _releaseService;

    public DownloadApplicationUpdateHelper(ApiReleaseService releaseService)
    {
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _releaseService = releaseService;
    }

    public async Task<string?> DownloadApplicationUpdateAsync()
    {
        var cts = new CancellationTokenSource();

        var genericProgressDialog = new GenericProgressDialog()
        {
            Cts = cts,
            Operation = async (progress, token) => await _releaseService.DownloadApplicationUpdate(progress, token)
        };

        // A true dialog result and a non-null string result are both required; any other outcome
        // falls through to null.
        if (genericProgressDialog.ShowDialog() is true && genericProgressDialog.OperationResult is not null)
        {
            if (genericProgressDialog.OperationResult is string result)
            {
                return result;
            }
        }

        await Task.CompletedTask;

        return null;
    }
    
    public async Task<string?> DownloadApplicationUpdateAsyncOld()
    {
        var cts = new CancellationTokenSource();

        var progressDialog = new ProgressDialog { Cts = cts };

        // Progress reporter
        var progress = new Progress<int>(percent =>
        {
            // ReportProgress goes through the dialog's dispatcher so it runs on the dialog's UI
            // thread.
            progressDialog.Dispatcher.Invoke(() => progressDialog.ReportProgress(percent));
        });

        progressDialog.Show();

        try
        {
            // Awaiting inside try keeps the dialog open until the download ends; exceptions other
            // than cancellation still propagate after finally closes the dialog.
            return await _releaseService.DownloadApplicationUpdate(progress, cts.Token);
        }
        catch (OperationCanceledException)
        {
            // Closing here dismisses the progress window before the cancellation message appears;
            // finally then calls Close a second time.
            progressDialog.Close();
            
            // Handle cancellation
            _messageDialogManager?.Show(
                "Operação cancelada pelo utilizador",
                "Operação cancelada",
                MessageDialogButton.Ok,
                MessageDialogIcon.Information);
        }
        finally
        {
            progressDialog.Close();
        }

        return null;
    }
}
