/*
 * Describes a second colour multifunction device with fixed capability flags. Its counters and
 * supplies are read over SNMP into the printerDevice held by the base class. Besides fixed page,
 * sheet and scan counters, LoadCountersList walks an indexed SNMP table. It reads a numeric code
 * at each row and maps known codes to counter types, so one device can yield several counters of
 * the same type. LoadSuppliesList parses the supply status bytes the same way as the sibling model
 * and then removes entries by description. Both methods push results onto the shared device
 * object.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    internal class MFCL9550CDW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field used by every override, then logs which device
        /// is being read.
        /// </summary>
        public MFCL9550CDW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are fixed for this class. Because IsColor is always set true, the Mono
        /// mirroring in LoadCountersList only happens if this has not been called first.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadCountersList()
        {
            // Printed uses the base class's OidGeneral. The Page, PrintedSheets and ScannedPages
            // groups that follow read consecutive OIDs in sets of three, for total, colour and
            // mono.
            var counterNew = new Counter(CounterType.Printed);
            counterNew.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);            
            Statistic.AddCounter(printerDevice, counterNew);

            var counter = new Counter(CounterType.Page);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            var counterPrintedSheets = new Counter(CounterType.PrintedSheets);
            counterPrintedSheets.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            counterPrintedSheets.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            counterPrintedSheets.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrintedSheets);

            var counterScannedPages = new Counter(CounterType.ScannedPages);
            counterScannedPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            counterScannedPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            counterScannedPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            Statistic.AddCounter(printerDevice, counterScannedPages);

            var sizeCounter = 0;            
            var sizeDoc = 0;

            // Probes table rows from index 1 upward until a row's code is empty. Because of the
            // do-while, the increment happens before the first query, so index 0 is never read.
            // With rows 1 to 3 filled and row 4 empty, sizeCounter ends at 4.
            do
            {
                sizeCounter++;
            }
            while (!string.IsNullOrEmpty(SnmpHelper.GetResponse($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2.{sizeCounter}", printerDevice).ToString()));

            // The loop stops short of sizeCounter, so only the rows found non-empty by the probe
            // are visited. Each code is fetched a second time here.
            for (int i = 1; i < sizeCounter; i++)
            {
                // A row whose code is not an integer is skipped silently, as is any integer not
                // listed in the switch.
                if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2.{i}", printerDevice).ToString(), out sizeDoc))
                {
                    // Several codes share a case, such as 26, 893 and 894. Every matching row adds
                    // its own Counter, so two rows with grouped codes produce two counters of the
                    // same type. The value is always read from the column-3 OID at the same row
                    // index.
                    switch (sizeDoc)
                    {
                        case 999: //Printed pages
                            var counter999 = new Counter(CounterType.PrintedPages);
                            counter999.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            // Mono copies Total only for a device currently flagged as not colour;
                            // otherwise Mono is not assigned here.
                            if (!printerDevice.IsColor)
                                counter999.Mono = counter999.Total;

                            Statistic.AddCounter(printerDevice, counter999);
                            break;

                        case 26:
                        case 893:
                        case 894:
                            var counter26 = new Counter(CounterType.MpSheetsPrintedPages);
                            counter26.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter26.Mono = counter26.Total;

                            Statistic.AddCounter(printerDevice, counter26);
                            break;

                        case 898:
                            var counter898 = new Counter(CounterType.MpTrayOptionPrintedPages);
                            counter898.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter898.Mono = counter898.Total;

                            Statistic.AddCounter(printerDevice, counter898);
                            break;

                        case 27:
                            var counter27 = new Counter(CounterType.BTrayPrintedPages);
                            counter27.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter27.Mono = counter27.Total;

                            Statistic.AddCounter(printerDevice, counter27);
                            break;

                        case 25:
                        case 910:
                            var counter25 = new Counter(CounterType.Tray1PrintedPages);
                            counter25.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter25.Mono = counter25.Total;

                            Statistic.AddCounter(printerDevice, counter25);
                            break;

                        case 46:
                            var counter46 = new Counter(CounterType.Tray2OptionPrintedPages);
                            counter46.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter46.Mono = counter46.Total;

                            Statistic.AddCounter(printerDevice, counter46);
                            break;

                        case 45:
                        case 100:
                        case 899:
                            var counter45 = new Counter(CounterType.Tray3OptionPrintedPages);
                            counter45.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter45.Mono = counter45.Total;

                            Statistic.AddCounter(printerDevice, counter45);
                            break;

                        case 890:
                            var counter890 = new Counter(CounterType.MpSheetJamOrigin);
                            // Total starts from a freshly constructed Counter, so it ends up equal
                            // to the single value read for this row.
                            counter890.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter890.Mono = counter890.Total;

                            Statistic.AddCounter(printerDevice, counter890);
                            break;

                        case 891:
                            var counter891 = new Counter(CounterType.Tray1SheetJamInOrigin);
                            counter891.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter891.Mono = counter891.Total;

                            Statistic.AddCounter(printerDevice, counter891);
                            break;

                        case 2:
                        case 892:
                            var counter892 = new Counter(CounterType.Tray2SheetJamInOrigin);
                            counter892.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter892.Mono = counter892.Total;

                            Statistic.AddCounter(printerDevice, counter892);
                            break;

                        case 3:
                        case 909:
                            var counter3 = new Counter(CounterType.Tray3SheetJamInOrigin);
                            counter3.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter3.Mono = counter3.Total;

                            Statistic.AddCounter(printerDevice, counter3);
                            break;

                        case 1:
                        case 895:
                            var counter1 = new Counter(CounterType.SheetJamInSaddleStitch);
                            counter1.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter1.Mono = counter1.Total;

                            Statistic.AddCounter(printerDevice, counter1);
                            break;

                        case 903:
                            var counter903 = new Counter(CounterType.CoverOpenCloseCount);
                            counter903.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                            if (!printerDevice.IsColor)
                                counter903.Mono = counter903.Total;

                            Statistic.AddCounter(printerDevice, counter903);
                            break;
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // The list is replaced before anything is parsed. If parsing throws, the device is
            // left with this empty list.
            printerDevice.SuppliesList = new List<Supply>();

            var listStatus = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            // A blank status response falls back to the base implementation and skips the
            // model-specific filtering below.
            if (listStatus.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] bytesArr = null;

                // Text that already contains an "ff" byte after a space or dash is used as it
                // stands. Otherwise the OID is fetched again as raw bytes and formatted as
                // dash-separated hex.
                if (listStatus.ToLower().Contains(" ff") || listStatus.ToLower().Contains("-ff"))
                {
                    //Nessa parte do retorno do byte a virgula é o ponto
                    //em alguns modelo este valor vem valor vem com ponto e nao com virgula, nesse caso a parte detro do if deve ser ignorada
                }
                else
                {
                    listStatus = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();

                    // Longest patterns are replaced first, so "01-04-20-20-20" becomes
                    // "01-04-00-00-00" in full instead of being partly rewritten by a shorter
                    // pattern and then left unmatched.
                    listStatus = listStatus.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    listStatus = listStatus.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    listStatus = listStatus.Replace("01-02-20", "01-02-00");
                }

                // The dash split is tried first; a single resulting element means no dashes, so
                // the string is split on spaces instead.
                bytesArr = listStatus.Trim().Split('-');

                if (bytesArr.Length == 1)
                {
                    bytesArr = listStatus.Trim().Split(' ');
                }

                var bytes = new List<byte>();
                foreach (var b in bytesArr)
                {
                    // A token that is empty or not hex throws a FormatException, and one above ff
                    // an OverflowException. The rethrow below sends either to the caller.
                    bytes.Add(byte.Parse(b, NumberStyles.HexNumber));
                }

                var suppliesEngine = new PrivateMibInfoMaintenance(bytes);
                suppliesEngine.DoParser();
                // DoParser must run before the list is read. The parsed supplies are appended to
                // the empty list created at the start of the method.
                printerDevice.SuppliesList.AddRange(suppliesEngine.SuppliesList);
            }
            catch
            {
                throw;
            }

            // Filtering writes to a copy because removing from printerDevice.SuppliesList during the foreach
            // would invalidate the enumerator.
            var newListOfSupplies = (new List<Supply>(printerDevice.SuppliesList));

            foreach (var supply in printerDevice.SuppliesList)
            {
                // The match is case-insensitive and anywhere in the text, so any description
                // containing "unit" is removed.
                if (supply.Description.ToLower().IndexOf("unit") > -1)
                {
                    newListOfSupplies.Remove(supply);
                }
                // The filter here matches only the combined text "toner/ink", unlike the sibling
                // model, which drops anything containing "ink". A supply matching both checks is
                // removed once; the second Remove finds nothing to remove.
                if (supply.Description.ToLower().IndexOf("toner/ink") > -1)
                {
                    newListOfSupplies.Remove(supply);
                }
            }

            // The device ends up holding the filtered copy, not the list it was iterating over.
            printerDevice.SuppliesList = newListOfSupplies;
        }
    }
}
