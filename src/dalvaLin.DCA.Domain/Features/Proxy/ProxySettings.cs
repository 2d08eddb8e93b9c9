/*
 * Proxy configuration with credentials and value equality; a new instance is disabled, with empty
 * strings and no bypassed hosts. Equals checks the flag, then host, port, username and password
 * with case-insensitive ordinal comparison, and last the bypassed hosts as sets. ToString leaves
 * the username and password out in both of its forms.
 */
using System;
using System.Collections.Generic;

namespace dalvaLin.DCA.Domain.Features.Proxy;

public class ProxySettings
{
    public bool IsEnabled { get; set; }
    public string Host { get; set; }
    public string Port { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public string[] BypassedHosts { get; set; }

    public ProxySettings()
    {
        IsEnabled = false;
        Host = string.Empty;
        Port = string.Empty;
        Username = string.Empty;
        Password = string.Empty;
        BypassedHosts = Array.Empty<string>();
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj)) return true;
        if (obj == null || obj.GetType() != GetType()) return false;

        var other = (ProxySettings)obj;
        if (other.IsEnabled != IsEnabled) return false;
        if (!string.Equals(Host, other.Host, StringComparison.OrdinalIgnoreCase)) return false;
        if (!string.Equals(Port, other.Port, StringComparison.OrdinalIgnoreCase)) return false;
        if (!string.Equals(Username, other.Username, StringComparison.OrdinalIgnoreCase)) return false;
        if (!string.Equals(Password, other.Password, StringComparison.OrdinalIgnoreCase)) return false;

        // Set comparison ignores order and repeats but is case-sensitive: ["x","y"] equals
        // ["y","x","x"], while "X" and "x" differ. A null BypassedHosts on either side throws from
        // the HashSet constructor.
        var currentBypassedHosts = new HashSet<string>(BypassedHosts);
        var otherBypassedHosts = new HashSet<string>(other.BypassedHosts);
        return currentBypassedHosts.SetEquals(otherBypassedHosts);
    }
    
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    
    public override string ToString()
    {
        if(!IsEnabled) return "Proxy is disabled";
        // A null or empty BypassedHosts fails the property pattern and falls to the shorter form
        // without the bypassed list.
        return BypassedHosts is { Length: > 0 }
            ? $"Enabled: {IsEnabled}, Host: {Host}, Port: {Port}, Bypassed hosts: {string.Join(" - ", BypassedHosts)}"
            : $"Enabled: {IsEnabled}, Host: {Host}, Port: {Port}";
    }
}
