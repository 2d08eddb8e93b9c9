/*
 * Opens a shared-mode LiteDB file database and exposes it to callers.
 */
using LiteDB;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data.Context;

public class LiteDbLocalDbContext : ILiteDbContext
{
    public LiteDatabase Database { get; }

    public LiteDbLocalDbContext(string dbPath)
    {
        Database = new LiteDatabase($"Filename= {dbPath}; Connection=shared");
        // Stores empty strings as-is instead of the mapper's default conversion to null.
        Database.Mapper.EmptyStringToNull = false;
    }
}
