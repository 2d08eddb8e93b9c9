using System.Reflection;
using System.Text.Json.Nodes;
using dalvaLin.DCA.Agent;
using dalvaLin.DCA.Agent.SDK;
using dalvaLin.DCA.Domain.Commons;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace dalvaLin.DCA.Tests;

/// <summary>
/// The DCA agent as its Program joins it: the settings file at /etc/orbix/agent/appsettings.json
/// (the part's shipped file, edited per test), the host built by Program.CreateHostBuilder and its
/// services. The cloud stand-in (127.0.0.1:5080) and the systemctl stand-in are started by
/// stubs/run-tests.sh.
/// </summary>
public sealed class DcaAgent : IDisposable
{
    public IHost Host { get; }
    public string WorkFolder => "/etc/orbix/agent";

    public DcaAgent(Action<JsonNode> edit = null)
    {
        Directory.CreateDirectory(Paths.SettingsFolder);
        var settings = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")))!;
        edit?.Invoke(settings);
        File.WriteAllText(Paths.AppSettings, settings.ToJsonString());
        Host = Program.CreateHostBuilder([]).Build();
        // Sets up the logging as the host's start does (Serilog's shared logger is made with the
        // logger factory).
        Host.Services.GetRequiredService<ILoggerFactory>();
    }

    public T Get<T>() => Host.Services.GetRequiredService<T>();

    public Worker Worker => Host.Services.GetServices<IHostedService>().OfType<Worker>().Single();

    /// <summary>Runs one of the Worker's start steps (they are private), e.g. ConfigureDataCollectorSdk.</summary>
    public void RunWorkerStep(string step)
        => typeof(Worker).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(Worker, null);

    /// <summary>The Worker's first steps without the start jitter: agent SDK set up, then the data-collector SDK client.</summary>
    public async Task SetUpSdksAsync()
    {
        var setup = await Get<ISdkConfigurator>().SetupAgentSdkAsync();
        Assert.True(setup.IsSuccess, setup.Failure?.ToString());
        RunWorkerStep("ConfigureDataCollectorSdk");
    }

    public static JsonNode ReadJson(string path) => JsonNode.Parse(File.ReadAllText(path))!;

    public static void WriteJson(string path, string json)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, json);
    }

    public void Dispose()
    {
        Host.Dispose();
        Serilog.Log.CloseAndFlush();
    }
}
