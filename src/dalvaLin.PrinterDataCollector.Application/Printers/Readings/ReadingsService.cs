/*
 * Records printer readings and looks up or prunes them through the reading repository. Each
 * reading is a snapshot of a printer's id, collection time, supplies and counters at the moment
 * AddReading is called.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;

namespace dalvaLin.PrinterDataCollector.Application.Features.Printers.Readings
{
    public class ReadingsService : IReadingsService
    {
        private IReadingsRepository _readingsRepository;

        public ReadingsService(IReadingsRepository readingsRepository)
        {
            // A null repository is rejected at construction, so the methods below can use it
            // without checks.
            _readingsRepository = readingsRepository ?? throw new ArgumentNullException(nameof(readingsRepository));
        }

        /// <summary>
        /// Returns false only for a null printer; otherwise it returns true without waiting for or
        /// inspecting the result of the repository's AddAsync.
        /// </summary>
        public bool AddReading(Printer printer)
        {
            if (printer == null)
            {
                return false;
            }

            var reading = new Reading
            {
                PrinterID = printer.Id,
                DataCollected = printer.LastDataCollected,
                SuppliesList = printer.SuppliesList,
                CountersList = printer.CountersList
            };
            _readingsRepository.AddAsync(reading);

            return true;
        }

        public async Task<Result<Exception, IEnumerable<Reading>>> GetAllByPrinterID(int printerID)
        {
            var readingsResult = await _readingsRepository.GetAllByPrinterID(printerID);
            if (readingsResult.IsFailure)
            {
                return readingsResult.Failure;
            }

            var result = new List<Reading>();
            // A null result from the repository is returned as an empty list.
            if (readingsResult.Success != null) result = readingsResult.Success.ToList();

            return result;
        }

        public void Remove(int readingsID)
        {
            _readingsRepository.Remove(readingsID);
        }

        /// <summary>
        /// Which readings count as old is decided by the repository's GetAllBydate. Each returned
        /// reading is removed one at a time by Id, with ToArray taking a snapshot first, and the
        /// method returns true even when nothing matched.
        /// </summary>
        public async Task<Result<Exception, bool>> RemoveByDaysOldAsync(int daysOld)
        {
            var result = await _readingsRepository.GetAllBydate(daysOld);

            if (result.IsFailure)
            {
                return result.Failure;
            }

            if (result.Success != null)
            {
                foreach (var reading in result.Success.ToArray())
                {
                    _readingsRepository.Remove(reading.Id);
                }
            }

            return true;
        }
    }
}
