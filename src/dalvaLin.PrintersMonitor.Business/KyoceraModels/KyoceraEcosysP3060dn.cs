/*
 * Adjusts the shared Kyocera reader for one model's counters, firmware string and fuser part
 * number. LoadCountersList lets the base load run, patches some of the counters it produced, and
 * appends two counters that each come from a single reading. GetFirmwareVersion walks one SNMP
 * subtree and joins its values with two fixed reads into one ¬-separated string. LoadSuppliesList
 * sets the part number of the first fuser kit it finds.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysP3060dn : KyoceraStatistics
    {
        // Methods
        public KyoceraEcosysP3060dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Patches base counters in place. TotalPageCount keeps its Total but has Mono and
            // Color cleared to 0, and TotalPrinter and TotalFaxPrinter get Mono set to Total.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPageCount)
                {
                   counter.Mono = counter.Color = 0;
                }

                if (counter.Type == CounterType.TotalPrinter || counter.Type == CounterType.TotalFaxPrinter)
                {
                    counter.Mono = counter.Total;
                }
            }

            Counter counter2;
            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", this.printerDevice);
            counter2.Mono = counter2.Total;

            Statistic.AddCounter(this.printerDevice, counter2);

            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            counter2.Mono = counter2.Total;

            Statistic.AddCounter(this.printerDevice, counter2);


        }

        public override string GetFirmwareVersion()
        {
            var nextSnmpCode = ".1.3.6.1.4.1.1347.42.5.11.1.3";
            var string1 = string.Empty;

            // GetNextResponse advances nextSnmpCode through ref, and the loop stops once the
            // returned OID no longer contains the subtree prefix. The inner check drops the value
            // that comes back with that first outside OID, so only entries inside the subtree are
            // kept.
            while (nextSnmpCode.Contains("1.3.6.1.4.1.1347.42.5.11.1.3"))
            {
                var tempFirmware = SnmpHelper.GetNextResponse(ref nextSnmpCode, this.printerDevice).ToString();

                if (nextSnmpCode.Contains("1.3.6.1.4.1.1347.42.5.11.1.3"))
                {
                    // Values are joined with ¬ and no trailing separator, so entries a, b and c
                    // become a¬b¬c.
                    if (string1 != "")
                    {
                        string1 = string1 + "¬" + tempFirmware;
                    }
                    else
                    {
                        string1 = tempFirmware;
                    }
                }
            }

            var string2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString();
            var string3 = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString();
            // With system value S and engine value E, the result reads "System: S¬Details:
            // a¬b¬c¬Engine: E".
            return "System: " + string2 + "¬Details: " + string1 + "¬Engine: " + string3;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var printerSupply in printerDevice.SuppliesList)
            {
                if (printerSupply.Type == Monitor.Business.Supplies.SupplyType.FuserKit)
                {
                    // The break stops the loop after the first FuserKit supply, so any later fuser
                    // kit keeps the part number the base load gave it.
                    printerSupply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                    break;
                }
            }
        }
    }
}
