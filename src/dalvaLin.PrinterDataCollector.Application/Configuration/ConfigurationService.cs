/*
 * Downloads the remote configuration through the data collector SDK, deserializes it with Json.NET
 * and replaces the locally stored settings with it. DownloadConfiguration first empties the SNMP,
 * filter model, blocked IP and blocked serial tables, then refills them from the payload, copies
 * monitoring flags into static settings classes, applies search address settings when present, and
 * writes the sync intervals through the app settings helper. Search settings run in a fixed
 * sequence: stored addresses are pruned against the new static list and unicast ranges, then new
 * static addresses are added and the daily search, unicast and broadcast tables are replaced.
 * Saves whose failure result is checked are logged through DisplayErrorMessage and the run
 * continues, while any thrown exception ends the run and is returned as the failure.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Infra.Helper;
using dalvaLin.Workstation.Infra.Helper;
using CriptographyHelper = dalvaLin.Workstation.Infra.Communication.Proxies.Helper.CriptographyHelper;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.Sdk.DataCollector;
using Newtonsoft.Json;
using System.Net;

namespace dalvaLin.PrinterDataCollector.Application.Features.Configuration;

public class ConfigurationService : IConfigurationService
{
    private readonly ISnmpEntryRepository _snmpEntryRepository;
    private readonly IAddressToMonitorRepository _addressesToMonitorRepository;
    private readonly IDiscoveryDailySearchRepository _discoveryDailySearchRepository;
    private readonly IAppSettingsHelper _appSettingsHelper;
    private readonly IUnicastRepository _unicastRepository;
    private readonly IFilterModelRepository _filterModelRepository;
    private readonly IBlockSerialRepository _blockSerialRepository;
    private readonly IBlockIpRepository _blockIpRepository;
    private readonly Domain.Features.Parameters.IParameterRepository _parameterRepository;
    private readonly IBroadcastRepository _broadcastRepository;

    public ConfigurationService(ISnmpEntryRepository snmpEntryRepository,
        IAppSettingsHelper appSettingsHelper,
        IAddressToMonitorRepository addressesToMonitorRepository,
        IDiscoveryDailySearchRepository discoveryDailySearchRepository,
        IUnicastRepository unicastRepository,
        IFilterModelRepository filterModelRepository,
        IBlockSerialRepository blockSerialRepository,
        IBlockIpRepository blockIpRepository,
        Domain.Features.Parameters.IParameterRepository parameterRepository,
        IBroadcastRepository broadcastRepository)
    {
        _snmpEntryRepository = snmpEntryRepository;
        _appSettingsHelper = appSettingsHelper;
        _addressesToMonitorRepository = addressesToMonitorRepository;
        _discoveryDailySearchRepository = discoveryDailySearchRepository;
        _unicastRepository = unicastRepository;
        _filterModelRepository = filterModelRepository;
        _blockSerialRepository = blockSerialRepository;
        _blockIpRepository = blockIpRepository;
        _parameterRepository = parameterRepository;
        _broadcastRepository = broadcastRepository;
    }

    /// <summary>
    /// Returns the SDK failure unchanged when the request fails; otherwise the string form of the
    /// payload is deserialized into OrbixRemoteSettings. Any exception thrown along the way is
    /// caught and returned as the failure result, for example an unknown SNMP enum name or a
    /// missing settings section. Otherwise Unit.Successful is returned.
    /// </summary>
    public async Task<dalvaLin.Infra.Results.Result<Exception, dalvaLin.Infra.Results.Unit>> DownloadConfiguration()
    {
        try
        {
            var response = await DataCollectorSdk.Instance.GetConfigInformationAsync();
            if (response.IsFailure)
                return response.Failure;

            var orbixConfiguration = JsonConvert.DeserializeObject<OrbixRemoteSettings>(response.Success.ToString());

            // The tables are cleared before anything new is written, so an exception in a later
            // step leaves them empty or only partly refilled.
            CleanDatabases();

            // CommunicationSettings and MonitoringSettings are dereferenced without a null check,
            // so a payload lacking either throws and the exception is returned as the failure.
            UpdateSnmpConnections(orbixConfiguration.CommunicationSettings.SnmpConnections);
            UpdateFilterModels(orbixConfiguration.MonitoringSettings);
            UpdateBlockSerials(orbixConfiguration.MonitoringSettings.BlockSerial);
            UpdateBlockIp(orbixConfiguration.MonitoringSettings.BlockIP);
            UpdateMonitoringSettings(orbixConfiguration.MonitoringSettings);

            // Only the search section is optional; when it is absent, stored addresses to monitor,
            // daily searches, unicast and broadcast ranges keep their previous contents, because
            // CleanDatabases does not touch them.
            if (orbixConfiguration.SearchAddressSettings != null)
                UpdateSearchSettings(orbixConfiguration.SearchAddressSettings);

            UpdateSyncSettings(orbixConfiguration);
        }
        catch (Exception ex)
        {
            return ex;
        }

        return dalvaLin.Infra.Results.Unit.Successful;
    }

    /// <summary>
    /// Only these four tables are emptied; the search-related tables are replaced or pruned
    /// separately in UpdateSearchSettings.
    /// </summary>
    private void CleanDatabases()
    {
        FensaTra.SDK.Setup.AgentSDK.Log.Trace("Cleaning databases.");
        _snmpEntryRepository.RemoveAll();
        _filterModelRepository.RemoveAll();
        _blockIpRepository.RemoveAll();
        _blockSerialRepository.RemoveAll();
    }

    /// <summary>
    /// Each connection becomes one SnmpEntry. Enum.Parse ignores case, so "V3" matches v3, but a
    /// null or unknown name throws and aborts the whole download. The Cryptography string feeds
    /// AuthenticationLevel and AlgorithmAuthentication feeds AuthenticationHash.
    /// </summary>
    private void UpdateSnmpConnections(List<SnmpConnection> snmpConnections)
    {
        foreach (var connection in snmpConnections)
        {
            var snmp = new SnmpEntry
            {
                Name = connection.Name,
                CommunityRead = connection.CommunityReading,
                ContextName = connection.Context?.ToString(),
                UserReadV3 = connection.User?.ToString(),
                AuthenticationHash = (Domain.Features.SnmpEntries.Enums.AuthenticationDigests)Enum.Parse(typeof(Domain.Features.SnmpEntries.Enums.AuthenticationDigests), connection.AlgorithmAuthentication, true),
                AuthenticationLevel = (Domain.Features.SnmpEntries.Enums.PrivacyProtocols)Enum.Parse(typeof(Domain.Features.SnmpEntries.Enums.PrivacyProtocols), connection.Cryptography, true),
                Version = (Domain.Features.SnmpEntries.Enums.SnmpVersion)Enum.Parse(typeof(Domain.Features.SnmpEntries.Enums.SnmpVersion), connection.SnmpVersion, true),
                Retries = connection.RetryCount,
                Timeout = connection.TimeToResponseMilliseconds
            };

            // Only for v3 are both the authentication and privacy flags set and the two passwords
            // encrypted with the app data key before storage; other versions keep these fields at
            // their defaults.
            if (snmp.Version == Domain.Features.SnmpEntries.Enums.SnmpVersion.v3)
            {
                var appDataKey = AppDataHelper.GetAppDatakey();
                snmp.UseAuthentication = true;
                snmp.UsePrivacy = true;
                snmp.PrivacyPassword = CriptographyHelper.Encrypt(connection.CryptographyPassword.ToString(), appDataKey);
                snmp.PassWordUserReadV3 = CriptographyHelper.Encrypt(connection.AlgorithmAuthenticationPassword.ToString(), appDataKey);
            }

            FensaTra.SDK.Setup.AgentSDK.Log.Trace($"Saving Snmp => {snmp}");

            // Blocking on .Result saves the entries one at a time in payload order; a failed save
            // is logged and the loop moves on to the next connection.
            var result = _snmpEntryRepository.AddAsync(snmp).Result;
            if (result.IsFailure)
                DisplayErrorMessage(result.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "SNMP Connections");
        }
    }

    /// <summary>
    /// A non-empty FilterModels list yields one row per model, each with the payload's FilterType;
    /// a null or empty list yields a single row with empty manufacturer and model that carries only
    /// the FilterType.
    /// </summary>
    private void UpdateFilterModels(MonitoringSettings monitoringSettings)
    {
        if (monitoringSettings.FilterModels != null && monitoringSettings.FilterModels.Any())
        {
            AddAllFilters(monitoringSettings);
            return;
        }

        AddSingleFilter(monitoringSettings);
    }

    /// <summary>
    /// A null list is skipped, which leaves the table empty after CleanDatabases.
    /// </summary>
    private void UpdateBlockSerials(IEnumerable<string> blockSerial)
    {
        if (blockSerial != null)
        {
            foreach (var serial in blockSerial)
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Trace($"Saving serial: {serial}");
                _blockSerialRepository.AddAsync(serial);
            }
        }
    }

    /// <summary>
    /// A null list is skipped, which leaves the table empty after CleanDatabases.
    /// </summary>
    private void UpdateBlockIp(IEnumerable<string> blockIp)
    {
        if (blockIp != null)
        {
            foreach (var ip in blockIp)
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Trace($"Saving ip to block: {ip}");
                _blockIpRepository.AddAsync(ip);
            }
        }
    }

    /// <summary>
    /// Writes into static settings classes, so the new values apply to every reader of those
    /// classes. TimeToResponseSeconds is stored in MonitorationCompleteInterval without conversion.
    /// </summary>
    private static void UpdateMonitoringSettings(MonitoringSettings monitoringSettings)
    {
        FensaTra.SDK.Setup.AgentSDK.Log.Trace($"Saving monitoring settings: Time to response in seconds: {monitoringSettings.TimeToResponseSeconds} | Use ping: {monitoringSettings.UsePing} | Should monitorate counters and supplies: {monitoringSettings.EnableCounterSupplyMonitoring} | Should monitorate events: {monitoringSettings.EnableEventsMonitoring}");
        MonitorationSettings.MonitorationCompleteInterval = monitoringSettings.TimeToResponseSeconds;
        MonitorationSettings.EnablePingTest = monitoringSettings.UsePing;
        MonitorationSettings.CountersSuppliesMonitorEnabled = monitoringSettings.EnableCounterSupplyMonitoring;
        EventSettings.EventsMonitorEnabled = monitoringSettings.EnableEventsMonitoring;
    }

    /// <summary>
    /// Pruning runs first, against the payload's static list and unicast ranges. New static
    /// addresses are then added, and the daily search, unicast and broadcast tables are replaced
    /// when their lists are present. The broadcast flag is always copied.
    /// </summary>
    private void UpdateSearchSettings(SearchAddressSettings searchAddressSettings)
    {
        UpdateAddressesToMonitor(searchAddressSettings);
        SaveAddressesToMonitor(searchAddressSettings);
        SaveDailySearch(searchAddressSettings);
        SaveUnicastAddresses(searchAddressSettings);
        SaveBroadcastAddresses(searchAddressSettings);
        DiscoverySettings.BroadcastSearchEnabled = searchAddressSettings.EnableBroadcastSearch;
    }

    /// <summary>
    /// A null list keeps the stored broadcasts, while an empty list clears them and adds nothing.
    /// </summary>
    private void SaveBroadcastAddresses(SearchAddressSettings searchAddressSettings)
    {
        if (searchAddressSettings.Broadcast != null)
        {
            _broadcastRepository.RemoveAll();
            foreach (var broadcast in searchAddressSettings.Broadcast)
            {
                var broadcastModel = new Broadcast
                {
                    IPAddress = broadcast.IPAddress,
                    SubnetMask = broadcast.SubnetMask
                };

                var result = _broadcastRepository.AddAsync(broadcastModel);
                if (result.Result.IsFailure)
                    DisplayErrorMessage(result.Result.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "Broadcast");
            }
        }
    }

    /// <summary>
    /// Removes a stored address only when it is neither in the new static list nor inside any new
    /// unicast range (the stored ranges when the payload has none). Any other exception, including a
    /// null static list, is logged as an IP format error and pruning stops.
    /// </summary>
    private void UpdateAddressesToMonitor(SearchAddressSettings searchAddressSettings)
    {
        try
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Information("Updating addresses to monitor");
            var allAddressesToMonitor = _addressesToMonitorRepository.GetAll().Result;
            var staticAddressList = searchAddressSettings.StaticAddress.Select(x => x.Address).ToList();

            if (allAddressesToMonitor.IsSuccess)
            {
                var addressesToMonitorList = allAddressesToMonitor.Success?.ToList();
                foreach (var storedAddress in addressesToMonitorList)
                {
                    if (!staticAddressList.Contains(storedAddress.AddressName) && !ExistsOnInterval(storedAddress.AddressName, searchAddressSettings.Unicast))
                    {
                        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Addresses to monitor no longer needed {storedAddress.AddressName} will be removed");
                        _addressesToMonitorRepository.RemoveByAddressName(storedAddress.AddressName);
                    }
                }
            }

            FensaTra.SDK.Setup.AgentSDK.Log.Information("Addresses to monitor are now updated");
        }
        catch (Exception e)
        {
            // The wrapping exception is never thrown; it only supplies the message and error code
            // for the log.
            Domain.Exceptions.Argument.IpFormatException exception = new Domain.Exceptions.Argument.IpFormatException("Failed parse unicast address ", e);

            FensaTra.SDK.Setup.AgentSDK.Log.Error($"{exception.Message}. Error code: {exception.ErrorCode}");
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Exception: {exception.InnerException}");
        }
    }

    /// <summary>
    /// Returns true on the first range whose endpoints, parsed into an IPAddressRange, contain the
    /// address. If the address or an endpoint fails to parse, the error is logged and that range is
    /// skipped. An unparsable stored address therefore matches no range and ends as false.
    /// </summary>
    private bool ExistsOnInterval(string ip, List<UnicastAdress> unicast)
    {
        // Without a unicast list the stored ranges are kept, so the address is checked against them.
        unicast ??= _unicastRepository.GetAll().Result.Success?
            .Select(u => new UnicastAdress { InitialAddress = u.IPAddressInitial, FinalAddress = u.IPAddressFinal })
            .ToList() ?? new List<UnicastAdress>();

        foreach (var interval in unicast)
        {
            try
            {
                var startIp = IPAddress.Parse(interval.InitialAddress);
                var endIp = IPAddress.Parse(interval.FinalAddress);

                var range = new NetTools.IPAddressRange(startIp, endIp);
                if (range.Contains(IPAddress.Parse(ip)))
                    return true;
            }
            catch (Exception e)
            {
                Domain.Exceptions.Argument.IpFormatException exception = new Domain.Exceptions.Argument.IpFormatException("Failed parse unicast address on ip range ", e);

                FensaTra.SDK.Setup.AgentSDK.Log.Error($"{exception.Message}. Error code: {exception.ErrorCode}");
                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Exception: {exception.InnerException}");
            }
        }

        // Also reached with an empty range list, so in that case only the static list can keep an
        // address.
        return false;
    }

    /// <summary>
    /// Only the Hours and Minutes components are read and converted to minutes, e.g. 1 hour 30
    /// minutes gives 1*60+30 = 90. A null SyncSettings throws, and the exception is returned by
    /// DownloadConfiguration.
    /// </summary>
    private void UpdateSyncSettings(OrbixRemoteSettings orbixConfiguration)
    {
        var timeToDownloadInMinutes = orbixConfiguration.SyncSettings.DownloadInterval.Hours * 60;
        timeToDownloadInMinutes += orbixConfiguration.SyncSettings.DownloadInterval.Minutes;
        _appSettingsHelper.UpdateDynamic("IntervalDownloadConfiguration", timeToDownloadInMinutes);

        var timeToSendDataInMinutes = orbixConfiguration.SyncSettings.SendMonitoringDataInterval.Hours * 60;
        timeToSendDataInMinutes += orbixConfiguration.SyncSettings.SendMonitoringDataInterval.Minutes;
        _appSettingsHelper.UpdateDynamic("IntervalCollectInformation", timeToSendDataInMinutes);
    }

    /// <summary>
    /// Every saved row takes the shared FilterType from the monitoring settings, not a per-item
    /// value.
    /// </summary>
    private void AddAllFilters(MonitoringSettings monitoringSettings)
    {
        foreach (var item in monitoringSettings.FilterModels)
        {
            var filterModel = new FilterModel
            {
                Manufacturer = item.Manufacturer,
                Model = item.Model!,
                FilterType = monitoringSettings.FilterType
            };
            FensaTra.SDK.Setup.AgentSDK.Log.Trace($"Saving one of multiple filters: {filterModel}");
            _filterModelRepository?.AddAsync(filterModel);
        }
    }

    private void AddSingleFilter(MonitoringSettings monitoringSettings)
    {
        var filterModel = new FilterModel
        {
            Manufacturer = string.Empty,
            Model = string.Empty,
            FilterType = monitoringSettings.FilterType
        };

        FensaTra.SDK.Setup.AgentSDK.Log.Trace($"Saving single filter: {filterModel}");
        _filterModelRepository?.AddAsync(filterModel);
    }

    /// <summary>
    /// Adds only addresses that a lookup by exact name does not find, so repeated downloads do not
    /// duplicate rows. Unlike the pruning step, a null StaticAddress throws out to
    /// DownloadConfiguration here.
    /// </summary>
    private void SaveAddressesToMonitor(SearchAddressSettings searchAddressSettings)
    {
        if (searchAddressSettings.StaticAddress.Count > 0)
        {
            foreach (var item in searchAddressSettings.StaticAddress)
            {
                var newAddressToMonitor = new AddressToMonitor
                {
                    AddressName = item.Address
                };

                var result = _addressesToMonitorRepository.GetByAddressName(newAddressToMonitor.AddressName).Result;

                if (result.Success is null)
                {
                    var save = _addressesToMonitorRepository.AddAsync(newAddressToMonitor);
                    if (save.Result.IsFailure)
                        DisplayErrorMessage(save.Result.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "addresses to monitor");
                }
            }
        }
    }

    /// <summary>
    /// A null list keeps the stored daily searches; otherwise the table is emptied and refilled in
    /// payload order.
    /// </summary>
    private void SaveDailySearch(SearchAddressSettings searchAddressSettings)
    {
        if (searchAddressSettings.DailySearch != null)
        {
            _discoveryDailySearchRepository.RemoveAll();
            foreach (var item in searchAddressSettings.DailySearch)
            {
                var discoveryDailySearch = new DiscoveryDailySearch
                {
                    Hours = item.Hours,
                    Minutes = item.Minutes
                };

                var result = _discoveryDailySearchRepository.AddAsync(discoveryDailySearch);
                if (result.Result.IsFailure)
                    DisplayErrorMessage(result.Result.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "daily search");
            }
        }
    }

    /// <summary>
    /// Runs after pruning, so ExistsOnInterval has already seen the payload's ranges. A null list
    /// keeps the stored ranges, while an empty list clears them.
    /// </summary>
    private void SaveUnicastAddresses(SearchAddressSettings searchAddressSettings)
    {
        if (searchAddressSettings.Unicast != null)
        {
            _unicastRepository.RemoveAll();
            foreach (var unicast in searchAddressSettings.Unicast)
            {
                var unicastModel = new Unicast
                {
                    IPAddressInitial = unicast.InitialAddress,
                    IPAddressFinal = unicast.FinalAddress
                };

                var result = _unicastRepository.AddAsync(unicastModel);
                if (result.Result.IsFailure)
                    DisplayErrorMessage(result.Result.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "unicast");
            }
        }
    }

    /// <summary>
    /// Callers pass the failure cast with `as`, so a failure that is not a BusinessException
    /// arrives as null. The log then shows an empty reason and code, and the debug line prints "No
    /// inner exception".
    /// </summary>
    private static void DisplayErrorMessage(torrelio.SharedKernel.Exceptions.BusinessException businessException, string type)
    {
        FensaTra.SDK.Setup.AgentSDK.Log.Error($"An error occurred while trying to save {type} information to database. Reason: {businessException?.Message}. Error code: {businessException?.ErrorCode}");
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Exception: {(object)businessException?.InnerException ?? "No inner exception"}");
    }
}
