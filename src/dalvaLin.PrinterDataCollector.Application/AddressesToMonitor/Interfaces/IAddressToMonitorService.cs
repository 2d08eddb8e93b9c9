/*
 * Declares operations over the monitored address list and the monitoring runs; async members
 * return a failure as the Exception side of a Result, and Unit means success with no value.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;

namespace dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces
{
    public interface IAddressToMonitorService
    {
        Task<Result<Exception, IEnumerable<AddressToMonitor>>> GetAll();

        Task<Result<Exception, Unit>> DoMonitorAllPrinters(CancellationToken cancellationToken, int intervalCollectInformation = 30);

        Task<Result<Exception, AddressToMonitor>> Add(AddressToMonitor address);

        Task<Result<Exception,Unit>> AddRange(List<AddressToMonitor> addressList);

        void RemoveByAddressName(string addressName);

        /// <summary>
        /// Unlike DoMonitorAllPrinters, the caller supplies the communication service, for example
        /// one built by IPrinterCommunicationServiceFactory.
        /// </summary>
        Task<Result<Exception, Printer>> DoMonitorSinglePrinter(IPrinterCommunicationService printerCommunicationService, CancellationToken cancellationToken, int intervalCollectInformation = 30, bool isForceMonitor = false);
    }
}
