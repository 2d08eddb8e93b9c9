/*
 * Reads a Xerox Phaser 3260 by reusing the base counter and supply loading, then correcting the
 * results on printerDevice. General-total counters lose their color and mono split, and the first
 * toner cartridge found is recast as a black OPC drum.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser3260 : XeroxStatistics
    {
        public XeroxPhaser3260(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Every TotalGeneral counter keeps its Total but has Color and Mono cleared to zero.
            base.LoadCountersList();
            foreach (var item in printerDevice.CountersList)
            {
                if (item.Type == CounterType.TotalGeneral)
                {
                    item.Color = 0;
                    item.Mono = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // The return stops at the first TonerCartridge, so any later ones keep their type.
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                if (item.Type == SupplyType.TonerCartridge)
                {
                    item.Type = SupplyType.OpcDrum;
                    item.ColorantValue = "Black";
                    return;
                }
            }
        }
    }
}
