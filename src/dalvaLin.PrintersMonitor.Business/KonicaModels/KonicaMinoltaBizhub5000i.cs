/*
 * Reads firmware, counters and supply levels for one model over SNMP. GetFirmwareVersion joins
 * four OID values into two parts. LoadCountersList skips the base reader and builds four counters,
 * copying Total into Mono for all but DOCUMENT_TOTAL. LoadSuppliesList takes the base supplies and
 * overwrites the remaining levels of toner and drum entries with readings from model OIDs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhub5000i : KonicaStatistics
    {
        public KonicaMinoltaBizhub5000i(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Values ending .2.1 and .3.1 form the first part and .2.2 and .3.2 the second, each
            // pair joined by a space and the parts by "¬".
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1", _printerDevice).ToString() 
                    + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", _printerDevice).ToString() 
                    + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.2", _printerDevice).ToString() 
                    + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", _printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // base.LoadCountersList is not called; DOCUMENT_TOTAL comes from the inherited
            // OidGeneral and sets only Total.
            Counter countTotal = new Counter(CounterType.DOCUMENT_TOTAL)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, countTotal);
            Counter countColor = new Counter(CounterType.PRINTED_TOTAL)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _printerDevice)
            };
            countColor.Mono = countColor.Total;
            Statistic.AddCounter(_printerDevice, countColor);
            Counter countPrinterColor = new Counter(CounterType.PRINT_A4_EQUIVALENT)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice)
            };
            countPrinterColor.Mono = countPrinterColor.Total;
            Statistic.AddCounter(_printerDevice, countPrinterColor);
            Counter countColorMono = new Counter(CounterType.PAPER_SHEETS)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice)
            };
            // PAPER_SHEETS is the sum of two OIDs, so readings 1200 and 300 give Total and Mono of
            // 1500.
            countColorMono.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", _printerDevice);
            countColorMono.Mono = countColorMono.Total;
            Statistic.AddCounter(_printerDevice, countColorMono);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The OID is read once per matching entry, and every TONER entry gets the same
            // reading, as does every DRUM_CARTRIDGE entry.
            foreach (var Supply in _printerDevice.SuppliesList)
            {
                if (Supply.Type == SupplyType.TONER)
                {
                    Supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.4.4.1.3.1", _printerDevice);
                }
                if (Supply.Type == SupplyType.DRUM_CARTRIDGE)
                {
                    Supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.4.4.1.3.2", _printerDevice);
                    // Drum entries also get their colorant set, here in lower case.
                    Supply.ColorantValue = "black";
                }
            }
        }
    }
}
