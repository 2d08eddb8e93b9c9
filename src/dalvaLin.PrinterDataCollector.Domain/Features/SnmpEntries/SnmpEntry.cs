/*
 * SNMP connection profile holding community strings and v3 user, authentication and privacy
 * settings. The constructor fills in a version 2 default, and ToString renders a different set of
 * fields depending on whether Version is Version3.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;


namespace dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;

public class SnmpEntry
{
    /// <summary>
    /// don't change this property in the app and in appsettings
    /// </summary>
    public int Id { get; set; }
    public string Name { get; set; }
    public SnmpVersion Version { get; set; }
    public int Timeout { get; set; }
    public int Retries { get; set; }
    public string CommunityRead { get; set; }
    public string CommunityWrite { get; set; }
    public string UserReadV3 { get; set; }
    public string PassWordUserReadV3 { get; set; }
    public string PrivacyPassword { get; set; }
    public string ContextName { get; set; }
    public bool UseAuthentication { get; set; }
    public bool UsePrivacy { get; set; }
    public AuthenticationDigests AuthenticationHash { get; set; }
    public PrivacyProtocols AuthenticationLevel { get; set; }
    public int SnmpV3WaitInterval { get; set; }
    public bool IsDefault { get; set; }

    /// <summary>
    /// Defaults are Version2, Timeout 3000, Retries 3, read community "public", write community
    /// "private", empty name and v3 strings, hash and privacy None, and wait interval 0.
    /// UseAuthentication, UsePrivacy and IsDefault stay false.
    /// </summary>
    public SnmpEntry()
    {
        Id = 0;
        Name = string.Empty;
        Version = SnmpVersion.Version2;
        Timeout = 3000;
        Retries = 3;
        CommunityRead = "public";
        CommunityWrite = "private";
        UserReadV3 = string.Empty;
        PassWordUserReadV3 = string.Empty;
        ContextName = string.Empty;
        PrivacyPassword = string.Empty;
        AuthenticationHash = AuthenticationDigests.None;
        AuthenticationLevel = PrivacyProtocols.None;
        SnmpV3WaitInterval = 0;
    }

    /// <summary>
    /// The Version3 form adds the v3 user, both passwords, the context name and SnmpV3WaitInterval.
    /// Any other version shows only name, version, timing, communities, flags and protocols.
    /// </summary>
    public override string ToString()
    {
        // Only Version3 selects the long form; every other enum value takes the else branch.
        if (Version == SnmpVersion.Version3)
        {
            return $"Name: {Name}, Version: {Version}, Timeout: {Timeout}, Retries: {Retries}," +
                   $" Community read: {CommunityRead}, Community write: {CommunityWrite}, User read V3: {UserReadV3}, " +
                   $"Password user read V3: {PassWordUserReadV3}, Privacy password: {PrivacyPassword}, Context name: {ContextName}," +
                   $"Use authentication: {UseAuthentication}, Use privacy: {UsePrivacy}, Authentication hash: {AuthenticationHash}," +
                   $"Authentication level: {AuthenticationLevel}, Snmp V3 wait interval: {SnmpV3WaitInterval}, Is default: {IsDefault}";
        }
        else
        {
            return $"Name: {Name}, Version: {Version}, Timeout: {Timeout}, Retries: {Retries}, Community read: {CommunityRead}, Community write: {CommunityWrite}, " +
                   $"Use authentication: {UseAuthentication}, Use privacy: {UsePrivacy}, Authentication hash: {AuthenticationHash}, Authentication level: {AuthenticationLevel}, Is default: {IsDefault}";
        }
    }
}
