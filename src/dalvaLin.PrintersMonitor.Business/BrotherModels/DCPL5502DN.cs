/*
 * Reads a mono laser device whose capability flags and firmware come from the base class.
 * LoadCountersList patches the base counters and then adds booklet, white-removal and duplex
 * counters, each read over SNMP. LoadSuppliesList reads one maintenance value as hex bytes and
 * hands them to PrivateMibInfoMaintenance. It keeps the parsed supplies except those whose
 * description contains "ink" or "unit". When that value comes back blank it falls back to the base
 * loader.
 */
using System.Collections.Generic;
using System.Globalization;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL5502DN : BrotherStatistics
    {
        public DCPL5502DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }
        public override void LoadCountersList()
        {

            base.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.DocsTransmited)
                {
                    counter.Mono = counter.Color = 0;
                }

                // Re-reads the NC and NCS totals directly instead of keeping the base values. Each
                // total is counted entirely as mono, with color set to zero.
                if (counter.Type == CounterType.CounterNC)
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
                    counter.Mono = counter.Total;
                    counter.Color = 0;
                }
                if (counter.Type == CounterType.CounterNCS)
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
                    counter.Mono = counter.Total;
                    counter.Color = 0;
                }
            }

            // Booklet and white-removal totals are copied into Mono, since the device is mono.
            Counter booklet = new Counter(CounterType.CounterBookletCopiesMono);
            booklet.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            booklet.Mono = booklet.Total;
            Statistic.AddCounter(printerDevice, booklet);

            Counter totalWhiteRemoval = new Counter(CounterType.WhiteRemoval);
            totalWhiteRemoval.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            totalWhiteRemoval.Mono = totalWhiteRemoval.Total;
            Statistic.AddCounter(printerDevice, totalWhiteRemoval);

            // Duplex total is the sum of four page-size readings. For example, 100 A4 plus 20
            // letter plus 0 legal plus 0 A5 gives 120.
            Counter duplex = new Counter(CounterType.CounterDuplex);
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);    //A4 DUPLEX PAGES
            duplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);    //LETTER 2SIDED PAGES
            duplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);    //LEGAL 2SIDED PAGES
            duplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);    //A5 2SIDED PAGES
            Statistic.AddCounter(printerDevice, duplex);
        }
        public override void LoadSuppliesList()
        {
            string hex = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            // A blank reply means there is no maintenance data. The base supply loader is used
            // instead, and none of the parsing below runs.
            if (hex.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] hexArray = null;

                // Text that already holds " ff" or "-ff" is taken as ready-made hex. Otherwise the
                // value is read again as raw bytes, which BitConverter formats as dash-separated
                // pairs such as "01-04-20".
                if (!hex.ToLower().Contains(" ff") && !hex.ToLower().Contains("-ff"))
                {
                    hex = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // Rewrites 20 bytes that directly follow the 01-04, 01-03 and 01-02 pairs into
                    // 00. The longest patterns must go first: replacing "01-04-20" first in
                    // "01-04-20-20-20" would leave "01-04-00-20-20".
                    hex = hex.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    hex = hex.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    hex = hex.Replace("01-02-20", "01-02-00");
                }


                // Splits on '-' and, if that gives only one token, splits on spaces instead. Every
                // token must parse as a hex byte; otherwise Byte.Parse throws and the catch below
                // rethrows.
                hexArray = hex.Trim().Split('-');
                if (hexArray.Length == 1)
                {
                    hexArray = hex.Trim().Split(' ');
                }

                List<byte> lHex = new List<byte>();
                foreach (string line in hexArray)
                {
                    lHex.Add(System.Byte.Parse(line, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance obj = new PrivateMibInfoMaintenance(lHex);
                obj.DoParser();

                // Loops over a copy so that removing from obj.SuppliesList does not break the
                // enumeration. Matching is case-insensitive, so entries such as "Toner/Ink" and
                // "Drum Unit" are both dropped.
                foreach (Supply item in new List<Supply>(obj.SuppliesList))
                {
                    if (item.Description.ToLower().Contains("ink") ||
                        item.Description.ToLower().Contains("unit"))
                    {
                        obj.SuppliesList.Remove(item);
                    }
                }

                // Replaces the device's list with the parser's result, so on this path nothing
                // from the base loader is kept.
                printerDevice.SuppliesList = obj.SuppliesList;
            }
            catch
            {
                throw;
            }
        }
    }
}
