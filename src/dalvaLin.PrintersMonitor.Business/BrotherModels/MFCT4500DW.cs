/*
 * Sets fixed capability flags, builds a firmware string from two private SNMP OIDs, and rebuilds
 * the counter list, with all reads and writes going through the shared _printerDevice set in the
 * constructor. LoadCountersList relies on base.LoadCountersList running first, since it corrects
 * or removes the counters that call placed in _printerDevice.CountersList and then adds
 * replacements through Statistic.AddCounter. Two of the removed types, ReadedMonochromePages and
 * Copies, are added back from private OIDs, while PrintedColorPages is not.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Reader for the MFC-T4500DW. The base counters are reworked: some are corrected, some are
    /// removed, and several are added from private OIDs.
    /// </summary>
    public class MFCT4500DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device in _printerDevice, which every other member here reads or updates, and
        /// logs its manufacturer, model and resolved address at debug level.
        /// </summary>
        public MFCT4500DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This flag method and the four after it set their flag to true without any SNMP query, so
        /// every device read through this class is reported as copier, fax, color, duplex and scan
        /// capable.
        /// </summary>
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

        public override string GetFirmwareVersion()
        {
            try
            {
                string firmware1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", _printerDevice).ToString();
                // Takes the value two characters after '=' and removes the quotes. Any exception,
                // such as a reply that is too short, makes the method return an empty string.
                string firmware1Edited = firmware1.Substring(firmware1.IndexOf('=') + 2).Replace('"', ' ').Trim();

                string firmware2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", _printerDevice).ToString();
                // Example: a reply of x = "ABC" has '=' at index 2, so Substring(4) gives "ABC"
                // with its quotes, which become spaces and are trimmed to ABC.
                string firmware2Edited = firmware2.Substring(firmware2.IndexOf('=') + 2).Replace('"', ' ').Trim();

                // The two parts are joined by one space, e.g. ABC and DEF give "ABC DEF", unlike
                // other readers that add a '¬' between pairs.
                return firmware1Edited + " " + firmware2Edited;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Must come first: the loop below edits and removes the counters this call produces,
            // and the counters added afterwards assume those removals have already happened.
            base.LoadCountersList();

            // The loop walks a copy because counters are removed while it runs.
            foreach (Counter counter in new System.Collections.Generic.List<Counter>(_printerDevice.CountersList))
            {
                // PrintPages keeps only its base Total; zeroing Mono and Color means the split
                // values come only from the counters added below.
                if (counter.Type == CounterType.PrintPages)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }

                if (counter.Type == CounterType.PrintedMonochromePages)
                {
                    // PrintedMonochromePages is kept but its Mono and Color are overwritten from
                    // 52.21.1.3.3 and .2. Its Total stays as the base value.
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice);
                }
                // PrintedColorPages is removed and not rebuilt, while the ReadedMonochromePages
                // and Copies counters removed next are re-added below from private OIDs.
                if (counter.Type == CounterType.PrintedColorPages)
                {
                    _printerDevice.CountersList.Remove(counter);
                }
                if (counter.Type == CounterType.ReadedMonochromePages)
                {
                    _printerDevice.CountersList.Remove(counter);
                }
                if (counter.Type == CounterType.Copies)
                {
                    _printerDevice.CountersList.Remove(counter);
                }
            }

            // Despite the variable name, this is the ReadedMonochromePages counter; note Mono
            // comes from .6 and Color from .5, the reverse of the numeric order.
            Counter printPageCounter = new Counter(CounterType.ReadedMonochromePages);
            printPageCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", _printerDevice);
            printPageCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", _printerDevice);
            printPageCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", _printerDevice);
            Statistic.AddCounter(_printerDevice, printPageCounter);

            // PrintedScan and PrintScanProcolor only get a Total, so their Mono and Color stay at
            // the Counter defaults.
            Counter printedScanCounter = new Counter(CounterType.PrintedScan);
            printedScanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, printedScanCounter);

            Counter printScanProcolour = new Counter(CounterType.PrintScanProcolor);
            printScanProcolour.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, printScanProcolour);

            // The 54.2.2.1.3.3 value is stored as Copies, which replaces the base Copies counter
            // removed above.
            Counter printScanProtasks = new Counter(CounterType.Copies);
            printScanProtasks.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, printScanProtasks);

            // Total is read from its own OID (.5) rather than computed, so it need not equal Mono
            // (.1) plus Color (.2).
            Counter duplexPagesCounter = new Counter(CounterType.DuplexPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.5", _printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", _printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, duplexPagesCounter);

            // Each field of the Duplex counter is the sum of three OIDs, e.g. Total = .11 + .14 +
            // .23.
            Counter counterImagePages = new Counter(CounterType.Duplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", _printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.14", _printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.23", _printerDevice),

                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.13", _printerDevice) +
                       SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.16", _printerDevice) +
                       SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.25", _printerDevice),

                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.12", _printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.15", _printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.24", _printerDevice)
            };
            // Added last, after DuplexPages, so both duplex-related counters are present alongside
            // the rebuilt base counters.
            Statistic.AddCounter(_printerDevice, counterImagePages);
        }
    }
}
