namespace Shared.Events.Interfaces;

/// <summary>
/// The in-process store through which services announce entity changes and view models listen to them.
/// </summary>
public interface IEntityEventStore
{
    Task Raise<TEvent>(TEvent evt) where TEvent : notnull;
    void RegisterHandler<TEvent>(Action<TEvent> handler);
}
