/*
 * Builds an IPrinterCommunicationService for one AddressToMonitor, using an ISnmpEntryRepository
 * that the caller passes on every Create call.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;

namespace dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces
{
    public interface IPrinterCommunicationServiceFactory
    {
        IPrinterCommunicationService Create(AddressToMonitor addressToMonitor, ISnmpEntryRepository snmpEntryRepository);
    }
}
