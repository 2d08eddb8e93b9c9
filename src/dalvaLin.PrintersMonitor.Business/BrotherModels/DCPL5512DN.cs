/*
 * Sets fixed capability flags for a mono fax device and adjusts the supply and counter lists that
 * the base loader and a byte parser return. LoadSuppliesList reads a maintenance value as hex
 * bytes and parses it with PrivateMibInfoMaintenance. It then drops some entries and retypes or
 * renames others by their description text. If any step throws, the device keeps its previous
 * supply list. LoadCountersList counts the NC and NCS totals as mono, clears the
 * transmitted-document mono value, and then adds PDF, JPEG, TIFF and duplex counters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL5512DN : BrotherStatistics
    {
        public DCPL5512DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        public override void LoadSuppliesList()
        {
            string hex = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            // Strips the first two characters whenever the reply contains "0x", leaving only the
            // hex digits.
            if (hex.Contains("0x"))
            {
                hex = hex.Remove(0, 2);
            }

            // A blank reply hands over to the base loader and skips the byte parsing below.
            if (hex.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] hexArray = null;

                // Text without " ff" or "-ff" is read again as raw bytes, formatted by
                // BitConverter as dash-separated pairs.
                if (!hex.ToLower().Contains(" ff") && !hex.ToLower().Contains("-ff"))
                {
                    hex = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // Turns 20 bytes after the 01-04, 01-03 and 01-02 pairs into 00, longest
                    // pattern first. Otherwise a shorter pattern would leave some of the trailing
                    // 20s unchanged.
                    hex = hex.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    hex = hex.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    hex = hex.Replace("01-02-20", "01-02-00");
                }


                // Tries '-' first and falls back to spaces when that gives a single token. An
                // empty or non-hex token makes Byte.Parse throw.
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

                // Works on a copy so that removals are safe during the loop. The checks below
                // still run on an item just removed, but that item no longer reaches the device
                // list.
                foreach (Supply item in new List<Supply>(obj.SuppliesList))
                {
                    if (item.Description.ToLower().Contains("laser unit") ||
                        item.Description.ToLower().Contains("fuser unit") ||
                        item.Description.ToLower().Contains("toner/ink black"))
                    {
                        obj.SuppliesList.Remove(item);
                    }

                    // Any remaining description containing "laser" becomes a transfer unit ("laser
                    // unit" entries were removed just above).
                    if (item.Description.ToLower().Contains("laser"))
                    {
                        item.Type = SupplyType.Transfer_unit;
                    }
                    // For example, renames "PF Kit MP" to "Paper Feeding Kit MP". Replace is
                    // case-sensitive, so only an upper-case "PF" is cut out.
                    if (item.Description.ToLower().Contains("pf kit mp") || item.Description.ToLower().Contains("pf kit 1"))
                    {
                        item.Type = SupplyType.Paper_feed_unit;
                        item.Description = "Paper Feeding" + item.Description.Replace("PF", string.Empty);
                    }
                    // Reports a drum as a black toner-type supply named "Drum Unit" with a fixed
                    // capacity of 75000. Because Type becomes Toner here, a drum entry never
                    // reaches the Cartridge rename below.
                    if (item.Description.ToLower().Contains("drum"))
                    {
                        item.Type = SupplyType.Toner;
                        item.Description = "Drum Unit";
                        item.ColorantValue = "Black";
                        item.MaxCapacity = 75000;
                    }

                    // Every entry still typed as a cartridge is given the same fixed black toner
                    // name.
                    if (item.Type == SupplyType.Cartridge)
                    {
                        item.Description = "Black Toner Cartridge";
                    }

                }
                printerDevice.SuppliesList = obj.SuppliesList;
            }
            catch { }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The loop runs only when the base produced at least one of these three counter types.
            if (printerDevice.CountersList.Exists(counter => counter.Type == CounterType.DocsTransmited) ||
                printerDevice.CountersList.Exists(counter => counter.Type == CounterType.CounterNC) ||
                printerDevice.CountersList.Exists(counter => counter.Type == CounterType.CounterNCS))
            {
                foreach (Counter counter in printerDevice.CountersList)
                {
                    if (counter.Type == CounterType.DocsTransmited)
                    {
                        counter.Mono = 0;
                    }

                    // NC and NCS keep their base total, counted entirely as mono.
                    if (counter.Type == CounterType.CounterNCS || counter.Type == CounterType.CounterNC)
                    {
                        counter.Mono = counter.Total;
                        counter.Color = 0;
                    }
                }
            }

            Counter PDF = new Counter(CounterType.CounterPDF);
            PDF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, PDF);

            Counter JPEG = new Counter(CounterType.CounterJPEG);
            JPEG.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, JPEG);

            // Stores the third scan-format reading in a TIFF counter.
            Counter WHITE = new Counter(CounterType.CounterTIFF);
            WHITE.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, WHITE);

            // Duplex total is the sum of two readings, all counted as mono. For example, 300 plus
            // 50 gives a Total and Mono of 350.
            Counter totalDuplex = new Counter(CounterType.CounterDuplex);
            totalDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            totalDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            totalDuplex.Mono = totalDuplex.Total;
            Statistic.AddCounter(printerDevice, totalDuplex);
        }
    }
}
