namespace dalvaLin.DCA.Tests;

/// <summary>
/// A private state folder for the systemctl stand-in (stubs/systemctl, bound over /usr/bin/systemctl
/// by stubs/run-tests.sh): the agent's systemctl calls inherit SYSTEMCTL_STANDIN_DIR.
/// </summary>
public sealed class SystemctlState : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("systemctl-").FullName;

    public SystemctlState() => Environment.SetEnvironmentVariable("SYSTEMCTL_STANDIN_DIR", _dir);

    public void AddUnit(string name, bool active)
    {
        Directory.CreateDirectory(Path.Combine(_dir, name));
        File.WriteAllText(Path.Combine(_dir, name, "ActiveState"), active ? "active\n" : "inactive\n");
        File.WriteAllText(Path.Combine(_dir, name, "UnitFileState"), "enabled\n");
    }

    public string State(string unit, string file) => File.ReadAllText(Path.Combine(_dir, unit, file)).Trim();

    public string Calls => File.Exists(Path.Combine(_dir, "calls.log")) ? File.ReadAllText(Path.Combine(_dir, "calls.log")) : "";

    public async Task<string> WaitForCallAsync(string call)
    {
        for (var i = 0; i < 300 && !Calls.Contains(call); i++) await Task.Delay(100);
        Assert.Contains(call, Calls);
        // The pass goes on after the call (waiting for the unit's state); let it finish.
        await Task.Delay(1500);
        return Calls;
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("SYSTEMCTL_STANDIN_DIR", null);
        Directory.Delete(_dir, true);
    }
}
