/*
 * Runs the gateway configuration tool in this process by calling its entry point, with standard
 * input swapped for a string reader so its prompts read scripted answers. Each test writes the
 * settings file at Paths.AppSettings, runs the tool with or without a switch, then parses the file
 * again to see which keys changed. Console.In and the settings file are shared by the whole
 * process, which is why the assembly attribute below turns off parallel test runs.
 */
using System.Reflection;
using System.Text.Json.Nodes;
using dalvaLin.DCA.Domain.Commons;

// The tests of this assembly share the agent's settings file and the console: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalvaLin.DCA.Tests;

public class GatewayConfigToolTests
{
    private static void RunTool(string input, params string[] args)
    {
        // EntryPoint is the tool's Main; the string[] is wrapped in an object array so reflection
        // passes it as Main's single argument.
        var main = Assembly.Load("dalvaLin.DCA.GatewayConfig").EntryPoint!;
        // The console input is saved here and restored in finally, so later tests never read from
        // this test's used-up reader, even when the tool throws.
        var stdin = Console.In;
        Console.SetIn(new StringReader(input));
        try { main.Invoke(null, new object[] { args }); }
        finally { Console.SetIn(stdin); }
    }

    private static JsonNode WriteSettings(string json)
    {
        // Creates the settings folder first, since it may not exist yet when a test runs.
        Directory.CreateDirectory(Path.GetDirectoryName(Paths.AppSettings)!);
        File.WriteAllText(Paths.AppSettings, json);
        return JsonNode.Parse(json)!;
    }

    private static JsonNode ReadSettings() => JsonNode.Parse(File.ReadAllText(Paths.AppSettings))!;

    [Fact]
    public void Prompt_WritesHostAndPort_KeepingTheOtherSections()
    {
        WriteSettings("""{"OrbixSettings":{"TenantName":"acme"},"GatewaySettings":{"IsEnabled":true}}""");

        // The two lines answer the host prompt and then the port prompt, in that order; the port
        // is stored as the string "8443".
        RunTool("gateway.example\n8443\n");

        var settings = ReadSettings();
        Assert.Equal("gateway.example", (string)settings["GatewaySettings"]!["Host"]!);
        Assert.Equal("8443", (string)settings["GatewaySettings"]!["Port"]!);
        // IsEnabled and the OrbixSettings section survive, so the tool edits keys inside
        // GatewaySettings rather than writing a new file.
        Assert.True((bool)settings["GatewaySettings"]!["IsEnabled"]!);
        Assert.Equal("acme", (string)settings["OrbixSettings"]!["TenantName"]!);
    }

    [Fact]
    public void Switches_SetOnlyIsEnabled_AndAnyOtherArgumentLeavesTheFile()
    {
        WriteSettings("""{"GatewaySettings":{"Host":"gw","Port":"1","IsEnabled":false}}""");

        RunTool("", "--enable");
        Assert.True((bool)ReadSettings()["GatewaySettings"]!["IsEnabled"]!);
        Assert.Equal("gw", (string)ReadSettings()["GatewaySettings"]!["Host"]!);

        RunTool("", "--disable");
        Assert.False((bool)ReadSettings()["GatewaySettings"]!["IsEnabled"]!);

        // Compared as raw text: had the unknown switch written anything, even the same values
        // reformatted, the test would fail.
        var before = File.ReadAllText(Paths.AppSettings);
        RunTool("ignored\n", "--other");
        Assert.Equal(before, File.ReadAllText(Paths.AppSettings));
    }
}
