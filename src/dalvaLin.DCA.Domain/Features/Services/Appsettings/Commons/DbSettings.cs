/*
 * Settings holder for a database location, empty by default rather than null.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
[System.Diagnostics.DebuggerDisplay("Database location: {DatabaseLocation}")]
public class DbSettings
{
    public string DatabaseLocation { get; set; } = string.Empty;
}
