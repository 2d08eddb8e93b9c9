/*
 * Proxy section with credentials and a bypass list. IsEnabled is text, and Host and Port are
 * required only when it parses as true.
 */
namespace dalvaLin.Workstation.Domain.Settings;

public class ProxySettings : IProxySettings
{
    public static readonly string Position = "ProxySettings";
    public string IsEnabled { get; set; } = string.Empty;
    public string Host { get; set; } = string.Empty;
    public string Port { get; set; } = string.Empty;
    public string Username { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string[] BypassedHosts { get; set; } = [];
}
