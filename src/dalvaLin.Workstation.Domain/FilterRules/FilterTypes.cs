namespace dalvaLin.Workstation.Domain.FilterRules;

/// <summary>
/// Filter types sent by the remote settings: only the listed models are monitored, or the listed
/// models are blocked.
/// </summary>
public enum FilterTypes
{
    MonitoringSpecific,
    BlockingSpecific
}
