/*
 * Event payloads for the entity event store: counts of rows created, updated and deleted, a single
 * changed entity, and terminal connect and disconnect notices.
 */
using Shared.Data.Entities;

namespace Shared.Events;

/// <summary>Some rows of T were created, updated or deleted.</summary>
public class EntitiesChangedEvent<T>(int created, int updated, int deleted)
{
    public int Created { get; } = created;
    public int Updated { get; } = updated;
    public int Deleted { get; } = deleted;
}

/// <summary>One entity of T changed.</summary>
public class EntityChangedEvent<T>(T entity, int created, int updated, int deleted) : EntitiesChangedEvent<T>(created, updated, deleted)
{
    public T Entity { get; } = entity;
}

/// <summary>
/// Each single-entity event fixes its counts, so a created event carries 1, 0, 0 to handlers
/// registered on its base types.
/// </summary>
public class EntityCreatedEvent<T>(T entity) : EntityChangedEvent<T>(entity, 1, 0, 0);

public class EntityUpdatedEvent<T>(T entity) : EntityChangedEvent<T>(entity, 0, 1, 0);

public class EntityDeletedEvent<T>(T entity) : EntityChangedEvent<T>(entity, 0, 0, 1);

public class TerminalConnectedEvent(Terminal terminal)
{
    public Terminal Terminal { get; } = terminal;
}

public class TerminalDisconnectedEvent(Terminal terminal)
{
    public Terminal Terminal { get; } = terminal;
}
