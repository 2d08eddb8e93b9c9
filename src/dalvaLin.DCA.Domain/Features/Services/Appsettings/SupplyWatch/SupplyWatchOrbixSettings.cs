/*
 * Holds the SupplyWatch connection settings plus three synchronization intervals. The strings
 * start empty rather than null, and the intervals start at zero.
 */
using System.Diagnostics;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.SupplyWatch;

[DebuggerDisplay("OrganizationID: {OrganizationID}, " +
    "TenantName: {TenantName}, " +
    "AgentSDKAddress: {AgentSDKAddress}, " +
    "RulesSynchronizationIntervalInHours: {RulesSynchronizationIntervalInHours}, " +
    "ManagedPrintersSynchronizationIntervalInHours: {ManagedPrintersSynchronizationIntervalInHours}, " +
    "SendAccountingIntervalInMinutes: {SendAccountingIntervalInMinutes}")]
public class SupplyWatchOrbixSettings
{
    public string OrganizationID { get; set; } = string.Empty;

    public string TenantName { get; set; } = string.Empty;

    public string AgentSDKAddress { get; set; } = string.Empty;

    /// <summary>
    /// SupplyWatchAppsettings and its validator neither patch nor compare these intervals, so they
    /// keep whatever value they were given.
    /// </summary>
    public int RulesSynchronizationIntervalInHours { get; set; }

    public int ManagedPrintersSynchronizationIntervalInHours { get; set; }

    public int SendAccountingIntervalInMinutes { get; set; }
}
