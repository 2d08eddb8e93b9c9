/*
 * Opens the LiteDatabase at the configured file path when the context is built, and hands it to
 * each repository.
 */
using LiteDB;
using Microsoft.Extensions.Options;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Infra.Data.Common;

namespace dalvaLin.Workstation.Infra.Data.Context
{
    public class LiteDbContext : ILiteDbContext
    {
        public LiteDatabase Database { get; }
        private DbSettings _settings;

        public LiteDbContext(IOptions<DbSettings> dbsettings)
        {
            _settings = dbsettings.Value;
            // Shared mode lets several processes open the same file, with LiteDB opening it for
            // each operation.
            Database = new LiteDatabase($@"Filename={_settings.DatabaseLocation}; Connection=shared");
        }
    }
}
