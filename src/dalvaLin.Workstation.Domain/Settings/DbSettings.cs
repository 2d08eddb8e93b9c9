/*
 * The "DbSettings" configuration section, holding the database location, which is empty until
 * bound.
 */
namespace dalvaLin.Workstation.Domain.Settings;

public class DbSettings
{
    public static readonly string Position = "DbSettings";
    public string DatabaseLocation { get; set; } = string.Empty;
}
