/*
 * Service over readings: Add takes a USBPrinter and reports a bool, GetAll returns Reading entries
 * in a Result, and the removals return nothing.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Readings;

namespace dalvaLin.Workstation.Domain.Printers.Readings;

public interface IReadingService
{
    bool Add(USBPrinter usbPrinter);
    Result<Exception, IEnumerable<Reading>> GetAll();
    void RemoveByDaysOld(int daysOld);
    void Remove(Reading reading);
    void RemoveAll();
}
