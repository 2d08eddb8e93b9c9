/*
 * Reads counters with ToshibaDefaultEngine2 and then clears the color part of three page-size
 * counters. Capability flags are left entirely to the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudios855 : ToshibaStatistics
    {
        public ToshibaeStudios855(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            new ToshibaDefaultEngine2(Device).LoadCountersList();

            // Runs after the engine has filled Device.CountersList and edits those entries in
            // place. Only A5, Statement5X8 and Statement5X8Crvm have Color set to 0.
            foreach (var counter in this.Device.CountersList)
            {
                switch (counter.Type)
                {
                    case dalvaLin.Monitor.Business.Counters.CounterType.A5:
                        // Total is not recomputed, so it still holds whatever the engine set; a
                        // counter with Mono 10, Color 5 and Total 15 keeps Total 15 with Color 0.
                        counter.Color = 0;
                        break;
                    case dalvaLin.Monitor.Business.Counters.CounterType.Statement5X8:
                        counter.Color = 0;
                        break;
                    case dalvaLin.Monitor.Business.Counters.CounterType.Statement5X8Crvm:
                        counter.Color = 0;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
