// Stand-in for the cloud agent SDK (logging part): AgentSDK.Log writes each line to the console
// and, once the SDK knows its work folder, to agent.log in that folder.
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

    public void Trace(string message) => Write("TRC", message);
    public void Trace(string message, params object[] args) => Write("TRC", Format(message, args));
    public void Debug(string message) => Write("DBG", message);
    public void Debug(string message, params object[] args) => Write("DBG", Format(message, args));
    public void Information(string message) => Write("INF", message);
    public void Information(string message, params object[] args) => Write("INF", Format(message, args));
    public void Warning(string message) => Write("WRN", message);
    public void Warning(string message, params object[] args) => Write("WRN", Format(message, args));
    public void Error(string message) => Write("ERR", message);
    public void Error(string message, params object[] args) => Write("ERR", Format(message, args));
    public void Error(Exception exception, string message) => Write("ERR", $"{message} {exception}");
    public void Critical(string message) => Write("CRT", message);
    public void Critical(string message, params object[] args) => Write("CRT", Format(message, args));

    private static string Format(string message, object[] args)
    {
        if (args == null || args.Length == 0) return message;
        try { return string.Format(message, args); }
        catch (FormatException) { return message + " " + string.Join(", ", args); }
    }

    private void Write(string level, string message)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}";
        lock (_sync)
        {
            Console.WriteLine(line);
            if (string.IsNullOrEmpty(LogFolder)) return;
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
