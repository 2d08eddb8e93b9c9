/*
 * Storage contract for SNMP credential entries. GetSnmpEntry has two overloads: one finds an entry
 * by name, the other by its read and write community pair. GetDefault returns a single entry, and
 * deletion goes by ID with no result returned.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries
{
    public interface ISnmpEntryRepository
    {
        Task<Result<Exception, SnmpEntry>> AddAsync(SnmpEntry snmpEntry);
        Task<Result<Exception, SnmpEntry>> UpdateAsync(SnmpEntry snmpEntry);
        void DeleteAsync(int snmpEntryId);
        Task<Result<Exception, IEnumerable<SnmpEntry>>> GetAll();
        Task<Result<Exception, SnmpEntry>> GetSnmpEntry(string name);

        Task<Result<Exception, SnmpEntry>> GetSnmpEntry(string snmpCommunityRead, string snmpCommunityWrite);

        Task<Result<Exception, SnmpEntry>> GetDefault();
        void RemoveAll();
    }
}
