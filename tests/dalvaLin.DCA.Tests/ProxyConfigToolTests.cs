/*
 * Runs the proxy configuration tool as its own dotnet process under `script`, which gives it a
 * terminal, feeds its answers on standard input and returns all it printed. The prompt test then
 * parses the settings file to check host and port, that the username and password are stored
 * encrypted under a newly written key file, and that keys outside ProxySettings are kept. The
 * switch test checks that --enable and --disable change only IsEnabled and that an unknown switch
 * leaves the file as it was.
 */
using System.Diagnostics;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;

namespace dalvaLin.DCA.Tests;

/// <summary>
/// The proxy configuration tool (014) run as its own process; `script` gives it a terminal, since it
/// reads the password key by key.
/// </summary>
public class ProxyConfigToolTests
{
    private static string RunTool(string input, params string[] args)
    {
        var tool = Path.Combine(AppContext.BaseDirectory, "dalvaLin.DCA.ProxyConfig.dll");
        // script's -c option takes one command line, so dotnet, the tool path and the arguments
        // are joined with spaces.
        var command = string.Join(' ', new[] { "dotnet", tool }.Concat(args));
        // -q silences script's own start and end messages, -e makes it exit with the tool's exit
        // code, and /dev/null as the typescript file keeps no recording.
        var info = new ProcessStartInfo("script", ["-qec", command, "/dev/null"])
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        using var process = Process.Start(info)!;
        process.StandardInput.Write(input);
        process.StandardInput.Flush();
        // Reading the output starts before the wait, so a full output pipe cannot stall the tool
        // while WaitForExit waits up to 60000 ms, one minute.
        var output = process.StandardOutput.ReadToEndAsync();
        Assert.True(process.WaitForExit(60000), "the proxy tool did not finish");
        return output.Result;
    }

    [Fact]
    public void Prompts_WriteTheProxy_WithAuthenticationEncryptedUnderANewKeyFile()
    {
        DcaAgent.WriteJson(Paths.AppSettings, """{"TenantName":"acme","ProxySettings":{"IsEnabled":true,"BypassedHosts":["h"]}}""");
        // The key file starts as "old-key" so that a rewritten key can be told apart from the old
        // one.
        File.WriteAllText(Paths.EncryptionKeysPath, "old-key");

        // Answers in order: host, port, "y" to the authentication question, username, then the
        // password ended by \r, the Enter key as a terminal sends it, since the password is read
        // key by key rather than as a line.
        var output = RunTool("proxy.local\n3128\ny\nbob\nse-cret\r");

        Assert.Contains("Insert proxy password:", output);
        // Seven asterisks, one for each character of "se-cret".
        Assert.Contains("*******", output);
        var key = File.ReadAllText(Paths.EncryptionKeysPath);
        Assert.NotEqual("old-key", key);
        var settings = DcaAgent.ReadJson(Paths.AppSettings);
        var proxy = settings["ProxySettings"]!;
        Assert.Equal("proxy.local", (string)proxy["Host"]!);
        Assert.Equal("3128", (string)proxy["Port"]!);
        // Decrypting with the new key recovers the plain values, so both were encrypted with the
        // key the tool just wrote.
        Assert.Equal("bob", CriptographyHelper.Decrypt((string)proxy["Username"]!, key));
        Assert.Equal("se-cret", CriptographyHelper.Decrypt((string)proxy["Password"]!, key));
        Assert.True((bool)proxy["IsEnabled"]!);
        Assert.Equal("acme", (string)settings["TenantName"]!);
    }

    [Fact]
    public void Switches_SetOnlyIsEnabled_AndAnyOtherArgumentLeavesTheFile()
    {
        DcaAgent.WriteJson(Paths.AppSettings, """{"ProxySettings":{"Host":"p","Port":"1","IsEnabled":false}}""");

        // Empty input: the switches run without any prompt answers.
        RunTool("", "--enable");
        Assert.True((bool)DcaAgent.ReadJson(Paths.AppSettings)["ProxySettings"]!["IsEnabled"]!);
        Assert.Equal("p", (string)DcaAgent.ReadJson(Paths.AppSettings)["ProxySettings"]!["Host"]!);

        RunTool("", "--disable");
        Assert.False((bool)DcaAgent.ReadJson(Paths.AppSettings)["ProxySettings"]!["IsEnabled"]!);

        var before = File.ReadAllText(Paths.AppSettings);
        // The input line would be taken as a host if the tool prompted; unchanged text shows
        // nothing was written.
        RunTool("ignored\n", "--other");
        Assert.Equal(before, File.ReadAllText(Paths.AppSettings));
    }
}
