/*
 * Resolves a collected printer to its stored record and registers it when no match exists, and
 * also passes update and list calls through to the printer repository. GetPrinter loads all stored
 * printers and matches them in memory, first by serial number and then by MAC address confirmed by
 * model and brand, with every comparison case-insensitive.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.Workstation.Infra.Helper;

namespace dalvaLin.PrinterDataCollector.Application.Features.Printers
{
    public class PrinterService : IPrinterService
    {
        private readonly IPrintersRepository _printersRepository;
        private readonly IRemoteLogger _logger;

        public PrinterService(IPrintersRepository iPrintersRepository, IRemoteLogger remoteLogger)
        {
            _printersRepository = iPrintersRepository;
            _logger = remoteLogger;
        }

        public async Task<Result<Exception, Printer>> Update(Printer printer)
        {
            return await _printersRepository.UpdateAsync(printer);
        }

        /// <summary>
        /// At least one of serial number or MAC address must be non-empty; otherwise a
        /// PrinterKeyIsNullException is returned. Example: collected serial "", MAC "AA:BB"; stored
        /// printer serial "X1", MAC "aa:bb" with the same model and brand: the serial lookup finds
        /// nothing, the MAC lookup matches, and the stored record is returned. With a different
        /// model, nothing matches and the collected printer is added.
        /// </summary>
        public async Task<Result<Exception, Printer>> GetPrinter(Printer printer)
        {
            var listResult = await _printersRepository.GetAll();
            if (listResult.IsFailure)
            {
                return listResult.Failure;
            }

            var resultList = new List<Printer>();
            // A null list from the repository is treated as empty, so the lookups below run on an
            // empty list.
            if (listResult.Success != null) resultList = listResult.Success.ToList();
            Printer? printerOnDatabase = null;

            if (!string.IsNullOrEmpty(printer.SerialNumber) || !string.IsNullOrEmpty(printer.Macaddress))
            {
                var printerBySerialNumber = resultList.Find(p =>
                    p.SerialNumber.Equals(printer.SerialNumber, StringComparison.InvariantCultureIgnoreCase));

                var printerByMac =
                    resultList.Find(p =>
                        p.Macaddress.Equals(printer.Macaddress, StringComparison.InvariantCultureIgnoreCase));

                // A serial-number match takes precedence. When both lookups find nothing, this
                // else branch also runs and assigns null, which leads to the insertion below.
                if (printerBySerialNumber == null && printerByMac != null)
                {
                    _logger.Log($"{printer} not found by serial number, using Macaddress", LogLevel.Information);
                    if (printerByMac.Model.Equals(printer.Model, StringComparison.InvariantCultureIgnoreCase) &&
                        printerByMac.Brand.Equals(printer.Brand, StringComparison.InvariantCultureIgnoreCase))
                    {
                        printerOnDatabase = printerByMac;
                    }
                }
                else
                {
                    _logger.Log($"{printer} found by serial number", LogLevel.Information);
                    printerOnDatabase = printerBySerialNumber;
                }
            }
            else
            {
                return (Exception)new PrinterKeyIsNullException(
                    $"Printer: {printer.Brand} {printer.Model} - {printer.AddressName}'s serial number and macaddress is null or empty");
            }

            if (printerOnDatabase == null)
            {
                _logger.Log($"{printer} Is new, adding to database", LogLevel.Information);
                // The printer returned by the repository's add is what callers receive, and
                // EventCollector uses its Id.
                var addedResult = await _printersRepository.AddAsync(printer);

                if (addedResult.IsFailure)
                {
                    return addedResult.Failure;
                }

                return addedResult.Success;
            }

            return printerOnDatabase;
        }

        /// <summary>
        /// Returns the repository's printers as a materialized list, with a null result turned into
        /// an empty list.
        /// </summary>
        public async Task<Result<Exception, IEnumerable<Printer>>> GetAll()
        {
            var result = await _printersRepository.GetAll();
            if (result.IsFailure)
            {
                return result.Failure;
            }

            var printers = new List<Printer>();
            if (result.Success != null) printers = result.Success.ToList();

            return printers;
        }
    }
}
