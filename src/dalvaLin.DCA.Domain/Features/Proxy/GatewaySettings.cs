/*
 * Gateway configuration with value equality; a new instance is disabled, with empty host and port
 * and no bypassed hosts. Equals compares the enabled flag, then host and port with
 * case-insensitive ordinal comparison, then the bypassed hosts as sets, and the appsettings
 * validators rely on it to detect a changed gateway. ToString prints a short disabled message, or
 * the settings with the bypassed hosts added only when there are any.
 */
using System;
using System.Collections.Generic;

namespace dalvaLin.DCA.Domain.Features.Proxy;

public class GatewaySettings
{
    public bool IsEnabled { get; set; }
    public string Host { get; set; }
    public string Port { get; set; }
    public string[] BypassedHosts { get; set; }

    public GatewaySettings()
    {
        IsEnabled = false;
        Host = string.Empty;
        Port = string.Empty;
        BypassedHosts = Array.Empty<string>();
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj)) return true;

        // Exact type check, so an instance of a derived type never equals a GatewaySettings.
        if (obj == null || obj.GetType() != GetType()) return false;

        var other = (GatewaySettings)obj;

        if (other.IsEnabled != IsEnabled) return false;

        if (!string.Equals(Host, other.Host, StringComparison.OrdinalIgnoreCase)) return false;
        if (!string.Equals(Port, other.Port, StringComparison.OrdinalIgnoreCase)) return false;
        // Bypassed hosts compare as sets with the default case-sensitive comparer, so order and
        // repeats don't matter: ["a","b","a"] equals ["b","a"], but "A" differs from "a". A null
        // array on either side makes the HashSet constructor throw.
        var currentBypassedHosts = new HashSet<string>(BypassedHosts);
        var otherBypassedHosts = new HashSet<string>(other.BypassedHosts);
        if (!currentBypassedHosts.SetEquals(otherBypassedHosts)) return false;

        return true;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    
    public override string ToString()
    {
        if (!IsEnabled) return "Gateway is disabled";
        return BypassedHosts is { Length: > 0 }
            ? $"Enabled: {IsEnabled}, Host: {Host}, Port: {Port}, Bypassed hosts: {string.Join(" - ", BypassedHosts)}"
            : $"Enabled: {IsEnabled}, Host: {Host}, Port: {Port}";
    }
}
