/*
 * Answers, for one serial string, whether that printer should be monitored.
 */
namespace dalvaLin.Workstation.Domain.Serial;

public interface IBlockSerialService
{
    bool ShouldMonitorSerial(string serial);
}
