using System.Text.Json.Nodes;
using dalvaLin.PrinterDataCollector.Agent;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Domain.Features.Parameters;
using dalvaLin.PrinterDataCollector.Infra.Ioc;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;

namespace dalvaLin.PrinterDataCollector.Tests;

/// <summary>
/// Starts the printer network agent once, as its Worker does, against the stand-ins: its own cloud
/// API stand-in on 127.0.0.1:5084 (stubs/cloud/start.sh, remote settings from stubs/cloud/data),
/// the agent SDK stand-in and the stand-in printers 127.0.0.40-.48 (stubs/printers, running). It
/// needs root and a private /etc/orbix (stubs/run-tests.sh). The agent's timers are stopped after
/// the start, so each test runs its job itself through the services the agent's IoC joins.
/// </summary>
public sealed class AgentFixture : IDisposable
{
    public const string CloudPort = "5084";
    public const string CloudAddress = "http://127.0.0.1:" + CloudPort;
    public const string CloudRecords = "/tmp/cloud-stand-in-" + CloudPort + "/requests.jsonl";

    public string WorkFolder { get; } = Path.Combine(Path.GetTempPath(), "pdc-tests-" + Guid.NewGuid().ToString("N"));
    public DateTimeOffset StartedAt { get; } = DateTimeOffset.Now;
    public PrinterDataCollectorAgent Agent { get; }

    public AgentFixture()
    {
        CloudStandIn("start.sh");
        var settings = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")));
        settings["WorkFolder"] = WorkFolder;
        settings["AgentSdkSettings"]["ApiAddress"] = CloudAddress;
        settings["LiteDbOptions"]["DatabaseLocation"] = Path.Combine(WorkFolder, "agent.db");
        Directory.CreateDirectory(Paths.SettingsFolder);
        File.WriteAllText(Paths.AppSettings, settings.ToJsonString());
        // The key that SNMP v3 passwords are encrypted with.
        File.WriteAllText(Paths.EncryptionKeysPath, CriptographyHelper.GenerateNewKey());

        Agent = new PrinterDataCollectorAgent();
        Agent.StartAsync().GetAwaiter().GetResult();
        Agent.Stop();
    }

    public static T Get<T>() => IoC.GetInstance().Get<T>();

    public static void SetParameter(string name, string value)
    {
        var repository = Get<IParameterRepository>();
        var parameter = repository.GetByParameterName(name).Result.Success;
        if (parameter is null) repository.AddAsync(new Parameter { Name = name, Value = value }).Wait();
        else
        {
            parameter.Value = value;
            repository.UpdateAsync(parameter).Wait();
        }
    }

    /// <summary>The requests the cloud stand-in recorded since the agent started, for one path.</summary>
    public List<JsonNode> CloudRequests(string path) => File.ReadAllLines(CloudRecords)
        .Select(line => JsonNode.Parse(line))
        .Where(r => (string)r["path"] == path && DateTimeOffset.Parse((string)r["time"]) >= StartedAt)
        .ToList();

    public string AgentLog => File.ReadAllText(Path.Combine(WorkFolder, "agent.log"));

    public static void WaitUntil(Func<bool> condition, int seconds = 30)
    {
        for (int i = 0; i < seconds * 10 && !condition(); i++) Thread.Sleep(100);
        Assert.True(condition());
    }

    private static void CloudStandIn(string script)
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(folder.FullName, "stubs", "cloud", script))) folder = folder.Parent;
        var start = new System.Diagnostics.ProcessStartInfo("bash", Path.Combine(folder.FullName, "stubs", "cloud", script));
        start.Environment["CLOUD_PORT"] = CloudPort;
        using var process = System.Diagnostics.Process.Start(start);
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
    }

    public void Dispose()
    {
        CloudStandIn("stop.sh");
    }
}

[CollectionDefinition("agent")]
public class AgentCollection : ICollectionFixture<AgentFixture>
{
}
