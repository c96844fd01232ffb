/*
 * Runs actions on the WPF application's dispatcher thread. When the caller is already on that
 * thread, the action is called directly; otherwise it is marshalled through
 * Application.Current.Dispatcher. The asynchronous forms turn an exception thrown inline into a
 * faulted task, so callers see failures the same way on either path.
 */
using System.Windows;
using System.Windows.Threading;
using Shared.Interfaces;

namespace Shared.Client.Wpf.Helper;

public class WpfUIThreadHelper : IUIThreadHelper
{
    public void RunOnUIThread(Action action)
    {
        var dispatcher = Application.Current.Dispatcher;
        
        if (dispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            // Invoke blocks the calling thread until the UI thread has run the action.
            dispatcher.Invoke(action);
        }
    }

    public Task RunOnUIThreadAsync(Action action)
    {
        var dispatcher = Application.Current.Dispatcher;
        
        if (dispatcher.CheckAccess())
        {
            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }
        
        return dispatcher.InvokeAsync(action).Task;
    }

    public Task RunOnUIThreadAsync(Func<Task> asyncAction)
    {
        var dispatcher = Application.Current.Dispatcher;
        
        if (dispatcher.CheckAccess())
        {
            try
            {
                return asyncAction();
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }
        
        // InvokeAsync on a Func<Task> gives a Task<Task>; unwrapping it yields a task that
        // completes when the task returned by asyncAction finishes.
        return dispatcher.InvokeAsync(asyncAction).Task.Unwrap();
    }
}
