using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Events;

namespace dalvaLin.DCA.Infra.Logging;

public static class LoggingExtensions
{
    private const string OutputTemplate = "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

    /// <summary>
    /// One logging setup for the whole DCA: levels from the "Serilog" section of the settings
    /// (MinimumLevel with its overrides), the console, and a daily file under WorkFolder/logs when a
    /// work folder is set.
    /// </summary>
    public static LoggerConfiguration ConfigureUnifiedLogging(this LoggerConfiguration logger, IConfiguration configuration)
    {
        logger
            .MinimumLevel.Debug()
            .ReadFrom.Configuration(configuration)
            .Enrich.FromLogContext()
            .WriteTo.Console(outputTemplate: OutputTemplate);

        var workFolder = configuration["WorkFolder"];

        if (!string.IsNullOrWhiteSpace(workFolder))
        {
            logger.WriteTo.File(
                Path.Combine(workFolder, "logs", "dca-.log"),
                outputTemplate: OutputTemplate,
                rollingInterval: RollingInterval.Day,
                fileSizeLimitBytes: 10485760, // 10 MB
                rollOnFileSizeLimit: true,
                retainedFileCountLimit: 100);
        }

        return logger;
    }
}
