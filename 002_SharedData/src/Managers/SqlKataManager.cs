using Microsoft.EntityFrameworkCore;
using SqlKata.Execution;
using System.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;

namespace Shared.Data.Managers;

// Static class for SqlKata query factory management (configured via SetQueryFactory)
public static class SqlKataManager
{
    private static QueryFactory? _queryFactory;
    private static DatabaseFacade? _database;

    /// <summary>
    /// Static, process-wide state, so the last call wins for every caller. Without a database,
    /// GetTransaction always returns null and queries run outside any EF transaction.
    /// </summary>
    public static void SetQueryFactory(QueryFactory queryFactory, DatabaseFacade? database = null)
    {
        _queryFactory = queryFactory;
        _database = database;
    }

    public static QueryFactory GetQueryFactory()
    {
        if (_queryFactory is null)
            throw new InvalidOperationException("QueryFactory is null");

        return _queryFactory;
    }
    
    /// <summary>
    /// Get the database transaction from the context to be used in SqlKata queries
    /// Ensures repository and direct database operations are part of the same transaction
    /// </summary>
    /// <returns>The current transaction or null if no transaction is active</returns>
    public static IDbTransaction? GetTransaction()
    {
        // Throws when no factory is set, even if a database was given.
        if (_queryFactory is null)
            throw new InvalidOperationException("QueryFactory is null");

        return _database?.CurrentTransaction?.GetDbTransaction();
    }
}
