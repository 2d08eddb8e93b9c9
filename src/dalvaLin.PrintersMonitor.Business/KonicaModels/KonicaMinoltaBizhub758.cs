/*
 * Builds one model's counters from a KonicaDefaultEngine, adds PRINTED_PLEX and PRINTED_DUPLEX
 * counters read from their own SNMP OIDs with Total only, then removes every counter of type
 * RECIVED_MONO_ACTION_PAGES or with numeric type 140.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhub758 : KonicaStatistics
    {
        public KonicaMinoltaBizhub758(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            new KonicaDefaultEngine(_printerDevice).LoadCountersList();

            Counter countColorTotal = new Counter(CounterType.PRINTED_PLEX)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, countColorTotal);

            Counter countBlackAndWhiteTotal = new Counter(CounterType.PRINTED_DUPLEX)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, countBlackAndWhiteTotal);


            // Iterates over a copy so matching counters can be removed from the live list; removal
            // runs last, so it also drops such counters added by the engine.
            foreach (Counter Counter in new List<Counter>(_printerDevice.CountersList))
            {
                if (Counter.Type == CounterType.RECIVED_MONO_ACTION_PAGES || (int)Counter.Type == 140)
                {
                    _printerDevice.CountersList.Remove(Counter);
                }
            }
        }
    }
}
