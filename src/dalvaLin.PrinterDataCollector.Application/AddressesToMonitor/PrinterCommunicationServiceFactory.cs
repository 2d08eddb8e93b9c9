/*
 * Builds a new PrinterCommunicationService for each address and hands it the SNMP entry
 * repository, so DoMonitorAllPrinters gets a separate communication object per printer address;
 * the factory itself keeps no state.
 */
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Infra.CommunicationHelper;

namespace dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor;

public class PrinterCommunicationServiceFactory : IPrinterCommunicationServiceFactory
{
    public IPrinterCommunicationService Create(AddressToMonitor addressToMonitor, ISnmpEntryRepository snmpEntryRepository)
    {
        return new PrinterCommunicationService(addressToMonitor, snmpEntryRepository);
    }
}
