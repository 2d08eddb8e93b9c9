/*
 * Fills a PrinterDevice with fixed capability flags, a supply list and page, scan and fax counters
 * read over SNMP for one Brother model. Supplies come from one maintenance OID whose value is
 * turned into a byte list and handed to PrivateMibInfoMaintenance, with the base class used
 * instead when that OID answers blank. Counters come partly from fixed OIDs and partly from a
 * table walked by row index, where each row's numeric id chooses the counter type. Every method
 * reads or writes the _printerDevice stored by the constructor, and the table counters copy Total
 * into Mono only while IsColor is false, which GetIsColor sets.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL6800DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device that every later call reads from and writes to, and logs which device
        /// is being read.
        /// </summary>
        public MFCL6800DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability methods set fixed values without querying the device, so a different
        /// firmware or configuration of this model does not change them.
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
            // The counter table loop below checks this flag to decide whether each counter's Mono
            // value mirrors its Total.
            _printerDevice.IsColor = false;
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
            // First read of the maintenance OID, as text; its form decides below whether the same
            // OID is read again as raw bytes.
            string _privateMibInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice).ToString();

            // A blank or whitespace-only answer hands the whole job to the base implementation,
            // and nothing else in this method runs.
            if (_privateMibInfoMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            // Any exception from parsing, for example a piece that is not hex, leaves this block
            // unchanged and reaches the caller, and SuppliesList is not replaced in that case.
            try
            {
                string[] array = null;

                // A text answer already containing " ff" or "-ff" in any case is treated as a hex
                // dump and parsed as it is; otherwise the OID is read again as a byte array and
                // formatted by BitConverter.ToString into uppercase pairs joined by '-'.
                if (!_privateMibInfoMaintenance.ToLower().Contains(" ff") && !_privateMibInfoMaintenance.ToLower().Contains("-ff"))
                {
                    _privateMibInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice) as byte[]).Trim();

                    // Longest pattern first, so a run of up to three 20 bytes after 01-04 becomes
                    // 00; for example "01-04-20-20-05" becomes "01-04-00-00-05", whereas running
                    // the short pattern first would change only the first 20.
                    _privateMibInfoMaintenance = _privateMibInfoMaintenance
                        .Replace("01-04-20-20-20", "01-04-00-00-00").
                         Replace("01-04-20-20", "01-04-00-00").
                         Replace("01-04-20", "01-04-00");

                    // Same rewrite for up to two 20 bytes after 01-03, again longest pattern
                    // first.
                    _privateMibInfoMaintenance = _privateMibInfoMaintenance
                        .Replace("01-03-20-20", "01-03-00-00")
                        .Replace("01-03-20", "01-03-00");

                    // After 01-02 only one following 20 byte is replaced.
                    _privateMibInfoMaintenance = _privateMibInfoMaintenance.Replace("01-02-20", "01-02-00");
                }

                // BitConverter output splits on '-'; a text dump separated by spaces yields one
                // piece here and is split again on spaces below, so "0A 1B" becomes two pieces.
                array = _privateMibInfoMaintenance.Trim().Split('-');

                if (array.Length == 1)
                {
                    array = _privateMibInfoMaintenance.Trim().Split(' ');
                }

                List<byte> list = new List<byte>();

                foreach (string ch in array)
                {
                    // Each piece must be one hex byte; an empty piece from doubled separators or a
                    // value above FF makes Byte.Parse throw.
                    list.Add(Byte.Parse(ch, System.Globalization.NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance _nodoPrivateMibInfoMaintenance = new PrivateMibInfoMaintenance(list);
                // DoParser must run before SuppliesList is read, since the list is taken from the
                // parser object afterwards.
                _nodoPrivateMibInfoMaintenance.DoParser();
                _printerDevice.SuppliesList = _nodoPrivateMibInfoMaintenance.SuppliesList;

                // Iterating over a ToList copy lets entries be removed from SuppliesList inside
                // the loop without breaking the enumeration.
                foreach (Supply sp in _printerDevice.SuppliesList.ToList())
                {
                    // Matching is a case-insensitive substring test, so an entry is dropped when
                    // its description contains "fuser unit", "laser unit" or "ink" anywhere.
                    if (sp.Description.ToLower().IndexOf("fuser unit") > -1)
                        _printerDevice.SuppliesList.Remove(sp);

                    if (sp.Description.ToLower().IndexOf("laser unit") > -1)
                        _printerDevice.SuppliesList.Remove(sp);

                    if (sp.Description.ToLower().IndexOf("ink") > -1)
                        _printerDevice.SuppliesList.Remove(sp);
                }

            }
            catch
            {
                throw;
            }
        }

        public override void LoadCountersList()
        {
            Counter cpgTotal = new Counter(CounterType.TotalImpressions);
            // OidGeneral is inherited from the base class; this counter is the overall impression
            // total.
            cpgTotal.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, cpgTotal);

            Counter cPagesMono = new Counter(CounterType.TotalBlackAndWhiteImpressions);
            // The model is monochrome, so the black-and-white counters copy Total into Mono.
            cPagesMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice);
            cPagesMono.Mono = cPagesMono.Total;
            Statistic.AddCounter(_printerDevice, cPagesMono);

            Counter scanTotal = new Counter(CounterType.TotalScansImpressions);
            // The scan counter is the sum of four separate OIDs; for example readings of 10, 5, 0
            // and 2 give a Total of 17.
            scanTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", _printerDevice);
            scanTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", _printerDevice);
            scanTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", _printerDevice);
            scanTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", _printerDevice);
            Statistic.AddCounter(_printerDevice, scanTotal);

            Counter faxTotal = new Counter(CounterType.TotalFaxImpressions);
            // The fax counter is the sum of three OIDs in the same way.
            faxTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _printerDevice);
            faxTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _printerDevice);
            faxTotal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, faxTotal);

            Counter cPagesTotalMono = new Counter(CounterType.PrintMonochromePagesTotal);
            cPagesTotalMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice);
            cPagesTotalMono.Mono = cPagesTotalMono.Total;
            Statistic.AddCounter(_printerDevice, cPagesTotalMono);

            Counter cPagesPrintedBlackWhite = new Counter(CounterType.PagesPrintedBlackWhite);
            cPagesPrintedBlackWhite.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _printerDevice);
            cPagesPrintedBlackWhite.Mono = cPagesPrintedBlackWhite.Total;
            Statistic.AddCounter(_printerDevice, cPagesPrintedBlackWhite);

            Counter cPrintedPagesDuplexMono = new Counter(CounterType.PrintedPagesDuplexMonochrome);
            cPrintedPagesDuplexMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", _printerDevice);
            cPrintedPagesDuplexMono.Mono = cPrintedPagesDuplexMono.Total;
            Statistic.AddCounter(_printerDevice, cPrintedPagesDuplexMono);


            // Counters for General Use
            int _lastPosition = 0;
            // Receives each row id parsed from the table; its value is only used within the
            // iteration that parsed it.
            int _lastId = 0;

            // Probes rows 1, 2, 3 and onward until one answers empty, so _lastPosition ends on the
            // first empty row; if rows 1 to 5 answer and row 6 is empty, it ends at 6.
            do
            {
                _lastPosition++;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + _lastPosition.ToString(), _printerDevice).ToString()));

            // Visits rows 1 up to _lastPosition minus one, each read a second time here; when row
            // 1 is empty the loop body never runs.
            for (int iPosition = 1; iPosition < _lastPosition; iPosition++)
            {
                // Rows whose id is not an integer are skipped without adding a counter.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + iPosition.ToString(), _printerDevice).ToString(), out _lastId))
                {
                    // The id comes from column 2 of the row and the value from column 3 at the
                    // same index, and several ids share one counter type.
                    switch (_lastId)
                    {
                        // Each case adds a new counter, so a device listing two ids that share a
                        // type passes two counters of that type to AddCounter.
                        case 999:
                            Counter cOutAllImagesTotal = new Counter(CounterType.TotalPrintedImages);
                            cOutAllImagesTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            // Mono is left unset when IsColor is true, because only Total holds
                            // the reading.
                            if (!_printerDevice.IsColor) cOutAllImagesTotal.Mono = cOutAllImagesTotal.Total;

                            Statistic.AddCounter(_printerDevice, cOutAllImagesTotal);
                            break;

                        case 26:
                        case 893:
                        case 894:

                            Counter cOutClearAllPagesTotal = new Counter(CounterType.PrintedPages);
                            cOutClearAllPagesTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cOutClearAllPagesTotal.Mono = cOutClearAllPagesTotal.Total;

                            Statistic.AddCounter(_printerDevice, cOutClearAllPagesTotal);
                            break;

                        case 898:
                            Counter cCopies = new Counter(CounterType.OutCopiesTotal);
                            cCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cCopies.Mono = cCopies.Total;

                            Statistic.AddCounter(_printerDevice, cCopies);
                            break;

                        case 27:
                            Counter cOutAllImagesPrintedKbTotalFinal = new Counter(CounterType.TotalPrintedImagesKb);
                            cOutAllImagesPrintedKbTotalFinal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cOutAllImagesPrintedKbTotalFinal.Mono = cOutAllImagesPrintedKbTotalFinal.Total;

                            Statistic.AddCounter(_printerDevice, cOutAllImagesPrintedKbTotalFinal);
                            break;

                        case 25:
                        case 910:
                            Counter cPrintedImagesInKbDuplex = new Counter(CounterType.PrintedImagesInKbDuplex);
                            cPrintedImagesInKbDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cPrintedImagesInKbDuplex.Mono = cPrintedImagesInKbDuplex.Total;

                            Statistic.AddCounter(_printerDevice, cPrintedImagesInKbDuplex);
                            break;

                        case 46:

                            Counter cPrintedPagesInKbDuplex = new Counter(CounterType.PrintedPagesInKbDuplex);
                            cPrintedPagesInKbDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cPrintedPagesInKbDuplex.Mono = cPrintedPagesInKbDuplex.Total;

                            Statistic.AddCounter(_printerDevice, cPrintedPagesInKbDuplex);
                            break;

                        case 45:
                        case 100:
                        case 899:
                            Counter cClearAllPagesDuplexTotal= new Counter(CounterType.ClearAllPagesDuplex);
                            cClearAllPagesDuplexTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cClearAllPagesDuplexTotal.Mono = cClearAllPagesDuplexTotal.Total;

                            Statistic.AddCounter(_printerDevice, cClearAllPagesDuplexTotal);
                            break;

                        case 890:
                            Counter cPrintedPagesInKb = new Counter(CounterType.PrintedPagesInKb);
                            // Unlike the other cases this adds to the fresh counter's starting
                            // Total rather than assigning it, so the reading is added to whatever
                            // the constructor set.
                            cPrintedPagesInKb.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cPrintedPagesInKb.Mono = cPrintedPagesInKb.Total;

                            Statistic.AddCounter(_printerDevice, cPrintedPagesInKb);
                            break;

                        case 891:
                            Counter cPrintedImagesInKb = new Counter(CounterType.PrintedImagesInKb);
                            // Same additive form as the case above.
                            cPrintedImagesInKb.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cPrintedImagesInKb.Mono = cPrintedImagesInKb.Total;

                            Statistic.AddCounter(_printerDevice, cPrintedImagesInKb);
                            break;

                        case 892:
                        case 2:
                            Counter cPrintedImagesInKbFinal = new Counter(CounterType.PrintedImagesInKbFinal);
                            // Ids 892 and 2 both feed this counter type.
                            cPrintedImagesInKbFinal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cPrintedImagesInKbFinal.Mono = cPrintedImagesInKbFinal.Total;

                            Statistic.AddCounter(_printerDevice, cPrintedImagesInKbFinal);
                            break;

                        case 3:
                        case 909:
                            Counter cPrintedImagesInKbFinal2 = new Counter(CounterType.PrintedImagesInKbSplIn);
                            cPrintedImagesInKbFinal2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cPrintedImagesInKbFinal2.Mono = cPrintedImagesInKbFinal2.Total;

                            Statistic.AddCounter(_printerDevice, cPrintedImagesInKbFinal2);
                            break;

                        case 1:
                        case 895:
                            Counter cPrintedImagesInKbSplinOut = new Counter(CounterType.PrintedImagesInKbSplOut);
                            cPrintedImagesInKbSplinOut.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cPrintedImagesInKbSplinOut.Mono = cPrintedImagesInKbSplinOut.Total;

                            Statistic.AddCounter(_printerDevice, cPrintedImagesInKbSplinOut);
                            break;
                        // Only id 903 maps to this counter type.
                        case 903:
                            Counter cClearAllPagesDuplexDjuTotal = new Counter(CounterType.ClearAllPagesDuplexDju);
                            cClearAllPagesDuplexDjuTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + iPosition.ToString(), _printerDevice);
                            if (!_printerDevice.IsColor) cClearAllPagesDuplexDjuTotal.Mono = cClearAllPagesDuplexDjuTotal.Total;

                            Statistic.AddCounter(_printerDevice, cClearAllPagesDuplexDjuTotal);
                            break;
                        // Ids not listed above are ignored, and their rows add nothing.
                        default:
                            break;
                    }
                }
            }
        }
    }
}
