/*
 * Logging section with a single default level string; the constructor creates the nested level
 * object, so LogLevel isn't null on a new instance.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
[System.Diagnostics.DebuggerDisplay("LogLevel: {LogLevel}")]
public class DefaultLogging
{
    public DefaultLogLevel LogLevel { get; set; }
    public DefaultLogging()
    {
        LogLevel = new DefaultLogLevel();
    }
}
[System.Diagnostics.DebuggerDisplay("Default: {Default}")]
public class DefaultLogLevel
{
    public string Default { get; set; } = string.Empty;
}
