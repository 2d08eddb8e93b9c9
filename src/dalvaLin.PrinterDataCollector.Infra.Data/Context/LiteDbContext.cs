using LiteDB;
using Microsoft.Extensions.Configuration;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;
using dalvaLin.PrinterDataCollector.Domain.Features.Counters;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;
using dalvaLin.PrinterDataCollector.Domain.Features.Supplies;

namespace dalvaLin.PrinterDataCollector.Infra.Data.Context;

public class LiteDbContext : ILiteDbContext
{
    public LiteDatabase Database { get; }

    static LiteDbContext()
    {
        // Every context maps with BsonMapper.Global, which builds a type's mapping on its first use
        // and fails ("Collection was modified") when two threads build it at once. The monitoring
        // and events jobs first store printers, readings and events from parallel tasks, so those
        // types are mapped here, once.
        BsonMapper.Global.Entity<Printer>();
        BsonMapper.Global.Entity<Reading>();
        BsonMapper.Global.Entity<Event>();
        BsonMapper.Global.Entity<Counter>();
        BsonMapper.Global.Entity<Supply>();
    }

    public LiteDbContext()
    {
        var configuration = new ConfigurationBuilder()
            .AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: true)
            .AddEnvironmentVariables()
            .Build();
        // Environment variables are added after the JSON file, so LiteDbOptions__DatabaseLocation
        // takes precedence over the file setting.
        var databaseLocation = configuration.GetSection("LiteDbOptions")["DatabaseLocation"];

        // Shared connection mode lets more than one process open the same database file.
        Database = new LiteDatabase($"Filename= {databaseLocation}; Connection=shared");
        // Keeps empty strings as stored rather than turning them into null.
        Database.Mapper.EmptyStringToNull = false;
    }
}
