/*
 * Acts as the fallback for Katun devices: it stores the device without logging, and firmware and
 * serial number come from the Katun base class.
 */
#pragma warning disable CS0108

using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel;

public class KatunDefaultModel : KatunStatistics
{
    public KatunDefaultModel(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
    }

    public override string GetFirmwareVersion()
    {
        return base.GetFirmwareVersion();
    }

    public override string GetSerialNumber()
    {
        return base.GetSerialNumber();
    }
}
