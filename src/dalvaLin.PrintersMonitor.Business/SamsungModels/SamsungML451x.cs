/*
 * Fills one device's counters and supplies for this printer family. Counters come from a separate
 * SamsungSCX483x built over the same PrinterDevice, so its results land in the same device object.
 * Supplies load through the base class and are then adjusted in place: developer entries become
 * drums, and on colour devices each toner gets a part number read by SNMP. The IsColor value at
 * the time LoadSuppliesList runs decides whether part numbers are read.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Model engine for the ML-451x. Counters reuse the SCX-483x web counter parser.
    /// </summary>
    public class SamsungML451x : SamsungStatistics
    {
        public SamsungML451x(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Adds no counters of its own. A failed download in the SCX-483x loader propagates out
            // of this method unchanged.
            SamsungSCX483x samsumgSCX483x = new SamsungSCX483x(printerDevice);
            samsumgSCX483x.LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            // The base list has to exist first, because the loops below only rewrite entries it
            // has produced.
            base.LoadSuppliesList();

            foreach (Supply supp in printerDevice.SuppliesList)
            {
                // Developer entries are reported as drums.
                if (supp.Type == SupplyType.r_developer)
                    supp.Type = SupplyType.r_drum;

            }

            //AJUSTE ML-458X
            if (printerDevice.IsColor)
            {
                // Runs after the drum retyping, so only entries still typed as toner reach these
                // checks.
                foreach (Supply s in printerDevice.SuppliesList)
                {
                    // Each toner is matched by its exact colorant string and gets its part number
                    // from a separate SNMP read, so one request is made per matching toner.
                    if (s.Type == SupplyType.r_tonner && s.ColorantValue == "Cyan")
                    {
                        // ColorantValue is compared exactly and case-sensitively, so "cyan" gets
                        // no part number. A null SNMP response throws on ToString.
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.5.1.1", printerDevice).ToString();
                    }
                    if (s.Type == SupplyType.r_tonner && s.ColorantValue == "Magenta")
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.5.1.2", printerDevice).ToString();
                    }
                    if (s.Type == SupplyType.r_tonner && s.ColorantValue == "Yellow")
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.5.1.3", printerDevice).ToString();
                    }
                    if (s.Type == SupplyType.r_tonner && s.ColorantValue == "Black")
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.5.1.4", printerDevice).ToString();
                    }
                }
            }
        }
    }
}
