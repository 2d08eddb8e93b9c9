/*
 * Reads firmware details, capability flags, usage counters and supply types from a printer over
 * SNMP, and writes them onto the PrinterDevice given to the constructor. Every method reads from
 * and writes to that shared device object. The capability flags are set without asking the device.
 * Firmware text and counters are built from one SNMP read per value. LoadCountersList builds a
 * list locally and assigns it to printerDevice.CountersList only at the end. LoadSuppliesList
 * needs the base class to fill the supply list before it changes the entries' types.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Model-specific reader derived from KonicaStatistics; it overrides the firmware, capability,
    /// counter and supply methods and uses the inherited printerDevice field and OidGeneral.
    /// </summary>
    public class MinoltaBizhubC454: KonicaStatistics
    {

        /// <summary>
        /// Stores the device in printerDevice before anything else, because every later SNMP call reads its
        /// address from printerDevice.
        /// </summary>
        public MinoltaBizhubC454(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each of the seven parts is its own SNMP GET prefixed with a fixed label; all
                // seven OIDs share one table column and differ only in the last segment.
                string memory = "MFP Card Version " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString();
                string prBOOT = "MFP Controller BOOT Program " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString();
                string prKernel = "MFP Controller Kernel Program " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString();
                string prMFP = "MFP Controller " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6", printerDevice).ToString();
                string scanner = "Scanner " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.14", printerDevice).ToString();
                string printer = "Printer " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.15", printerDevice).ToString();
                string adf = "ADF " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.20", printerDevice).ToString();

                // Parts are joined with "¬" in fixed order, e.g. "MFP Card Version x¬MFP
                // Controller BOOT Program y¬...¬ADF z", so callers can split on that character.
                return memory + "¬" + prBOOT + "¬" + prKernel + "¬" + prMFP + "¬" +
                          scanner + "¬" + printer + "¬" + adf;
            }
            catch (Exception ex)
            {
                // An exception from any read or ToString call discards all parts, so the caller
                // gets an empty string rather than a partial list.
                return String.Empty;

            }

        }

        /// <summary>
        /// These capability methods set their flag to true without any SNMP query, so the result
        /// never depends on what the device reports.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Builds a fresh counter list and replaces printerDevice.CountersList at the end. Readings that do
        /// not parse, or are zero or negative, are left at the counter's default.
        /// </summary>
        public override void LoadCountersList()
        {
            List<Counter> listCounter = new List<Counter>();

            //Copy Total Mono Color Duplex Engine
            Counter counter2 = new Counter(CounterType.CopyTotal);

            int result;

            // OidGeneral comes from the base class. The copy total counter is added even when the
            // reading fails or is zero, and Total then keeps its default.
            if (Int32.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total = result;
                }
            }
            listCounter.Add(counter2);

            //Print Total Mono Color Duplex Engine
            counter2 = new Counter(CounterType.PrintTotal);

            // The print total takes Total, Mono and Color from three separate reads, but whether
            // it is kept depends only on Total being above zero.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total = result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Mono = result;
                }
            }
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Color = result;
                }
            }
            if (counter2.Total > 0)
            {
                listCounter.Add(counter2);
            }

            //Fax
            counter2 = new Counter(CounterType.FaxSent);

            // The fax counter is added inside the positive branch, so no fax entry appears when
            // the reading is missing, unparseable or zero.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total = result;
                    listCounter.Add(counter2);
                }
            }

            //Total Impresso| Colour
            counter2 = new Counter(CounterType.PrintTotalColor);
            // GetResponseInt32 is used directly here, so no TryParse or positive check applies;
            // only the Total > 0 test below filters the value.
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            if (counter2.Total > 0)
            {
                listCounter.Add(counter2);
            }

            //Copy Total Mono - ApplicationType 1 - Copier
            counter2 = new Counter(CounterType.CopyTotalCopier);
            // Copier Total sums the mono row and three more rows, Color sums those same three
            // rows, and Mono is what is left; e.g. readings 1000, 200, 50 and 0 give Total 1250,
            // Color 250 and Mono 1000.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total = result;
                }
            }
            //Copy Total Color - ApplicationType 2 - Copier
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total += result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total += result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total += result;
                }
            }

            //Color
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Color = result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Color += result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Color += result;
                }
            }

            // Mono is derived rather than read, so it depends on both sums; anything counted in
            // Total but not in Color ends up in Mono.
            counter2.Mono = counter2.Total - counter2.Color;

            if (counter2.Total > 0)
            {
                listCounter.Add(counter2);
            }
            //Copy Big Total Color and Mono
            counter2 = new Counter(CounterType.CopyTotalBW);
            // Mono and Color come from a second pair of rows and Total is their sum, e.g. 300 and
            // 120 give 420.
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            if (counter2.Total > 0)
            {
                listCounter.Add(counter2);
            }

            //Printer

            Counter counter5 = new Counter(CounterType.PrintTotalPrinter);

            //Printer Total Mono - ApplicationType 1 - Printer
            counter2 = new Counter(CounterType.PrintTotalMonoPrinter);

            // Printer rows follow the copier pattern with last segment 1 instead of 2: Total sums
            // four rows, Color the last three, and Mono is the difference.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total = result;
                }
            }
            //Printer Total Color - ApplicationType 2 - Printer
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total += result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total += result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Total += result;
                }
            }

            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice).ToString(), out result))
            {
                if (result > 0)
                {
                    counter2.Color = result;
                }
            }
            // These two reads add any value that parses, with no positive check, so a zero or
            // negative reading also changes Color.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice).ToString(), out result))
            {
                counter2.Color += result;
            }
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice).ToString(), out result))
            {
                counter2.Color += result;
            }
            counter2.Mono = counter2.Total - counter2.Color;

            if (counter2.Total > 0)
            {
                listCounter.Add(counter2);
            }
            // counter5 takes the printer total summed over all printer rows.
            counter5.Total = counter2.Total;
            // counter5 copies the printer Total, so it is kept under the same condition as the
            // printer counter above.
            if (counter5.Total > 0)
            {
                listCounter.Add(counter5);
            }
            //PrintTotalColorPrinter
            counter2 = new Counter(CounterType.PrintTotalColorPrinter);
            // Same sum rule as the copier pair above, applied to the printer rows.
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            if (counter2.Total > 0)
            {
                listCounter.Add(counter2);
            }
            //Scans
            Counter scanTotal = new Counter(CounterType.ScanTotal);
            // Each scan counter is a single integer read that is added only if above zero; Mono
            // and Color stay unset.
            scanTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1", printerDevice);
            if (scanTotal.Total > 0)
            {
                listCounter.Add(scanTotal);
            }
            Counter scanTotalDuplex = new Counter(CounterType.ScanTotalDuplex);
            scanTotalDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", printerDevice);
            if (scanTotalDuplex.Total > 0)
            {
                listCounter.Add(scanTotalDuplex);
            }
            Counter scanTotalColor = new Counter(CounterType.ScanTotalColor);
            scanTotalColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice);
            if (scanTotalColor.Total > 0)
            {
                listCounter.Add(scanTotalColor);
            }
            Counter scanTotalColorDuplex = new Counter(CounterType.ScanTotalColorDuplex);
            scanTotalColorDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice);
            if (scanTotalColorDuplex.Total > 0)
            {
                listCounter.Add(scanTotalColorDuplex);
            }

            // The assignment replaces any earlier list instead of merging, so counters from a
            // previous load are dropped.
            printerDevice.CountersList = listCounter;
        }

        //Retorna Lista os suprimentos
        public override void LoadSuppliesList()
        {
            // The base class fills printerDevice.SuppliesList first. The loop below only reclassifies entries
            // by matching words in the description.
            base.LoadSuppliesList();

            // The three checks run in order with no else, so the last matching word wins: a
            // description with both "belt" and "filter" ends as ImagingWasteAirFilter. Entries
            // with none of the words keep the type the base class gave them.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("belt"))
                    supply.Type = SupplyType.ImagingTransferDevice;
                if (supply.Description.ToLower().Contains("transfer roller"))
                    supply.Type = SupplyType.ImagingTransferRoller;
                if (supply.Description.ToLower().Contains("filter"))
                    supply.Type = SupplyType.ImagingWasteAirFilter;
            }
        }
    }
}
