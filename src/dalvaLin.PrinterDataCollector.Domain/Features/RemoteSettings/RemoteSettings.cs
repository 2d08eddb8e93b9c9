/*
 * Settings tree whose root, OrbixRemoteSettings, groups communication, monitoring, address-search
 * and sync settings. Apart from BlockIP and BlockSerial, every class here has an empty or implicit
 * constructor that assigns nothing, so nested objects and lists are null until filled and callers
 * must check them. Time values are split into Hours and Minutes fields. FilterModel is the only
 * type with behaviour: its ToString turns a filter type and an optional manufacturer and model
 * into a readable line.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;


namespace dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;

public class OrbixRemoteSettings
{
    public CommunicationSettings CommunicationSettings { get; set; }
    public MonitoringSettings MonitoringSettings { get; set; }
    public SearchAddressSettings SearchAddressSettings { get; set; }
    public SyncSettings SyncSettings { get; set; }

    public OrbixRemoteSettings()
    {
    }

}
public class DailySearch
{
    public int Hours { get; set; }
    public int Minutes { get; set; }

    public DailySearch()
    {
    }
}

/// <summary>
/// Has only a one-argument constructor, so it cannot be created without an IP.
/// MonitoringSettings.BlockIP is a sequence of strings, not these entities.
/// </summary>
public class BlockIP : EntityBase
{
    public string IP { get; set; }

    public BlockIP(string ip)
    {
        IP = ip;
    }
}

public class BlockSerial : EntityBase
{
    public string Serial { get; set; }

    public BlockSerial(string serial)
    {
        Serial = serial;
    }
}

public class CommunicationSettings
{
    public List<SnmpConnection> SnmpConnections { get; set; }

    public CommunicationSettings()
    {
    }
}

public class DownloadInterval
{
    public int Hours { get; set; }
    public int Minutes { get; set; }

    public DownloadInterval()
    {
    }
}

public class FilterModel : EntityBase
{
    public static string CollectionName => "FilterModel";

    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public string FilterType { get; set; }

    /// <summary>
    /// Branches on FilterType, compared case-sensitively, and on which of Manufacturer and Model
    /// are empty. BlockingSpecific with both empty reads "Monitoring all printers", while
    /// MonitoringSpecific with both empty reads "Blocking all printers". Any other combination
    /// falls to the last branch, including a null or unknown FilterType, MonitoringSpecific with
    /// both set, or a Model without a Manufacturer. For example, FilterType "X", Manufacturer "A"
    /// and Model "B" give "Filter type: X - Monitoring printer: A - B".
    /// </summary>
    public override string ToString()
    {
        if (FilterType == "BlockingSpecific" && string.IsNullOrEmpty(Manufacturer) && string.IsNullOrEmpty(Model))
        {
            return "Filter type: " + FilterType + " - Monitoring all printers";
        }
        else if (FilterType == "BlockingSpecific" && !string.IsNullOrEmpty(Manufacturer) && string.IsNullOrEmpty(Model))
        {
            return "Filter type: " + FilterType + " - Blocking all printers from " + Manufacturer;
        }
        else if (FilterType == "BlockingSpecific" && !string.IsNullOrEmpty(Manufacturer) && !string.IsNullOrEmpty(Model))
        {
            return $"Filter type: {FilterType} - Blocking printer: {Manufacturer} - {Model}";
        }
        else if (FilterType == "MonitoringSpecific" && string.IsNullOrEmpty(Manufacturer) && string.IsNullOrEmpty(Model))
        {
            return "Filter type: " + FilterType + " - Blocking all printers";
        }
        else if (FilterType == "MonitoringSpecific" && !string.IsNullOrEmpty(Manufacturer) && string.IsNullOrEmpty(Model))
        {
            return "Filter type: " + FilterType + " - Monitoring all printers from " + Manufacturer;
        }
        else
        {
            return $"Filter type: {FilterType} - Monitoring printer: {Manufacturer} - {Model}";
        }
    }

}
public class MonitoringSettings
{
    public int TimeToResponseSeconds { get; set; }
    public bool UsePing { get; set; }
    public bool EnableCounterSupplyMonitoring { get; set; }
    public bool EnableEventsMonitoring { get; set; }
    public string FilterType { get; set; }
    public List<FilterModel> FilterModels { get; set; }
    /// <summary>
    /// Blocked serials and IPs are plain strings and stay null until assigned.
    /// </summary>
    public IEnumerable<string> BlockSerial { get; set; }
    public IEnumerable<string> BlockIP { get; set; }

    public MonitoringSettings()
    {
    }
}

public class SearchAddressSettings
{
    public List<DailySearch> DailySearch { get; set; }
    public List<StaticAddress> StaticAddress { get; set; }
    public List<UnicastAdress> Unicast { get; set; }
    public List<Broadcast> Broadcast { get; set; }
    public bool EnableBroadcastSearch { get; set; }


    public SearchAddressSettings()
    {
    }
}

public class SendEventsInterval
{
    public int Hours { get; set; }
    public int Minutes { get; set; }

    public SendEventsInterval()
    {
    }
}

public class SendMonitoringDataInterval
{
    public int Hours { get; set; }
    public int Minutes { get; set; }

    public SendMonitoringDataInterval()
    {
    }
}

/// <summary>
/// Connection settings where SnmpVersion is a string, unlike the enum-typed Version on SnmpEntry.
/// </summary>
public class SnmpConnection
{
    public string Name { get; set; }
    public int TimeToResponseMilliseconds { get; set; }
    public int RetryCount { get; set; }
    public string CommunityReading { get; set; }
    public string SnmpVersion { get; set; }
    /// <summary>
    /// User and Context are typed object, so any value fits and readers must cast it.
    /// </summary>
    public object User { get; set; }
    public object Context { get; set; }
    public string AlgorithmAuthentication { get; set; }
    public string Cryptography { get; set; }
    public string AlgorithmAuthenticationPassword { get; set; }
    public string CryptographyPassword { get; set; }

    public SnmpConnection()
    {
    }
}

public class StaticAddress
{
    public string Address { get; set; }

    public StaticAddress()
    {
    }
}

/// <summary>
/// Declares no constructor, and the implicit one leaves all three intervals null.
/// </summary>
public class SyncSettings
{
    public DownloadInterval DownloadInterval { get; set; }
    public SendMonitoringDataInterval SendMonitoringDataInterval { get; set; }
    public SendEventsInterval SendEventsInterval { get; set; }
}

public class UnicastAdress
{
    public string InitialAddress { get; set; }
    public string FinalAddress { get; set; }

    public UnicastAdress()
    {
    }
}
