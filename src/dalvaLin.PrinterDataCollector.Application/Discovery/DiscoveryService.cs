/*
 * Runs one network discovery pass. It reads the configured broadcast and unicast ranges, removes
 * monitored addresses that fall inside a unicast range, searches for devices, and stores only
 * addresses not already monitored. DoDiscovery blocks on each repository task inside a lock and
 * returns the first failure result it meets, zero when the search finds nothing, or the number of
 * addresses added. A static flag is set for the whole pass and cleared in finally, so IsRunning
 * can report it. The two Add methods forward new ranges straight to their repositories.
 */
using System.Net;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Infra.DiscoveryHelper;
using NetTools;
using InfraResults = dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Application.Features.Discovery;

public class DiscoveryService : IDiscoveryService
{
    private readonly IAddressToMonitorService _addressToMonitorService;
    private readonly IBroadcastRepository _broadcastRepository;
    private readonly IUnicastRepository _unicastRepository;
    private readonly ISnmpEntryRepository _snmpEntryRepository;
    /// <summary>
    /// Static, so every instance shares this flag, while _thisLock belongs to each instance and
    /// serializes passes only on the same object.
    /// </summary>
    private static bool _isRunning = false;
    private readonly object _thisLock = new();

    public DiscoveryService(
        IAddressToMonitorService addressToMonitorService,
        IBroadcastRepository broadcastRepository,
        IUnicastRepository unicastRepository,
        ISnmpEntryRepository snmpEntryRepository)
    {
        _addressToMonitorService = addressToMonitorService;
        _broadcastRepository = broadcastRepository;
        _unicastRepository = unicastRepository;
        _snmpEntryRepository = snmpEntryRepository;
    }

    public async Task<InfraResults.Result<Exception, int>> DoDiscovery(
        CancellationToken cancellationToken)
    {
        try
        {
            // Set before entering the lock, so a caller still waiting for the lock is already
            // reported as running.
            _isRunning = true;

            // C# forbids await inside a lock, so every repository task in this block is waited on
            // with .Result.
            lock (_thisLock)
            {
                // Each check throws OperationCanceledException between stages, and the finally
                // block still clears the flag.
                cancellationToken.ThrowIfCancellationRequested();
                InfraResults.Result<Exception, IEnumerable<Broadcast>> broadcastGetAllResult =
                    _broadcastRepository.GetAll().Result;
                if (broadcastGetAllResult.IsFailure)
                {
                    return broadcastGetAllResult.Failure;
                }

                cancellationToken.ThrowIfCancellationRequested();
                InfraResults.Result<Exception, IEnumerable<Unicast>> unicastGetAllResult =
                    _unicastRepository.GetAll().Result;
                if (unicastGetAllResult.IsFailure)
                {
                    return unicastGetAllResult.Failure;
                }

                // A null Success becomes an empty list, so later range checks and the finder see
                // no ranges instead of null.
                List<Broadcast> broadcastListToSearch = new List<Broadcast>();
                if (broadcastGetAllResult.Success != null)
                {
                    broadcastListToSearch = broadcastGetAllResult.Success.ToList();
                }

                List<Unicast> unicastListToSearch = new List<Unicast>();
                if (unicastGetAllResult.Success != null)
                {
                    unicastListToSearch = unicastGetAllResult.Success.ToList();
                }

                cancellationToken.ThrowIfCancellationRequested();
                // A failure here is not returned; pruning is skipped and the pass continues.
                InfraResults.Result<Exception, IEnumerable<AddressToMonitor>> allAddressesResult = _addressToMonitorService.GetAll().Result;
                if (allAddressesResult.IsSuccess)
                {
                    IEnumerable<AddressToMonitor>? monitoredAddresses = allAddressesResult.Success?.ToList();
                    // Drops each stored address that lies inside any unicast range before the
                    // search runs.
                    foreach (AddressToMonitor addressFound in monitoredAddresses!)
                    {
                        if (IsOnUnicastRange(addressFound, unicastListToSearch))
                        {
                            _addressToMonitorService.RemoveByAddressName(addressFound.AddressName);
                        }
                    }
                }

                AddressToMonitorFinderService addressToMonitorFinderService = new(
                    unicastListToSearch,
                    broadcastListToSearch,
                    _snmpEntryRepository);

                cancellationToken.ThrowIfCancellationRequested();
                List<AddressToMonitor>? addressesFoundList = addressToMonitorFinderService.DoSearch(
                    cancellationToken);

                // Only a non-null empty list returns zero here, because a null list makes the
                // comparison false.
                if (addressesFoundList?.Count == 0)
                {
                    return 0;
                }

                cancellationToken.ThrowIfCancellationRequested();
                // Read again after pruning, so an address removed above that the search finds
                // again counts as new.
                InfraResults.Result<Exception, IEnumerable<AddressToMonitor>> addressGetAllResult =
                    _addressToMonitorService.GetAll().Result;
                if (addressGetAllResult.IsFailure)
                {
                    return addressGetAllResult.Failure;
                }

                cancellationToken.ThrowIfCancellationRequested();
                // When nothing is stored yet, every found address is added and the full found
                // count is returned.
                if (
                    addressGetAllResult.Success == null ||
                    addressGetAllResult.Success?.ToList().Count == 0)
                {
                    InfraResults.Result<Exception, InfraResults.Unit> addRangeResult = _addressToMonitorService.AddRange(addressesFoundList).Result;
                    if (addRangeResult.IsFailure)
                    {
                        return addRangeResult.Failure;
                    }

                    return addressesFoundList.Count;
                }

                IEnumerable<AddressToMonitor> newAddresses = addressesFoundList
                    .Where(addressFound =>
                        !addressGetAllResult.Success.Any(addressRepo =>
                            addressRepo.AddressName.Equals(
                                addressFound.AddressName,
                                StringComparison.InvariantCultureIgnoreCase)));

                cancellationToken.ThrowIfCancellationRequested();
                InfraResults.Result<Exception, InfraResults.Unit> addressAddRangeResult =
                    _addressToMonitorService.AddRange(newAddresses.ToList()).Result;
                if (addressAddRangeResult.IsFailure)
                {
                    return addressAddRangeResult.Failure;
                }

                return newAddresses.ToList().Count;
            }
        }
        finally
        {
            _isRunning = false;
        }
    }

    private bool IsOnUnicastRange(AddressToMonitor addressToMonitor, List<Unicast> unicastList)
    {
        foreach (Unicast unicast in unicastList)
        {
            var unicastInitialAddress = IPAddress.Parse(unicast.IPAddressInitial);
            var unicastFinalAddress = IPAddress.Parse(unicast.IPAddressFinal);

            var range = new IPAddressRange(unicastInitialAddress, unicastFinalAddress);

            IPAddress currentTestAddress = IPAddress.Parse(addressToMonitor.AddressName);

            if (range.Contains(currentTestAddress))
            {
                return true;
            }
        }

        return false;
    }

    public async Task<InfraResults.Result<Exception, Broadcast>> AddBroadcastToSearch(Broadcast broadcast) =>
        await _broadcastRepository.AddAsync(broadcast);

    public async Task<InfraResults.Result<Exception, Unicast>> AddUnicastToSearch(Unicast unicast) =>
        await _unicastRepository.AddAsync(unicast);

    /// <summary>
    /// Reads the shared static flag without taking the lock.
    /// </summary>
    public bool IsRunning()
    {
        return _isRunning;
    }
}
