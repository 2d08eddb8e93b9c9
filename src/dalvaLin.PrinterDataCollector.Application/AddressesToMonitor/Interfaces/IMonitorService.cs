/*
 * Declares yes-or-no filters by IP, serial, manufacturer and model; the model check also receives
 * the manufacturer.
 */
namespace dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
public interface IMonitorService
{
    bool ShouldMonitorIp(string ip);

    bool ShouldMonitorSerial(string serial);

    bool ShouldMonitorManufacturer(string manufacturer);

    bool ShouldMonitorModel(string model, string manufacturer);
}
