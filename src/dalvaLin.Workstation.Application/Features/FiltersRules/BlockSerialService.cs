/*
 * Decides whether a printer serial number may be monitored by looking it up in the serial block
 * repository.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Serial;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;

namespace dalvaLin.Workstation.Application.Features.FiltersRules;

public class BlockSerialService : IBlockSerialService
{
    private readonly ISerialBlockRepository _serialBlockRepository;
    public BlockSerialService(ISerialBlockRepository serialBlockRepository)
    {
        _serialBlockRepository = serialBlockRepository;
    }

    public bool ShouldMonitorSerial(string serial)
    {

       // Monitoring is allowed only when the lookup yields no Success value; .Result blocks the
       // thread until the query finishes.
       return _serialBlockRepository.GetBySerialAsync(serial).Result.Success == null;
        
    }
}
