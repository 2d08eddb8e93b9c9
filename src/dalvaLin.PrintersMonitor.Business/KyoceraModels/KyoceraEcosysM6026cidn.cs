/*
 * Reads firmware, counters and supply part numbers for one colour multifunction model and stores
 * them on the shared PrinterDevice. It adjusts the lists filled by the inherited loaders rather
 * than reading extra counters.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM6026cidn : KyoceraStatistics
    {
        public KyoceraEcosysM6026cidn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Labelled parts are joined by ¬. Without a try, a failed read raises to the caller.
            return "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString() + "¬" +
                "Mechanism:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString() + "¬" +
                "Scanner:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (Counter countr in this.printerDevice.CountersList)
            {
                // DeviceChargedTotalPrints keeps only its Total, and PrintCounter entries are
                // relabelled Duplex in place.
                if (countr.Type == CounterType.DeviceChargedTotalPrints)
                {
                    countr.Mono = 0;
                    countr.Color = 0;
                }

                if (countr.Type == CounterType.PrintCounter)
                {
                    countr.Type = CounterType.Duplex;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // A supply whose description contains tk in any case and that has no part number
                // takes the whole description as its part number, so "Toner TK 01" becomes the
                // PartNumber unchanged. Description must be non-null, as ToLower is called on it
                // directly.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
