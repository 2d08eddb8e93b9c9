/*
 * Settings holder for a database name, empty by default.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
[System.Diagnostics.DebuggerDisplay("DatabaseSettings: {Name}")]
public class DatabaseSettings
{
    public string Name { get; set; } = string.Empty;
}
