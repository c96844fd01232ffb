/*
 * Runs a caller-supplied async operation inside a modal generic progress dialog. It returns the
 * operation's result only when the dialog closes with a true result and an object of type T;
 * otherwise it returns default, which is null because T is a class.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Win32;
using Shared.Client.Interfaces;
using Shared.Client.Wpf.Dialogs;

namespace Shared.Client.Wpf.Managers;

public class WpfProgressDialogManager<T> : IProgressDialogManager<T> where T : class
{
    public T? Show(Func<IProgress<int>, CancellationToken, Task<T>> operation)
    {
        var cts = new CancellationTokenSource();

        var genericProgressDialog = new GenericProgressDialog()
        {
            Cts = cts,
            Operation = async (progress, token) => await operation(progress, token)
        };

        if (genericProgressDialog.ShowDialog() is true && genericProgressDialog.OperationResult is not null)
        {
            if (genericProgressDialog.OperationResult is T typedResult)
            {
                return typedResult;
            }
        }
        
        return default;
    }
}
