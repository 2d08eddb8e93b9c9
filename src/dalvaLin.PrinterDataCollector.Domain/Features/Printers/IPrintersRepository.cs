/*
 * Storage contract for printers. Besides add, update and read-all, it offers two lookups: by MAC
 * address and by serial number.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Printers
{
    public interface IPrintersRepository
    {
        Task<Result<Exception, Printer>> AddAsync(Printer printer);
        Task<Result<Exception, Printer>> UpdateAsync(Printer printer);
        Task<Result<Exception, IEnumerable<Printer>>> GetAll();

        Task<Result<Exception, Printer>> GetByMacaddress(string macaddress);

        Task<Result<Exception, Printer>> GetBySerialNumber(string serialNumber);
    }
}
