/*
 * Reshapes the base counters for one model: after the base reader fills CountersList, the
 * DOCUMENT_TOTAL entry has Mono cleared and its Total copied into a new PRINTED_TOTAL counter, and
 * a PRINTED_DUPLEX counter is read from its own SNMP OID.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhub40p : KonicaStatistics
    {
        public KonicaMinoltaBizhub40p(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Relies on base.LoadCountersList having added a DOCUMENT_TOTAL counter, since Find
            // returns null when none exists.
            Counter countBlackAndWhite = _printerDevice.CountersList.Find(c => c.Type == CounterType.DOCUMENT_TOTAL);
            countBlackAndWhite.Mono = 0;
            Counter countPrinterTotal = new Counter(CounterType.PRINTED_TOTAL);
            // Both fields take the document total, so 1500 becomes Mono 1500 and Total 1500.
            countPrinterTotal.Mono = countPrinterTotal.Total = countBlackAndWhite.Total;
            Statistic.AddCounter(_printerDevice, countPrinterTotal);
            Counter countPaperTaken = new Counter(CounterType.PRINTED_DUPLEX);
            countPaperTaken.Total = countPaperTaken.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4", _printerDevice);
            Statistic.AddCounter(_printerDevice, countPaperTaken);
        }
    }
}
