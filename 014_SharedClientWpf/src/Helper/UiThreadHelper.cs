/*
 * Runs work on the WPF application's dispatcher thread and returns a task that completes when that
 * work finishes; a caller already on that thread runs the delegate inline instead of queuing it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Shared.Client.Wpf.Helper
{
    public static class UIThreadHelper
    {
        public static Task RunOnUIThreadAsync(Action action)
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
                return dispatcher.InvokeAsync(action).Task;

            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                // A synchronous throw becomes a faulted task, so callers see failures the same way
                // as on the queued path.
                return Task.FromException(ex);
            }
        }

        public static Task RunOnUIThreadAsync(Func<Task> asyncAction)
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            // The dispatcher's task finishes once the delegate returns its task, so it is unwrapped
            // to follow the inner task until it completes.
            if (!dispatcher.CheckAccess())
                return dispatcher.InvokeAsync(asyncAction).Task.Unwrap();

            try
            {
                // The delegate's own task is returned as is, so its completion and faults reach
                // the caller directly.
                return asyncAction();
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }
    }
}
