/*
 * Proxy settings held as strings, IsEnabled and Port included, plus an array of bypassed hosts.
 */
namespace dalvaLin.Workstation.Domain.Settings;

public interface IProxySettings
{
    string IsEnabled { get; set; }
    string Host { get; set; }
    string Port { get; set; }
    string[] BypassedHosts { get; set; }
}
