using Shared.Events.Interfaces;

namespace Shared.Events.Services;

/// <summary>
/// A handler registered for an event type also receives the events derived from it, so a handler on
/// EntityChangedEvent&lt;T&gt; hears the created, updated and deleted events of T.
/// </summary>
public class EntityEventStore : IEntityEventStore
{
    private readonly List<(Type Type, Action<object> Handler)> _handlers = [];
    private readonly Lock _lock = new();

    public Task Raise<TEvent>(TEvent evt) where TEvent : notnull
    {
        List<(Type Type, Action<object> Handler)> handlers;
        lock (_lock) handlers = [.. _handlers];
        foreach (var (type, handler) in handlers)
        {
            if (type.IsInstanceOfType(evt)) handler(evt);
        }
        return Task.CompletedTask;
    }

    public void RegisterHandler<TEvent>(Action<TEvent> handler)
    {
        lock (_lock) _handlers.Add((typeof(TEvent), evt => handler((TEvent)evt)));
    }
}
