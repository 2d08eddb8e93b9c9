/*
 * Adjusts the shared Xerox readings for one model. The base class first loads supplies and
 * counters into printerDevice, and these overrides then edit them in place. Toner and waste-toner
 * colorants are filled in from descriptions, and the general counter's mono and colour split is
 * cleared.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre7525 : XeroxStatistics
    {
        public XeroxWorkCentre7525(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // The colorant is the description with "Toner" removed and then trimmed, so
                    // "Cyan Toner" becomes "Cyan".
                    supply.ColorantValue = supply.Description.Replace("Toner", "").Trim();
                }

                if (supply.Type == SupplyType.WasteToner)
                {
                    // These checks are independent, so when a description holds several tags, the
                    // last one checked wins, r4 over r3 over r2 over r1.
                    if (supply.Description.ToLower().Contains("r1")) supply.ColorantValue = "Black";
                    if (supply.Description.ToLower().Contains("r2")) supply.ColorantValue = "Cyan";
                    if (supply.Description.ToLower().Contains("r3")) supply.ColorantValue = "Magenta";
                    if (supply.Description.ToLower().Contains("r4")) supply.ColorantValue = "Yellow";
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first General counter is changed, because return ends the loop. Its Total
            // is kept and Mono and Color become 0.
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.General)
                {
                    counter.Mono = counter.Color = 0;
                    return;
                }
            }
        }
    }
}
