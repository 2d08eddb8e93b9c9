// Stand-in for the cloud agent SDK (set-up and start): Setup applies the options the agent sets,
// Start watches <WorkFolder>/listeners/ and runs the listener whose event name a file there
// carries (the file is removed), GetAgentToken hands out the token kept in <WorkFolder>/agent.token.
// A file named LiveUpdate there, holding "<name> <version> <package file>", starts a live update
// by hand: the package is saved where SaveFileAs says, then OnDownloading and OnUpdating run.
using dalvaLin.Infra.Results;
using FensaTra.SDK.Modules.Agent.Models;
using FensaTra.SDK.Modules.Event;
using FensaTra.SDK.Modules.LiveUpdate;
using FensaTra.SDK.Modules.LiveUpdate.Models;

namespace FensaTra.SDK.Setup;

public partial class AgentSDK
{
    private const string TokenFileName = "agent.token";
    private const string ListenersFolderName = "listeners";
    private const string LiveUpdateEventName = "LiveUpdate";

    private readonly object _sync = new();
    private Timer _listenerTimer;

    public static AgentSDK Instance { get; } = new AgentSDK();

    public static LiveUpdateModule LiveUpdate { get; } = new LiveUpdateModule();

    public static EventModule Event { get; } = new EventModule();

    public AgentSDKOptions Options { get; private set; }

    public LiveUpdateConfiguration LiveUpdateConfiguration { get; private set; }

    public bool IsStarted { get; private set; }

    private AgentSDK() { }

    public Result<Exception, AgentSDK> Setup(Action<AgentSDKOptions> configure, bool showLogMessages, bool aggregateLogsOnWorkFolderLogs)
    {
        Log.ShowOnConsole = showLogMessages;
        return Configure(configure);
    }

    public Result<Exception, AgentSDK> Setup(Action<AgentSDKOptions> configure, bool addDataCollector)
    {
        Log.ShowOnConsole = true;
        var result = Configure(configure);
        if (result.IsSuccess && addDataCollector)
            Log.Debug("Agent SDK: data collector enabled.");
        return result;
    }

    private Result<Exception, AgentSDK> Configure(Action<AgentSDKOptions> configure)
    {
        if (configure == null) return new ArgumentNullException(nameof(configure));

        var options = new AgentSDKOptions();
        try
        {
            configure(options);
        }
        catch (Exception ex)
        {
            return ex;
        }

        if (string.IsNullOrWhiteSpace(options.WorkFolder))
            return new InvalidOperationException("Agent SDK setup: the work folder is not set.");
        if (string.IsNullOrWhiteSpace(options.ServerAddress))
            return new InvalidOperationException("Agent SDK setup: the server address is not set.");

        try
        {
            Directory.CreateDirectory(options.WorkFolder);
        }
        catch (Exception ex)
        {
            return ex;
        }

        Log.LogFolder = options.WorkFolder;
        Log.FileLevel = options.LogLevel;
        Options = options;
        LiveUpdateConfiguration = options.LiveUpdateFactory?.Invoke(new LiveUpdateConfigurationBuilder());

        Log.Information($"Agent SDK set up: {options.AgentDisplayName} ({options.AgentType}) {options.Version}, " +
            $"server {options.ServerAddress}, tenant {options.TenantName}, work folder {options.WorkFolder}, " +
            $"listeners: {string.Join(", ", options.Listeners.Select(l => l.EventName))}");

        return this;
    }

    public Result<Exception, string> Start()
    {
        if (Options == null)
            return new InvalidOperationException("Agent SDK is not set up: call Setup before Start.");

        var token = GetAgentToken();
        if (token.IsFailure) return token.Failure;

        try
        {
            Directory.CreateDirectory(ListenersFolder);
        }
        catch (Exception ex)
        {
            return ex;
        }

        lock (_sync)
        {
            _listenerTimer ??= new Timer(_ => CheckListenerFiles(), null, TimeSpan.Zero, TimeSpan.FromSeconds(1));
            IsStarted = true;
        }

        Log.Information($"Agent SDK started; listener files are read from {ListenersFolder}");
        return token.Success;
    }

    public Task<Result<Exception, string>> StartAsync() => Task.FromResult(Start());

    public Result<Exception, string> GetAgentToken()
    {
        if (Options == null)
            return new InvalidOperationException("Agent SDK is not set up: no work folder for the agent token.");

        try
        {
            var path = Path.Combine(Options.WorkFolder, TokenFileName);
            lock (_sync)
            {
                if (File.Exists(path))
                {
                    var kept = File.ReadAllText(path).Trim();
                    if (kept.Length > 0) return kept;
                }

                var token = Convert.ToHexString(Guid.NewGuid().ToByteArray()).ToLowerInvariant();
                File.WriteAllText(path, token);
                return token;
            }
        }
        catch (Exception ex)
        {
            return ex;
        }
    }

    private string ListenersFolder => Path.Combine(Options.WorkFolder, ListenersFolderName);

    private async Task RunLiveUpdateAsync(string request)
    {
        try
        {
            var parts = request.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 3 || !File.Exists(parts[2]))
            {
                Log.Error($"Agent SDK live update: expected \"<name> <version> <package file>\", got \"{request}\".");
                return;
            }

            var packageInfo = new LiveUpdatePackageInfo { Name = parts[0], Version = parts[1] };
            var configuration = LiveUpdateConfiguration;
            var filePath = configuration.SaveFileAs?.Invoke(packageInfo.Name, packageInfo.Version)
                ?? Path.Combine(Options.WorkFolder, "Downloads", $"{packageInfo.Name}-{packageInfo.Version}");

            Log.Information($"Agent SDK live update: package {packageInfo.Name} {packageInfo.Version} saved as {filePath}");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.Copy(parts[2], filePath, true);

            if (configuration.OnDownloading != null)
                await configuration.OnDownloading(packageInfo);

            if (configuration.OnUpdating != null)
                await configuration.OnUpdating(filePath);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Agent SDK live update failed.");
        }
    }

    private void CheckListenerFiles()
    {
        string[] files;
        try
        {
            if (!Directory.Exists(ListenersFolder)) return;
            files = Directory.GetFiles(ListenersFolder);
        }
        catch (Exception)
        {
            return;
        }

        foreach (var file in files)
        {
            var eventName = Path.GetFileName(file);
            var listeners = Options.Listeners.Where(l => string.Equals(l.EventName, eventName, StringComparison.OrdinalIgnoreCase)).ToList();
            var isLiveUpdate = LiveUpdateConfiguration != null && string.Equals(eventName, LiveUpdateEventName, StringComparison.OrdinalIgnoreCase);
            if (listeners.Count == 0 && !isLiveUpdate) continue;

            if (isLiveUpdate)
            {
                string request;
                try
                {
                    request = File.ReadAllText(file).Trim();
                    File.Delete(file);
                }
                catch (Exception)
                {
                    continue;
                }
                Task.Run(() => RunLiveUpdateAsync(request));
                continue;
            }

            try
            {
                File.Delete(file);
            }
            catch (Exception)
            {
                continue;
            }

            foreach (var listener in listeners)
            {
                Log.Information($"Agent SDK: event '{eventName}' received; running its listener.");
                Task.Run(() =>
                {
                    try
                    {
                        listener.ConsumerAction();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, $"Agent SDK: the listener of '{eventName}' failed.");
                    }
                });
            }
        }
    }
}
