/*
 * Adjusts supply types and builds the whole counter list for one model over SNMP. LoadSuppliesList
 * takes the base supplies and relabels drum cartridges, while LoadCountersList skips the base
 * reader and builds five counters: DOCUMENT_TOTAL from the inherited OidGeneral and four more from
 * model-specific OIDs, each added through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhub4750 : KonicaStatistics
    {
        public KonicaMinoltaBizhub4750(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var Supply in _printerDevice.SuppliesList)
            {
                // Every DRUM_CARTRIDGE entry becomes TONER_CAP, so none of that type remains after
                // this method.
                if (Supply.Type == SupplyType.DRUM_CARTRIDGE)
                {
                    Supply.Type = SupplyType.TONER_CAP;
                }
            }
        }

        public override void LoadCountersList()
        {
            // base.LoadCountersList is not called, so the counters this method adds come only from
            // the reads below; this one sets Total alone.
            Counter countDocumentTotal = new Counter(CounterType.DOCUMENT_TOTAL)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, countDocumentTotal);

            Counter countBlackAndWhite = new Counter(CounterType.PRINTED_BLACK_WHITE_DUPLEX);
            // This and the following counters store the same reading in both Mono and Total.
            countBlackAndWhite.Mono = countBlackAndWhite.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, countBlackAndWhite);

            Counter countPrinterTotal = new Counter(CounterType.PRINTED_TOTAL);
            countPrinterTotal.Mono = countPrinterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, countPrinterTotal);

            Counter countPaperSheets = new Counter(CounterType.PAPER_SHEETS);
            countPaperSheets.Mono = countPaperSheets.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, countPaperSheets);

            Counter countPaperTaken = new Counter(CounterType.PRINTED_COLOR_DUPLEX);
            countPaperTaken.Mono = countPaperTaken.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, countPaperTaken);
        }
    }
}
