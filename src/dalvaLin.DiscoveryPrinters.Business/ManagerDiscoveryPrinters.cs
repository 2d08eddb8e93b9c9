/*
 * Runs one printer discovery pass and collects the devices it finds. Start can run a
 * BroadcastSearch per broadcast address, giving each about ten seconds to report, and then a
 * RangeIPSearch per IP range, each awaited and followed by a similar pause. Hits from both kinds
 * of search go to handlers that build a PrinterDevice, skip addresses already found and pass the
 * rest to AddOnMonitorList. Execute calls Start synchronously, polls IsRunning and then returns
 * the list. Cancellation is checked every 100 ms during the pauses and surfaces as
 * OperationCanceledException.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;
using dalvaLin.PrinterDataCollector.Infra.Helper;
using CriptographyHelper = dalvaLin.Workstation.Infra.Communication.Proxies.Helper.CriptographyHelper;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using FensaTra.SDK.Setup;

namespace dalvaLin.DiscoveryPrinters.Business;
public class ManagerDiscoveryPrinters
{
    public delegate void FindPrinterDevice(PrinterDevice printerDevice);

    private RangeIPSearch _rangeIPSearch;
    private readonly bool _discoveryManufacturerRestrictionEnabled;
    private readonly IEnumerable<SnmpEntry> _communitiesToSearch;
    private readonly List<string> _discoveryPrintersAllowedManufacturers;
    private readonly List<IPBroadcast> _ipBroadcastListToSearch;
    private readonly List<IPRange> _ipRangeListToSearch;
    private List<PrinterDevice> _printersDevicesListFound;
    private bool _isRunning;

    /// <summary>
    /// Returns the live list of the current or last run, not a copy.
    /// </summary>
    public List<PrinterDevice> PrintersDevicesListFound => _printersDevicesListFound;
    /// <summary>
    /// Once a range search has run, this reports that search's IsRunning and caches it; before that
    /// it reports the flag Start sets and clears.
    /// </summary>
    public bool IsRunning
    {
        get
        {
            if(_rangeIPSearch != null)
            {
                _isRunning = _rangeIPSearch.IsRunning;
            }
            return _isRunning;
        }
    }

    public ManagerDiscoveryPrinters(IEnumerable<SnmpEntry> communitiesToSearch, List<IPBroadcast> iPBroadcastListToSearch, List<IPRange> ipRangeListToSearch)
    {
        _ipBroadcastListToSearch = iPBroadcastListToSearch;
        _ipRangeListToSearch = ipRangeListToSearch;
        _communitiesToSearch = communitiesToSearch;     
        _printersDevicesListFound = new List<PrinterDevice>();
        _isRunning = false;
    }

    /// <summary>
    /// Start runs to completion on this thread, so the poll waits only while the last range search
    /// still reports running.
    /// </summary>
    public List<PrinterDevice> Execute(CancellationToken cancellationToken)
    {
        Start(cancellationToken);

        while (IsRunning)
        {
            Thread.Sleep(100);
        }

        return _printersDevicesListFound;
    }

    private void Start(CancellationToken cancellationToken)
    {
        _isRunning = true;

        AgentSDK.Log.Information("Printer search started.");
        // A fresh list per run, so the duplicate checks in the handlers compare only against
        // devices found in this run.
        _printersDevicesListFound = new List<PrinterDevice>();

        if (PrinterDataCollector.Infra.Settings.DiscoverySettings.BroadcastSearchEnabled)
        {
            AgentSDK.Log.Information("Search by broadcast is enabled.");
            foreach (var ipBroadcast in _ipBroadcastListToSearch)
            {
                AgentSDK.Log.Information("Searching in: " + ipBroadcast.IPAddress);
                BroadcastSearch broadcastSearch = new(ipBroadcast, _communitiesToSearch);
                // The handler runs on the search's receive thread, at the same time as the wait
                // below.
                broadcastSearch.FoundPrinterDeviceEvent += new BroadcastSearch.FindPrinterDevice(FoundHostEvent);
                broadcastSearch.Start();

                // 101 sleeps of 100 ms, about 10.1 seconds, during which this broadcast's replies
                // arrive.
                for (int i = 0; i <= 100; i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    Thread.Sleep(100);
                }
            }
            AgentSDK.Log.Information("Search by broadcast ended.");
        }

        if (PrinterDataCollector.Infra.Settings.DiscoverySettings.UnicastSearchEnabled)
        {
            AgentSDK.Log.Information("Search by IP range is enabled.");
            foreach (var ipRange in _ipRangeListToSearch)
            {
                AgentSDK.Log.Information($"Search in range starting from ip: {ipRange.InitialIP} until ip: {ipRange.FinalIP}.");
                _rangeIPSearch = new RangeIPSearch(ipRange, _communitiesToSearch);
                _rangeIPSearch.FoundHostEvent += new RangeIPSearch.FindHost(FoundHostEventRange);
                // Blocks until this range finishes; the instance stays in _rangeIPSearch so
                // IsRunning can read it afterwards.
                _rangeIPSearch.ExecuteAsync(cancellationToken, 30000).GetAwaiter().GetResult();

                AgentSDK.Log.Information("Execute search by IP range ended.");
                for (int i = 0; i <= 100; i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    Thread.Sleep(100);
                }
            }
            AgentSDK.Log.Information("Search by IP range ended.");
        }

        // Not reached when cancellation throws above, so in that case the flag stays true.
        _isRunning = false;
        AgentSDK.Log.Information("Printer search completed.");
    }

    /// <summary>
    /// Handles range hits, which carry a full SnmpEntry. For SNMPv3 the device gets a copy with
    /// both passwords decrypted using the app data key, so the passed-in entry keeps its stored
    /// values. For other versions the device shares the passed-in instance.
    /// </summary>
    private void FoundHostEventRange(string ip, SnmpEntry snmpCommunity)
    {
        AgentSDK.Log.Information($"IP address found: {ip} - Community: {snmpCommunity.Name}.");

        PrinterDevice printerDeviceFound = new();
        printerDeviceFound.AddressName = ip;

        if (snmpCommunity.Version == SnmpVersion.v3)
        {
            var key = AppDataHelper.GetAppDatakey();
            var snmpEntry = new SnmpEntry
            {
                Name = snmpCommunity.Name,
                Version = snmpCommunity.Version,
                Timeout = snmpCommunity.Timeout,
                Retries = snmpCommunity.Retries,
                CommunityRead = snmpCommunity.CommunityRead,
                CommunityWrite = snmpCommunity.CommunityWrite,
                UserReadV3 = snmpCommunity.UserReadV3,
                ContextName = snmpCommunity.ContextName,
                AuthenticationHash = snmpCommunity.AuthenticationHash,
                AuthenticationLevel = snmpCommunity.AuthenticationLevel,
                SnmpV3WaitInterval = snmpCommunity.SnmpV3WaitInterval,
                PassWordUserReadV3 = CriptographyHelper.Decrypt(snmpCommunity.PassWordUserReadV3, key),
                PrivacyPassword = CriptographyHelper.Decrypt(snmpCommunity.PrivacyPassword, key)
            };
            printerDeviceFound.SnmpEntry = snmpEntry;
        }
        else
        {
            printerDeviceFound.SnmpEntry = snmpCommunity;
        }

        // Matches on the exact AddressName, so the first hit for an IP wins and later hits for it
        // are only logged.
        PrinterDevice printerDevice = _printersDevicesListFound.Find(x => x.AddressName == printerDeviceFound.AddressName);
        if (printerDevice == null)
        {
            AddOnMonitorList(printerDeviceFound);
            return;
        }
        AgentSDK.Log.Information($"Printer ({printerDeviceFound.PrinterName} - {printerDeviceFound.AddressName}) already is the monitoring list.");
    }

    /// <summary>
    /// Handles broadcast hits, which carry only the community string, so the device gets a new v2c
    /// entry with just that read community.
    /// </summary>
    private void FoundHostEvent(string ip, string snmpCommunity)
    {
        AgentSDK.Log.Information($"IP address found: {ip} - Community: ***.");

        PrinterDevice printerDeviceFound = new();
        printerDeviceFound.AddressName = ip;
        printerDeviceFound.SnmpEntry = new SnmpEntry();
        printerDeviceFound.SnmpEntry.Version = SnmpVersion.v2c;
        printerDeviceFound.SnmpEntry.CommunityRead = snmpCommunity;

        PrinterDevice printerDevice = _printersDevicesListFound.Find(x => x.AddressName == printerDeviceFound.AddressName);
        if (printerDevice == null)
        {
            AddOnMonitorList(printerDeviceFound);
            return;
        }
        AgentSDK.Log.Information($"Printer ({printerDeviceFound.PrinterName} - {printerDeviceFound.AddressName}) already is the monitoring list.");
    }

    /// <summary>
    /// Statistic.GetInstance runs before the manufacturer check, which reads
    /// printerDeviceFound.Manufacturer afterwards. The device is added only if neither step throws
    /// and the check does not reject it. Any exception is wrapped, logged with the device's
    /// Identify text, and the device is not added.
    /// </summary>
    private void AddOnMonitorList(PrinterDevice printerDeviceFound)
    {
        try
        {
            printerDeviceFound.IsUseMibPrinterDeviceName = true;
            Statistic.GetInstance(printerDeviceFound, null, true);
            // Allowed manufacturer names match regardless of case.
            if (_discoveryManufacturerRestrictionEnabled && !_discoveryPrintersAllowedManufacturers.Contains(printerDeviceFound.Manufacturer, StringComparer.InvariantCultureIgnoreCase))
            {
                AgentSDK.Log.Information("Manufacturer: " + printerDeviceFound.Manufacturer + " is not being monitored due to rules.");
                return;
            }

            _printersDevicesListFound.Add(printerDeviceFound);
            AgentSDK.Log.Information($"Printer ({printerDeviceFound.PrinterName} - {printerDeviceFound.AddressName}) successfully added to the monitoring list.");
        }
        catch (Exception ex)
        {
            var exception = new PrinterDataCollector.Domain.Exceptions.Monitoring.FoundHostEventException("Failed to proccess event", ex);
            AgentSDK.Log.Error("An error occurred while trying to process event for " + printerDeviceFound.Identify() + ". Reason: " + exception?.Message + " Error code: " + exception?.ErrorCode);
            AgentSDK.Log.Debug("Exception: " + ((exception != null) ? ((object)exception.InnerException) : ((object)"No inner exception")));
        }
    }

}
