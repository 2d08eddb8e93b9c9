/*
 * Logging section whose level object holds three level strings: Default, System and Microsoft.
 * Both constructors initialize their members, so a new RichLogging has a non-null LogLevel with
 * all three strings empty.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
[System.Diagnostics.DebuggerDisplay("LogLevel: {LogLevel}")]
public class RichLogging
{
    public RichLogLevel LogLevel { get; set; }
    public RichLogging()
    {
        LogLevel = new RichLogLevel();
    }
}
[System.Diagnostics.DebuggerDisplay("Default: {Default}, System: {System}, Microsoft: {Microsoft}")]
public class RichLogLevel
{
    public string Default { get; set; }
    public string System { get; set; }
    public string Microsoft { get; set; }
    public RichLogLevel()
    {
        Default = string.Empty;
        System = string.Empty;
        Microsoft = string.Empty;
    }
}
