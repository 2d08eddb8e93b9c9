// Stand-in for the cloud agent SDK (logging part): AgentSDK.Log writes each line to the console
// and, once the SDK knows its work folder, to agent.log in that folder.
using FensaTra.SDK.Modules.Logs.Model;

namespace FensaTra.SDK.Setup;

public partial class AgentSDK
{
    public static SdkLogger Log { get; } = new SdkLogger();
}

public class SdkLogger
{
    private readonly object _sync = new();

    /// <summary>Folder of the log file; nothing is written to a file while it is null.</summary>
    public string LogFolder { get; set; }

    /// <summary>Whether lines also go to the console (Setup's showLogMessages).</summary>
    public bool ShowOnConsole { get; set; } = true;

    /// <summary>Lowest level written to the log file (SetLoggingFileConfig).</summary>
    public LoggingLevelEnum FileLevel { get; set; } = LoggingLevelEnum.Trace;

    public void Trace(string message) => Write(LoggingLevelEnum.Trace, "TRC", message);
    public void Trace(string message, params object[] args) => Write(LoggingLevelEnum.Trace, "TRC", Format(message, args));
    public void Debug(string message) => Write(LoggingLevelEnum.Debug, "DBG", message);
    public void Debug(string message, params object[] args) => Write(LoggingLevelEnum.Debug, "DBG", Format(message, args));
    public void Information(string message) => Write(LoggingLevelEnum.Information, "INF", message);
    public void Information(string message, params object[] args) => Write(LoggingLevelEnum.Information, "INF", Format(message, args));
    public void Warning(string message) => Write(LoggingLevelEnum.Warning, "WRN", message);
    public void Warning(string message, params object[] args) => Write(LoggingLevelEnum.Warning, "WRN", Format(message, args));
    public void Error(string message) => Write(LoggingLevelEnum.Error, "ERR", message);
    public void Error(string message, params object[] args) => Write(LoggingLevelEnum.Error, "ERR", Format(message, args));
    public void Error(Exception exception, string message) => Write(LoggingLevelEnum.Error, "ERR", $"{message} {exception}");
    public void Critical(string message) => Write(LoggingLevelEnum.Critical, "CRT", message);
    public void Critical(string message, params object[] args) => Write(LoggingLevelEnum.Critical, "CRT", Format(message, args));

    private static string Format(string message, object[] args)
    {
        if (args == null || args.Length == 0) return message;
        try { return string.Format(message, args); }
        catch (FormatException)
        {
            // Named placeholders ({Name}) take the arguments in order.
            var index = 0;
            return System.Text.RegularExpressions.Regex.Replace(message, @"\{[^{}]+\}",
                m => index < args.Length ? Convert.ToString(args[index++]) : m.Value);
        }
    }

    private void Write(LoggingLevelEnum level, string tag, string message)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{tag}] {message}";
        lock (_sync)
        {
            if (ShowOnConsole) Console.WriteLine(line);
            if (string.IsNullOrEmpty(LogFolder) || level < FileLevel) return;
            try
            {
                Directory.CreateDirectory(LogFolder);
                File.AppendAllText(Path.Combine(LogFolder, "agent.log"), line + Environment.NewLine);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }
}
