/*
 * Reads statistics for a Ricoh monochrome model. Counters are built from SNMP alone: an
 * A4-equivalent counter and a print-jobs counter. Supplies keep the base result except for the
 * first toner, whose remaining value is read from a Ricoh-specific OID.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioSP3510DN : RicohStatistics
    {
        public RicohAficioSP3510DN(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.A4_Size_Equivalent_Prints);
            // The general total is assigned to both Total and Mono, since all output is counted as
            // monochrome; Color is not set.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, _device);
            Statistic.AddCounter(_device, counter);

            Counter counterPrintJobs = new Counter(CounterType.PrintJobs);
            counterPrintJobs.Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1",
                _device);
            // Print jobs read a total and a mono count from two OIDs; Color is not derived here.
            counterPrintJobs.Mono = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2",
                _device);
            Statistic.AddCounter(_device, counterPrintJobs);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(
                        ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1",
                        _device);
                    // Only the first toner is updated, because the method returns right after it.
                    return;
                }
            }
        }
    }
}
