namespace Shared.Interfaces;

/// <summary>
/// Runs work on the user interface thread, so view models can update bound collections from any
/// thread.
/// </summary>
public interface IUIThreadHelper
{
    void RunOnUIThread(Action action);
    Task RunOnUIThreadAsync(Action action);
    Task RunOnUIThreadAsync(Func<Task> asyncAction);
}
