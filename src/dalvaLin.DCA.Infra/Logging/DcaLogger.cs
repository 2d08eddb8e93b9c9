using Serilog;
using Serilog.Events;

namespace dalvaLin.DCA.Infra.Logging;

/// <summary>
/// Writes through Serilog's shared logger, which the host sets up with
/// <see cref="LoggingExtensions.ConfigureUnifiedLogging"/>. The logger is looked up on every call,
/// so entries written before the host replaced it still go somewhere.
/// </summary>
public class DcaLogger : ILog
{
    public void Trace(string template, params object[] args) => Write(LogEventLevel.Verbose, template, args);

    public void Dbg(string template, params object[] args) => Write(LogEventLevel.Debug, template, args);

    public void Info(string template, params object[] args) => Write(LogEventLevel.Information, template, args);

    public void Warn(string template, params object[] args) => Write(LogEventLevel.Warning, template, args);

    public void Err(string template, params object[] args) => Write(LogEventLevel.Error, template, args);

    private static void Write(LogEventLevel level, string template, object[] args)
        => Log.ForContext<DcaLogger>().Write(level, template, args ?? []);
}
