/*
 * Storage contract for monitored addresses, looked up and removed by address name. Reads and
 * writes report failure as an Exception inside Result, while the two removals return nothing to
 * check.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor
{
    public interface IAddressToMonitorRepository
    {
        Task<Result<Exception, AddressToMonitor>> AddAsync(AddressToMonitor addressToMonitor);
        Task<Result<Exception, AddressToMonitor>> UpdateAsync(AddressToMonitor addressToMonitor);
        Task<Result<Exception, IEnumerable<AddressToMonitor>>> GetAll();
        Task<Result<Exception,AddressToMonitor>> GetByAddressName(string addressName);
        /// <summary>
        /// The bulk insert gives back only Unit on success, so callers get none of the stored
        /// entries back.
        /// </summary>
        Task<Result<Exception, Unit>> AddRangeAsync(List<AddressToMonitor> addressList);
        void RemoveAll();
        void RemoveByAddressName(string addressName);

    }
}
