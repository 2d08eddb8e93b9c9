/*
 * Gateway section with proxy-style fields. IsEnabled is text, and the proxy validator parses it as
 * a boolean.
 */
namespace dalvaLin.Workstation.Domain.Settings;

public class GatewaySettings : IProxySettings
{
    public static readonly string Position = "GatewaySettings";
    public string IsEnabled { get; set; } = string.Empty;
    public string Host { get; set; } = string.Empty;
    public string Port { get; set; } = string.Empty;
    public string[] BypassedHosts { get; set; } = [];
}
