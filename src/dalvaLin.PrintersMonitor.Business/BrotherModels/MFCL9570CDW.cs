/*
 * Reports capability flags and reads supply and page-counter data over SNMP for one device model,
 * storing the results on the PrinterDevice given to the constructor. Each capability method sets
 * its flag to true without querying the device. LoadSuppliesList reads one maintenance value and
 * turns it into a byte list for PrivateMibInfoMaintenance. The parsed supplies are then filtered
 * and retyped, and they replace the device's supply list. When that value is blank, the method
 * falls back to the base class. LoadCountersList reads several OIDs and registers one Counter per
 * counter type through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL9570CDW : BrotherStatistics
    {
        /// <summary>
        /// Every other method reads the device through the inherited field set here, so it must be
        /// assigned before any of them run; the debug line logs manufacturer, model and resolved
        /// address.
        /// </summary>
        public MFCL9570CDW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // The response is converted to text first so that the blank check and the " ff"/"-ff"
            // test below can run on it.
            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice).ToString();

            // A blank response leaves the supply list to the base class implementation and skips
            // all parsing below.
            if (brInfoMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] values = null;

                // When the text holds neither " ff" nor "-ff", the same OID is read again as a raw
                // byte array and formatted by BitConverter as dash-separated hex pairs, for
                // example "01-04-20-20".
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice) as byte[]).Trim();

                    // Longer patterns are replaced first. If "01-04-20" ran first,
                    // "01-04-20-20-20" would become "01-04-00-20-20", which the longer patterns no
                    // longer match, so two 20 bytes would stay unchanged.
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }

                // Dash splitting fits the BitConverter form; when it yields a single token, the
                // text is split again on spaces.
                values = brInfoMaintenance.Trim().Split('-');

                if (values.Length == 1)
                {
                    values = brInfoMaintenance.Trim().Split(' ');
                }

                List<byte> btList = new List<byte>();
                                
                // Each token must be a hex byte such as "0A"; any other token makes byte.Parse
                // throw, and the exception reaches the caller unchanged.
                foreach (string b in values)
                {
                    btList.Add(byte.Parse(b, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance privateMibInfoMantenance = new PrivateMibInfoMaintenance(btList);
                privateMibInfoMantenance.DoParser();

                // The loop iterates a copy so that removing entries from the parser's list does
                // not invalidate the enumerator; every match is case-insensitive on the
                // description.
                foreach (var supply in new List<Supply>(privateMibInfoMantenance.SuppliesList))
                {
                    if (supply.Description.ToLower().Contains("ink") || supply.Description.ToLower().Contains("unit")) { privateMibInfoMantenance.SuppliesList.Remove(supply); }
                    if (supply.Description.ToLower().Contains("belt")) { supply.Type = SupplyType.TransferUnit; }
                    if (supply.Description.ToLower().Contains("laser")) { supply.Type = SupplyType.FuserKit; }
                    if (supply.Description.ToLower().Contains("pf kit")) { supply.Type = SupplyType.PaperFeedKit; }
                }
                // The parsed list replaces the device's whole supply list, so no base-class
                // supplies remain on this path.
                _printerDevice.SuppliesList = privateMibInfoMantenance.SuppliesList;
            }
            catch
            {
                throw;
            }
        }

        public override void LoadCountersList()
        {
            // The print total comes from the inherited OidGeneral rather than a model-specific
            // OID.
            Counter counter = new Counter(CounterType.PrintPages)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, counter);

            Counter partialCounter = new Counter(CounterType.PrintedMonochromePages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice)                
            };
            Statistic.AddCounter(_printerDevice, partialCounter);

            Counter counterReadedMono = new Counter(CounterType.ReadedMonochromePages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", _printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", _printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, counterReadedMono);

            // The Copies total is the sum of three OIDs: the first sets it and the next two are
            // added to it.
            Counter counterCopy = new Counter(CounterType.Copies)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _printerDevice),
            };
            counterCopy.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _printerDevice);
            counterCopy.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterCopy);

            // Each duplex component sums two OIDs, and Total is derived afterwards; for example,
            // Color 10+5 and Mono 20+3 give a Total of 38.
            Counter counterPhisicalDuplex = new Counter(CounterType.Duplex)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", _printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", _printerDevice),

                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", _printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.12", _printerDevice)
            };
            counterPhisicalDuplex.Total = counterPhisicalDuplex.Color + counterPhisicalDuplex.Mono;
            Statistic.AddCounter(_printerDevice, counterPhisicalDuplex);

            Counter counterPrinterScan = new Counter(CounterType.ScanPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.17", _printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.18", _printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.19", _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, counterPrinterScan);

            // Scanner keeps only a total, read from a different OID branch than ScanPages above.
            Counter counterPages = new Counter(CounterType.Scanner)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", _printerDevice),
            };
            Statistic.AddCounter(_printerDevice, counterPages);
        }
    }
}
