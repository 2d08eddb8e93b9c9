/*
 * Finds printers to monitor by turning the configured unicast ranges and broadcast addresses into
 * discovery inputs, running printer discovery over them with the SNMP entries from the repository,
 * and mapping each device found to an address with its read community. DoSearch blocks the calling
 * thread while it waits for the repository's GetAll task.
 */
using dalvaLin.DiscoveryPrinters.Business;
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace dalvaLin.PrinterDataCollector.Infra.DiscoveryHelper
{
    public class AddressToMonitorFinderService : IAddressToMonitorFinderService
    {
        private readonly List<Unicast> _unicastList;
        private readonly List<Broadcast> _broadcastList;
        private readonly ISnmpEntryRepository _snmpEntryRepository;

        /// <summary>
        /// The lists are stored by reference, so changes the caller makes to them before DoSearch
        /// runs are included in the search.
        /// </summary>
        public AddressToMonitorFinderService(List<Unicast> unicastsList, List<Broadcast> broadcastsList, ISnmpEntryRepository snmpEntryRepository)
        {
            _broadcastList = broadcastsList;
            _unicastList = unicastsList;
            _snmpEntryRepository = snmpEntryRepository;
        }

        public List<AddressToMonitor> DoSearch(CancellationToken cancellationToken)
        {
            // .Result waits synchronously for GetAll, and its Success value goes to the discovery
            // manager unchanged.
            var discoveryManager = new ManagerDiscoveryPrinters(_snmpEntryRepository.GetAll().Result.Success,
                _broadcastList.Select(broadcast => { return this.ConvertToIPBroadcast(broadcast); }).ToList(),
                _unicastList.Select(unicast => { return this.ConvertToIPRange(unicast); }).ToList());
            // Execute must run before PrintersDevicesListFound is read, because that list holds
            // the discovery results.
            discoveryManager.Execute(cancellationToken);

            return discoveryManager.PrintersDevicesListFound.Select(printer => { return this.ConvertToAddressToMonitor(printer); }).ToList();
        }


        private AddressToMonitor ConvertToAddressToMonitor(PrinterDevice printerDevice)
        {
            // Only the read community is carried over from the device's SNMP entry.
            return new AddressToMonitor { AddressName = printerDevice.AddressName, SnmpCommunity = printerDevice.SnmpEntry.CommunityRead };
        }

        private IPRange ConvertToIPRange(Unicast unicast)
        {
            return new IPRange { FinalIP = unicast.IPAddressFinal, InitialIP = unicast.IPAddressInitial };
        }

        private IPBroadcast ConvertToIPBroadcast(Broadcast broadcast)
        {
            return new IPBroadcast { IPAddress = broadcast.IPAddress };
        }

    }
}
