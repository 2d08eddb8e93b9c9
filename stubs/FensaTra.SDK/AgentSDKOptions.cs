// Stand-in for the cloud agent SDK: the options object the Setup callback fills; each setter keeps
// its value and returns the options, so the calls chain.
using System.Net;
using FensaTra.SDK.Modules.Agent.Models;
using FensaTra.SDK.Modules.LiveUpdate;
using FensaTra.SDK.Modules.Logs.Model;

namespace FensaTra.SDK.Setup;

public class AgentSDKOptions
{
    private readonly List<GenericListenerParams> _listeners = new();

    public string AgentDisplayName { get; private set; }
    public string AgentType { get; private set; }
    public string ServiceName { get; private set; }
    public string Version { get; private set; }
    public string Module { get; private set; }
    public string HostType { get; private set; }
    public string TenantName { get; private set; }
    public string OrganizationId { get; private set; }
    public string ServerAddress { get; private set; }
    public string WorkFolder { get; private set; }
    public string IdentityScopes { get; private set; }
    public string InstallationId { get; private set; }
    public int LogFileSize { get; private set; }
    public LoggingLevelEnum LogLevel { get; private set; } = LoggingLevelEnum.Information;
    public int MaxLogFilesKept { get; private set; }
    public TimeSpan RequestTimeout { get; private set; } = TimeSpan.FromSeconds(100);
    public WebProxy Proxy { get; private set; }
    public IHttpClientFactory HttpClientFactory { get; private set; }
    public IReadOnlyList<GenericListenerParams> Listeners => _listeners;
    public Func<LiveUpdateConfigurationBuilder, LiveUpdateConfiguration> LiveUpdateFactory { get; private set; }

    public AgentSDKOptions SetAgentDisplayName(string agentDisplayName) { AgentDisplayName = agentDisplayName; return this; }
    public AgentSDKOptions SetAgentType(string agentType) { AgentType = agentType; return this; }
    public AgentSDKOptions SetServiceName(string serviceName) { ServiceName = serviceName; return this; }
    public AgentSDKOptions SetVersion(string version) { Version = version; return this; }
    public AgentSDKOptions SetModule(string module) { Module = module; return this; }
    public AgentSDKOptions SetHostType(string hostType) { HostType = hostType; return this; }
    public AgentSDKOptions SetTenantName(string tenantName) { TenantName = tenantName; return this; }
    public AgentSDKOptions SetOrganizationId(string organizationId) { OrganizationId = organizationId; return this; }
    public AgentSDKOptions SetServerAddress(string serverAddress) { ServerAddress = serverAddress; return this; }
    public AgentSDKOptions SetWorkFolder(string workFolder) { WorkFolder = workFolder; return this; }
    public AgentSDKOptions SetIdentityScopes(string identityScopes) { IdentityScopes = identityScopes; return this; }
    public AgentSDKOptions SetInstallationId(string installationId) { InstallationId = installationId; return this; }
    public AgentSDKOptions SetRequestTimeout(TimeSpan requestTimeout) { RequestTimeout = requestTimeout; return this; }
    public AgentSDKOptions SetProxy(WebProxy proxy) { Proxy = proxy; return this; }
    public AgentSDKOptions SetHttpClientFactory(IHttpClientFactory httpClientFactory) { HttpClientFactory = httpClientFactory; return this; }

    public AgentSDKOptions SetLoggingFileConfig(int logFileSize, LoggingLevelEnum logLevel, int maxLogFilesKept)
    {
        LogFileSize = logFileSize;
        LogLevel = logLevel;
        MaxLogFilesKept = maxLogFilesKept;
        return this;
    }

    public AgentSDKOptions AddGenericListeners(params GenericListenerParams[] listeners)
    {
        _listeners.AddRange(listeners.Where(l => l != null));
        return this;
    }

    public AgentSDKOptions AddLiveUpdate(Func<LiveUpdateConfigurationBuilder, LiveUpdateConfiguration> configure)
    {
        LiveUpdateFactory = configure;
        return this;
    }
}
