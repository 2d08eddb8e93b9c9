/*
 * Describes one monochrome multifunction model to the BrotherStatistics framework through fixed
 * capability flags, a firmware string built from four SNMP reads, a supplies list decoded from a
 * raw SNMP byte block, and a counters list extended with two scan counters. The constructor sets
 * PrinterDevice first because every other member reads and writes that shared device object.
 * Supplies loading turns one SNMP value into a list of bytes and hands them to
 * Engines.PrivateMibInfoMaintenance for parsing. It then prunes and retypes the parsed entries by
 * keywords in their descriptions. Counter loading needs the base list to exist before it zeroes
 * and appends entries.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP8152DN : BrotherStatistics
    {
        /// <summary>
        /// PrinterDevice is assigned before the debug line because that line reads the device's
        /// manufacturer, model and address.
        /// </summary>
        public DCP8152DN(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are fixed for this model rather than probed over SNMP; only color is
        /// reported as false.
        /// </summary>
        public override void GetIsCopier() => PrinterDevice.IsCopier = true;
        public override void GetIsFax() => PrinterDevice.IsFax = true;
        public override void GetIsColor() => PrinterDevice.IsColor = false;
        public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;
        public override void GetIsScan() => PrinterDevice.IsScan = true;

        /// <summary>
        /// Builds two halves from pairs of SNMP reads: the first value of each pair loses its first
        /// 7 characters, the second its first 9, quotes are stripped, and the two are joined with a
        /// space; the halves are then joined by '¬'. Example: replies "1234567AB" and "123456789C"
        /// give the half "AB C". A reply shorter than the cut length makes Remove throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            var fw1 = $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", PrinterDevice).ToString().Remove(0, 7).Replace("\"", "")} {SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", PrinterDevice).ToString().Remove(0, 9).Replace("\"", "")}";
            var fw2 = $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", PrinterDevice).ToString().Remove(0, 7).Replace("\"", "")} {SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", PrinterDevice).ToString().Remove(0, 9).Replace("\"", "")}";
            return $"{fw1}¬{fw2}";
        }

        public override void LoadSuppliesList()
        {
            // The value is read as text first; its form decides how it is turned into bytes below.
            var command = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", PrinterDevice).ToString();
            // A blank reply hands the work to the base class loader and skips all the parsing
            // below.
            if (command.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] values = null;
                // Text that already contains ' ff' or '-ff' (checked case-insensitively) is split
                // as it stands; otherwise the same OID is read again as raw bytes and rendered by
                // BitConverter.ToString as dash-separated hex pairs such as '01-04-20'.
                if (!command.ToLower().Contains(" ff") && !command.ToLower().Contains("-ff"))
                {
                    // If the reply is not a byte array, the as cast yields null and
                    // BitConverter.ToString throws ArgumentNullException.
                    command = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", PrinterDevice) as byte[]).Trim();

                    //Reformatando alguns casos.
                    command = command.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    // Longer patterns are replaced before shorter ones so a run like
                    // '01-04-20-20-20' becomes '01-04-00-00-00' in full; had '01-04-20' been
                    // replaced first, '01-04-00-20-20' would remain. The 01-03 and 01-02 forms
                    // follow the same order.
                    command = command.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    command = command.Replace("01-02-20", "01-02-00");
                }
                // Dash-separated text splits into hex pairs; text without dashes yields a single
                // element, so it is split on spaces instead, e.g. '01 04 ff' gives three tokens.
                values = command.Trim().Split('-');
                if (values.Length == 1)
                {
                    values = command.Trim().Split(' ');
                }
                var lstData = new List<byte>();
                foreach (var item in values)
                {
                    // Each token is parsed as a hex byte; an empty token from doubled separators
                    // or any non-hex text throws FormatException, which reaches the caller.
                    lstData.Add(byte.Parse(item, System.Globalization.NumberStyles.HexNumber));
                }
                // DoParser is called before SuppliesList is taken, so the device receives the
                // parser's output.
                var infoMaintenance = new Engines.PrivateMibInfoMaintenance(lstData);

                infoMaintenance.DoParser();
                PrinterDevice.SuppliesList = infoMaintenance.SuppliesList;
                // Iterates a ToList snapshot so entries can be removed from the parser's list
                // during the loop; removed entries still pass through the retyping checks below.
                foreach (var supply in PrinterDevice.SuppliesList.ToList())
                {
                    if ((supply.Description.ToLower().Contains("toner/ink")) ||
                        (supply.Description.ToLower().Contains("laser unit")) ||
                        (supply.Description.ToLower().Contains("fuser unit")))
                    {
                        infoMaintenance.SuppliesList.Remove(supply);
                    }
                    // The keyword checks are independent ifs, so the last match wins: 'Fuser Kit'
                    // is first set to csMaintenanceUnit and then overwritten to csTonerCartridge
                    // by the 'kit' check, and 'Laser Kit' likewise ends as csTonerCartridge.
                    if ((supply.Description.ToLower().Contains("fuser")) ||
                        (supply.Description.ToLower().Contains("fusor")) ||
                        (supply.Description.ToLower().Contains("utrwalacz")) ||
                        (supply.Description.ToLower().Contains("fusore")) ||
                        (supply.Description.ToLower().Contains("fusion ")))
                    {
                        supply.Type = Monitor.Business.Supplies.SupplyType.csMaintenanceUnit;
                    }
                    if ((supply.Description.ToLower().Contains("laser")) || (supply.Description.ToLower().Contains("láser")))
                    {
                        supply.Type = Monitor.Business.Supplies.SupplyType.csPrintHead;
                    }
                    if ((supply.Description.ToLower().Contains("kit")))
                    {
                        supply.Type = Monitor.Business.Supplies.SupplyType.csTonerCartridge;
                    }
                    // Drum descriptions in several languages get the black colorant; their Type
                    // keeps whatever the parser or the checks above assigned.
                    if ((supply.Description.ToLower().Contains("drum")) ||
                         (supply.Description.ToLower().Contains("tambor")) ||
                         (supply.Description.ToLower().Contains("bęben")) ||
                         (supply.Description.ToLower().Contains("tromme")) ||
                         (supply.Description.ToLower().Contains("tromme")) ||
                         (supply.Description.ToLower().Contains("tamburellare")) ||
                         (supply.Description.ToLower().Contains("tambouriner")))
                    {
                        supply.ColorantValue = "Black";
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public override void LoadCountersList()
        {
            // The base list is loaded first; this override only adjusts and appends to it.
            base.LoadCountersList();
            Monitor.Business.Counters.Counter counter;

            // Only the first Miscellaneous counter has Mono and Color zeroed, because the break
            // stops after it; its Total is kept.
            foreach (var printerCounter in PrinterDevice.CountersList.ToList())
            {
                if (printerCounter.Type == Monitor.Business.Counters.CounterType.Miscellaneous)
                {
                    printerCounter.Mono = 0;
                    printerCounter.Color = 0;
                    break;
                }
            }

            // Two scan counters are appended from separate OIDs, each carrying only a Total.
            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanColorPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanMonoPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);
        }
    }
}
