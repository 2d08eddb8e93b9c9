/*
 * Collects statistics for one printer model by overriding steps of KyoceraStatistics. Capability
 * flags are fixed values. Supplies and counters are first loaded by the base class and then
 * adjusted here. The firmware string is built from 23 separate SNMP reads. Every method reads and
 * writes the PrinterDevice set in the constructor, so that assignment must happen before any
 * override runs. LoadSuppliesList and LoadCountersList expect the base versions to have filled
 * SuppliesList and CountersList first, because they only patch what is already there.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa4053ci : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device that every override works on, then logs manufacturer, model and
        /// resolved address at debug level.
        /// </summary>
        public KyoceraTaskAlfa4053ci(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The five capability getters set their flag to true without querying the device, so this
        /// model is always reported as color, duplex, fax, scan and copier.
        /// </summary>
        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // A supply whose description contains "tk" in any case and has a null or empty part
            // number gets its description copied in as the part number. For example, "TK-123
            // Black" with no part number becomes part number "TK-123 Black". Entries that already
            // have a part number are left alone.
            foreach (var s in PrinterDevice.SuppliesList)
            {
                if (s.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(s.PartNumber))
                {
                    s.PartNumber = s.Description;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The loop runs over a copy so that removing entries from CountersList does not change
            // the collection being enumerated.
            var counterToRemove = new List<Counter>(PrinterDevice.CountersList);
            foreach (var counter in counterToRemove)
            {
                // Only Mono and Color are cleared. The Total the base class read for total
                // impressions is kept.
                if (counter.Type == CounterType.DeviceTotalImpressions)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }

                // Base-produced scan and DeviceOldModel counters are removed so that the
                // single-OID versions created below replace them.
                if (counter.Type == CounterType.DeviceMonochromeAndColorScans)
                {
                    PrinterDevice.CountersList.Remove(counter);
                }

                if (counter.Type == CounterType.DeviceOldModel)
                {
                    PrinterDevice.CountersList.Remove(counter);
                }
            }

            // Each of the three counters added here takes one SNMP integer as its Total and leaves
            // Mono and Color unset.
            var c1 = new Counter(CounterType.DeviceMonochromeAndColorScans);
            c1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c1);

            var c2 = new Counter(CounterType.DeviceOldModel);
            c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c2);

            var c3 = new Counter(CounterType.DeviceColorTonerCoverage);
            c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c3);
        }

        /// <summary>
        /// The first seven reads come from one table at indexes 1, 2, 3, 9, 10, 11 and 12. Nothing
        /// here catches an exception from a read, so any failure reaches the caller and no partial
        /// string is returned.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            var version1 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.1", PrinterDevice).ToString();
            var version2 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.2", PrinterDevice).ToString();
            var version3 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.3", PrinterDevice).ToString();
            var version4 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.9", PrinterDevice).ToString();
            var version5 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.10", PrinterDevice).ToString();
            var version6 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.11", PrinterDevice).ToString();
            var version7 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.12", PrinterDevice).ToString();

            // The next sixteen reads come from a second table at consecutive indexes 1 to 16.
            var version8 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.1", PrinterDevice).ToString();
            var version9 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.2", PrinterDevice).ToString();
            var version10 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.3", PrinterDevice).ToString();
            var version11 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.4", PrinterDevice).ToString();
            var version12 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.5", PrinterDevice).ToString();
            var version13 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.6", PrinterDevice).ToString();
            var version14 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.7", PrinterDevice).ToString();
            var version15 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.8", PrinterDevice).ToString();
            var version16 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.9", PrinterDevice).ToString();
            var version17 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.10", PrinterDevice).ToString();
            var version18 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.11", PrinterDevice).ToString();
            var version19 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.12", PrinterDevice).ToString();
            var version20 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.13", PrinterDevice).ToString();
            var version21 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.14", PrinterDevice).ToString();
            var version22 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.15", PrinterDevice).ToString();
            var version23 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.16", PrinterDevice).ToString();

            // The values are joined in read order with "¬" separators to form a single string.
            return $"{version1}¬ {version2}¬ {version3}¬ {version4}¬: {version5}¬ {version6}¬ {version7}¬ {version8}¬ {version9}¬ {version10}¬ {version11}¬ {version12}¬ {version13}¬ {version14}¬ {version15}¬ {version16}¬ {version17}¬ {version18}¬ {version19}¬ {version20}¬ {version21}¬ {version22}¬ {version23}";
        }
    }
}
