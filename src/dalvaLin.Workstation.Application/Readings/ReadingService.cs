/*
 * Stores USB printer data that could not be sent as timestamped readings, and passes reads and
 * deletions through to the reading repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Printers.Readings;
using dalvaLin.Workstation.Domain.Readings;
using dalvaLin.Workstation.Domain.Repository;


namespace dalvaLin.Workstation.Application.Readings;

public class ReadingService : IReadingService
{
    private readonly IReadingRepository _readingRepository;

    public ReadingService(IReadingRepository readingRepository)
    {
        _readingRepository = readingRepository;
    }

    /// <summary>
    /// Null returns false and stores nothing. Otherwise the printer's fields are copied into a new
    /// Reading stamped with local time, and true is returned without looking at any outcome of the
    /// repository call.
    /// </summary>
    public bool Add(USBPrinter usbPrinter)
    {
        if (usbPrinter is null)
            return false;

        var reading = new Reading
        {
            Manufacturer = usbPrinter.Manufacturer,
            Model = usbPrinter.Model,
            PortName = usbPrinter.PortName,
            SerialNumber = usbPrinter.SerialNumber,
            Firmware = usbPrinter.Firmware,
            DateCollected = DateTime.Now,
            SuppliesList = usbPrinter.SuppliesList,
            CountersList = usbPrinter.CountersList
        };

        _readingRepository.Add(reading);
        return true;
    }

    /// <summary>
    /// A repository failure is passed back unchanged. A null success becomes an empty list, so on
    /// success callers always get a materialized, non-null sequence.
    /// </summary>
    public Result<Exception, IEnumerable<Reading>> GetAll()
    {
        var result = _readingRepository.GetAll();

        if (result.IsFailure)
        {
            return result.Failure;
        }

        List<Reading> readings = [];
        if (result.Success != null)
        {
            readings = result.Success.ToList();
        }

        return readings;
    }

    /// <summary>
    /// How daysOld is compared against DateCollected is decided by the repository.
    /// </summary>
    public void RemoveByDaysOld(int daysOld)
    {
        _readingRepository.RemoveByDaysOld(daysOld);
    }

    public void Remove(Reading reading)
    {
        _readingRepository.Remove(reading);
    }

    public void RemoveAll()
    {
        _readingRepository.RemoveAll();
    }
}
