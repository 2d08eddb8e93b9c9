/*
 * Reads another multifunction device model over SNMP into the printerDevice stored by the
 * constructor. Supplies come from the base loader, and any ContainerUnit entries are then retyped
 * as ImageTransfer. Counters are read entirely by this class, without the default engine or the
 * base loader, and each is added through Statistic.AddCounter.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Leaves the capability flags and the firmware version to the base class.
    /// </summary>
    public class MinoltaBizhubC3850FS : KonicaStatistics
    {
        public MinoltaBizhubC3850FS(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Runs the base loader first; after it, any supply typed ContainerUnit becomes
        /// ImageTransfer and all other entries keep their types.
        /// </summary>
        public override void LoadSuppliesList()
        {
            //Passo 1
            base.LoadSuppliesList();

            //Passo 2
            foreach (Supply newSupply in printerDevice.SuppliesList)
            {
                if (newSupply.Type == SupplyType.ContainerUnit)
                    newSupply.Type = SupplyType.ImageTransfer;
            }
        }


        /// <summary>
        /// No base or engine loader runs here, so only the six counters built below are added by
        /// this method.
        /// </summary>
        public override void LoadCountersList()
        {
            var counterMain = new Counter(CounterType.Total);
            // OidGeneral is inherited and is not set in this class.
            counterMain.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterMain);


            // The Print counter's Total is the sum of its two reads, e.g. 3000 mono + 1200 color
            // gives 4200.
            var counterMono = new Counter(CounterType.Print);
            counterMono.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            counterMono.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            counterMono.Total = counterMono.Mono + counterMono.Color;
            Statistic.AddCounter(printerDevice, counterMono);


            // The Copy counter is built the same way from the sibling leaves ending .1.1 and .2.1.
            var counterColor = new Counter(CounterType.Copy);
            counterColor.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
            counterColor.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            counterColor.Total = counterColor.Mono + counterColor.Color;
            Statistic.AddCounter(printerDevice, counterColor);


            var counterCopier = new Counter(CounterType.CopierTotal);
            counterCopier.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopier);


            // The scanner total is the sum of two rows of the same column.
            var counterScan = new Counter(CounterType.Scanner);
            var counterScan1 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice);
            var counterScan2 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.2", printerDevice);
            counterScan.Total = counterScan1 + counterScan2;
            Statistic.AddCounter(printerDevice, counterScan);


            // Fax reads a single value, row 2 of a different column.
            var counterFax = new Counter(CounterType.Fax);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.2", printerDevice);
            Statistic.AddCounter(printerDevice, counterFax);
        }
    }
}
