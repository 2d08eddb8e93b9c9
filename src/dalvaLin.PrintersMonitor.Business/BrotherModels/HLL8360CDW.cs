/*
 * Reads the HLL8360CDW's firmware, supplies and counters from Brother private SNMP objects on the
 * device stored by the constructor. Supplies are decoded from a maintenance byte array by
 * PrivateMibInfoMaintenance once the hex text is normalized. When that object is empty, the base
 * loader is used instead. Each counter is built from single integer objects and added through
 * Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLL8360CDW : BrotherStatistics
    {
        public HLL8360CDW(Monitor.Business.PrinterDevice printerDevice)
        {
            device = printerDevice;

            Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            dynamic vOne = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.17.0", device);
            dynamic vTwo = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.24.0", device);

            // The two replies are joined with a "¬" separator, e.g. "A" and "B" give "A¬B".
            return vOne.ToString() + "¬" + vTwo.ToString();
        }
        public override void LoadSuppliesList()
        {
            string res = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();

            // An empty or whitespace reply means there is no maintenance data, so the generic base
            // loader runs instead.
            if (res.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] offset = null;

                // When the text form has no " ff" or "-ff" byte, the object is re-read as raw
                // bytes and any 20 bytes after 01-04, 01-03 and 01-02 are rewritten as 00. The
                // longest patterns go first, since otherwise "01-04-20-20-20" would become
                // "01-04-00-20-20" and stop matching.
                if (!res.ToLower().Contains(" ff") && !res.ToLower().Contains("-ff"))
                {
                    res = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[]).Trim();
                    res = res.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    res = res.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    res = res.Replace("01-02-20", "01-02-00");
                }

                // Tokens are split on dashes, with a fallback to spaces when no dash is present.
                offset = res.Trim().Split('-');

                if (offset.Length == 1)
                {
                    offset = res.Trim().Split(' ');
                }

                var arr = new List<byte>();

                foreach (string item in offset)
                {
                    // Each token must be a hex byte, or Byte.Parse throws FormatException, which
                    // the rethrow below passes to the caller unchanged.
                    arr.Add(Byte.Parse(item, System.Globalization.NumberStyles.HexNumber));
                };

                var def = new PrivateMibInfoMaintenance(arr);
                def.DoParser();

                // A copy is enumerated so matches can be removed from the parser's list; any
                // description containing "ink" or "unit", in any case, is dropped.
                foreach (Supply supply in new List<Supply>(def.SuppliesList))
                {
                    if (supply.Description.ToLower().Contains("ink") ||
                        supply.Description.ToLower().Contains("unit"))
                    {
                        def.SuppliesList.Remove(supply);
                    }
                }

                // The device now holds the parser's own list object, not a copy of it.
                device.SuppliesList = def.SuppliesList;
            }
            catch
            {
                throw;
            }
        }
        public override void LoadCountersList()
        {
            //page counters
            Counter counter = new Counter(CounterType.TotalPagesCounter);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            Statistic.AddCounter(device, counter);

            // The flatbed scan and ADF copier counters read Total, Color and Mono from sibling
            // entries of one table, where the last index picks the field: 1/2/3 for flatbed and
            // 7/8/9 for copier.
            Counter pageCounters = new Counter(CounterType.FlatbedScansCounter);
            pageCounters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", device);
            pageCounters.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", device);
            pageCounters.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", device);

            Statistic.AddCounter(device, pageCounters);
            Counter copierCounter = new Counter(CounterType.ADFCopiersCounter);
            copierCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", device);
            copierCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", device);
            copierCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", device);

            //duplex
            Statistic.AddCounter(device, copierCounter);
            Counter duplex = new Counter(CounterType.Duplex);
            // Duplex Total is the sum of two table entries, e.g. 40 at index 4 and 15 at index 10
            // give 55.
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", device) +
                           SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.10", device);

            Statistic.AddCounter(device, duplex);
            Counter fuserCounter = new Counter(CounterType.FuserUnit);
            fuserCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", device);
            Statistic.AddCounter(device, fuserCounter);
        }
    }
}
