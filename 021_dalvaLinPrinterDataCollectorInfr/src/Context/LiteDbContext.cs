using LiteDB;
using Microsoft.Extensions.Configuration;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data.Context;

public class LiteDbContext : ILiteDbContext
{
    public LiteDatabase Database { get; }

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
