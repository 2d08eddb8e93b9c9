/*
 * Sets fixed capability flags for a mono fax device, builds a multi-part firmware string, and
 * loads supplies and counters on top of the base loaders. GetFirmwareVersion reads five SNMP
 * values and cleans four of them with GetFirmware. LoadSuppliesList turns a maintenance value into
 * bytes, parses them with PrivateMibInfoMaintenance, removes and retypes entries by description,
 * and rethrows any failure. LoadCountersList patches the base counters and adds PDF and JPEG scan
 * counters. It then takes the duplex total from a hex block that BrotherHexInfo splits into
 * entries.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;
using System.Globalization;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL5602DN : BrotherStatistics
    {
        public DCPL5602DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Capability flags are constants for this model: copier, duplex, scanner and fax on, color
        /// off.
        /// </summary>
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
        /// <summary>
        /// Has no try/catch, so a failed SNMP read propagates to the caller. Only mainLoader is
        /// used as read; the other four pass through GetFirmware.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string mainLoader = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.1240.6.5.0", printerDevice).ToString().Trim();
            string mainControl = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", printerDevice).ToString();
            mainControl = GetFirmware(mainControl);

            string bootCode = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", printerDevice).ToString();
            bootCode = GetFirmware(bootCode);

            string sub1Loader = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", printerDevice).ToString();
            sub1Loader = GetFirmware(sub1Loader);

            string sub1Control = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", printerDevice).ToString();
            sub1Control = GetFirmware(sub1Control);

            // Layout is "mainLoader¬mainControl sub1Loader¬bootCode sub1Control". The second and
            // third '¬' segments each hold two values separated by a space.
            return string.Format("{0}¬{1} {2}¬{3} {4}", mainLoader, mainControl, sub1Loader, bootCode, sub1Control);
        }
        public override void LoadSuppliesList()
        {
            string hex = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            // Drops the first two characters whenever "0x" appears, before the blank check below.
            if (hex.Contains("0x"))
            {
                hex = hex.Remove(0, 2);
            }

            // A blank reply means there is no maintenance data, so the base supply loader is used
            // instead.
            if (hex.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] hexArray = null;

                // Text without " ff" or "-ff" is read again as raw bytes and formatted by
                // BitConverter as dash-separated pairs.
                if (!hex.ToLower().Contains(" ff") && !hex.ToLower().Contains("-ff"))
                {
                    hex = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();

                    // Longest patterns run first. For example, "01-04-20-20-20" becomes
                    // "01-04-00-00-00" rather than "01-04-00-20-20".
                    hex = hex.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    hex = hex.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    hex = hex.Replace("01-02-20", "01-02-00");
                }

                // Falls back to splitting on spaces when the dash split yields a single token. A
                // non-hex token makes Byte.Parse throw, and the catch rethrows it.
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

                // Each check runs independently over a copy, so an entry can be removed and still
                // be retyped. Only entries left in obj.SuppliesList reach the device.
                foreach (Supply item in new List<Supply>(obj.SuppliesList))
                {
                    if (item.Description.ToLower().Contains("laser unit"))
                    {
                        obj.SuppliesList.Remove(item);
                    }
                    if (item.Description.ToLower().Contains("fuser unit"))
                    {
                        obj.SuppliesList.Remove(item);
                    }
                    if (item.Description.ToLower().Contains("toner/ink black"))
                    {
                        obj.SuppliesList.Remove(item);
                    }

                    // Remaining "laser" entries become transfer units, pf kit entries become paper
                    // feed units, and drum entries become drums. Descriptions are kept as parsed.
                    if (item.Description.ToLower().Contains("laser"))
                    {
                        item.Type = SupplyType.Transfer_unit;
                    }
                    if (item.Description.ToLower().Contains("pf kit mp") || item.Description.ToLower().Contains("pf kit 1"))
                    {
                        item.Type = SupplyType.Paper_feed_unit;
                    }
                    if (item.Description.ToLower().Contains("drum"))
                    {
                        item.Type = SupplyType.Drum;
                    }

                }

                printerDevice.SuppliesList = obj.SuppliesList;
            }
            catch
            {
                throw;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The copier total is refreshed only when one of these three types exists, because the
            // whole loop sits behind this check.
            if (printerDevice.CountersList.Exists(counter => counter.Type == CounterType.DocsTransmited) ||
                    printerDevice.CountersList.Exists(counter => counter.Type == CounterType.CounterNC) ||
                    printerDevice.CountersList.Exists(counter => counter.Type == CounterType.CounterNCS))
            {
                foreach (Counter counter in printerDevice.CountersList)
                {
                    // The transmitted-document counter keeps its total but reports no mono pages.
                    if (counter.Type == CounterType.DocsTransmited)
                    {
                        counter.Mono = 0;
                    }

                    // NCS and NC totals are counted entirely as mono, with color set to zero.
                    if (counter.Type == CounterType.CounterNCS)
                    {
                        counter.Mono = counter.Total;
                        counter.Color = 0;
                    }

                    if (counter.Type == CounterType.CounterNC)
                    {
                        counter.Mono = counter.Total;
                        counter.Color = 0;
                    }

                    if (counter.Type == CounterType.Copier)
                    {
                        // Overwrites the base copier total with the third scan-format reading.
                        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
                    }
                }
            }

            Counter PDF = new Counter(CounterType.CounterScanPDF);
            PDF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, PDF);

            Counter JPEG = new Counter(CounterType.CounterJPEG);
            JPEG.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, JPEG);

            Counter counterDuplex = new Counter(CounterType.CounterDuplex);
            // BitConverter renders the raw bytes as dash-separated pairs such as "0A-1B".
            string hexString = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", printerDevice) as byte[]);
            // A null result from Split becomes an empty list. If splitting on spaces yields fewer
            // than two entries, the dash split is tried instead.
            List<BrotherHexInfo> lstHexInfo = BrotherHexInfo.Split(hexString, ' ', 7) ?? [];
            if (lstHexInfo.Count < 2)
            {
                lstHexInfo = BrotherHexInfo.Split(hexString, '-', 7) ?? [];
            }
            // Only the first TotalDuplexPrint entry is used: the counter is added once and the
            // method returns. If no entry matches, no duplex counter is added.
            foreach (BrotherHexInfo item in lstHexInfo)
            {
                if (item.Id == BrotherHexId.TotalDuplexPrint)
                {
                    counterDuplex.Total = item.Value;
                    Statistic.AddCounter(printerDevice, counterDuplex);
                    return;
                }
            }

        }

        /// <summary>
        /// Returns the text starting two characters after the first '=', with double quotes turned
        /// into spaces and then trimmed. For example, 'v = "1.2"' gives "1.2". With no '=', IndexOf
        /// returns -1 and only the first character is dropped.
        /// </summary>
        private string GetFirmware(string firmware)
        {
            return firmware.Substring(firmware.IndexOf('=') + 2).Replace('"', ' ').Trim();
        }
    }
}
