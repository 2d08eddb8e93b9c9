/*
 * Fills a PrinterDevice for a Kyocera model that is flagged as not color, reading values over SNMP
 * through SnmpHelper. Firmware text is built from fifteen SNMP entries. Supplies and counters
 * start from the lists the base class builds, which are then adjusted and extended with counters
 * added through Statistic.AddCounter.
 */
using FensaTra.SDK.Setup;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa5003i : KyoceraStatistics
    {
        public KyoceraTaskAlfa5003i(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads entries .1 to .15 of one table and puts "¬" between them but not after the last; a
        /// null response contributes an empty string through ?., so fifteen missing entries still
        /// give fourteen separators.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            var oid = ".1.3.6.1.4.1.1347.42.5.11.1.3.";
            var strCurrentVersion = "";
            for (int i = 1; i <= 15; i++)
            {
                strCurrentVersion += SnmpHelper.GetResponse(oid + i, printerDevice)?.ToString();
                if (i != 15)
                {
                    strCurrentVersion += "¬";
                }
            }

            return strCurrentVersion;
        }

        /// <summary>
        /// The capability flags are fixed for this model and are not read from the device; IsColor
        /// is the only one set to false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // Every toner entry receives the value of the same single OID, so two toner
                // entries would end up with identical part numbers.
                if (item.Type.Equals(SupplyType.Toner))
                {
                    item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Iterates over a ToList snapshot so that removing NonFunctionPageCount entries from
            // CountersList does not modify the sequence being enumerated.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.NonFunctionPageCount))
                {
                    printerDevice.CountersList.Remove(counter);
                }
                // BlackAndWhite and ColorFullPage counters from the base list get Mono set equal
                // to their Total.
                if (counter.Type.Equals(CounterType.BlackAndWhite) || counter.Type.Equals(CounterType.ColorFullPage))
                {
                    counter.Mono = counter.Total;
                }
            }

            // The four counters added after this one are single readings; all except this one also
            // copy Total into Mono.
            Counter allCounter = new(CounterType.ColorFullPageImpressionTwoSides);
            {
                allCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            }
            Statistic.AddCounter(printerDevice, allCounter);

            Counter modPrinter = new(CounterType.PageCount);
            {
                modPrinter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
                modPrinter.Mono = modPrinter.Total;
            }
            Statistic.AddCounter(printerDevice, modPrinter);

            Counter hugeSizeCounter = new(CounterType.TotalPrints);
            {
                hugeSizeCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
                hugeSizeCounter.Mono = hugeSizeCounter.Total;
            }
            Statistic.AddCounter(printerDevice, hugeSizeCounter);

            Counter jobCount = new(CounterType.NumberOfPrintedJobs);
            {
                jobCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
                jobCount.Mono = jobCount.Total;
            }
            Statistic.AddCounter(printerDevice, jobCount);
        }

    }
}
