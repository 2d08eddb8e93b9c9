/*
 * Reads firmware versions, counters and supplies for this model over SNMP from the stored device.
 * GetFirmwareVersion joins six labelled readings with '¬' and falls back to an empty string if any
 * read throws. LoadCountersList fills a local list with total, fax, copy, tray, scan, print and
 * per-paper-size counters and assigns it to the device's CountersList. Only after that does it
 * hand four derived Mono/Color counters to Statistic.AddCounter. LoadSuppliesList lets the base
 * class fill the supplies first, then flips the levels of some wear parts and retypes entries by
 * their description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubc220 : KonicaStatistics
    {
        public KonicaMinoltaBizhubc220(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Reading => " + printerDevice.Manufacturer + ", " + printerDevice.Model + ", " + printerDevice.IpAddressResolved);

        }
        /// <summary>
        /// All six reads run inside one try, so an exception from any read or its ToString discards
        /// the parts already built, and the method returns an empty string. Callers therefore get
        /// either every part or none. The parts always appear in the order boot, subset,
        /// controller, scanner, printer, ADF, each prefixed by its label.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                var boot = "MFP Controller BOOT Program " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", this.printerDevice).ToString();
                var subSet = "MFP Controller SubSet " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", this.printerDevice).ToString();
                var controller = "MFP Controller " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", this.printerDevice).ToString();
                var scanner = "Scanner " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.19", this.printerDevice).ToString();
                var printer = "Printer " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.20", this.printerDevice).ToString();
                var adf = "ADF " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.25", this.printerDevice).ToString();
                return boot + "¬" + subSet + "¬" + controller + "¬" + scanner + "¬" + printer + "¬" + adf;
            }
            catch
            { return string.Empty; }
        }
        public override void LoadCountersList()
        {

            var counters = new List<Counter>();
            // Most counters below follow one rule: a reading is parsed as an int and used only
            // when positive, and the counter is added only when its Total ends up positive. This
            // Total counter itself is added whatever the reading.
            var counter = new Counter(CounterType.Total);
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, this.printerDevice).ToString(), out int value))
                if (value > 0)
                    counter.Total = value;
            counters.Add(counter);

            // Total, Mono and Color come from three separate reads. The counter is kept only when
            // Total is positive, whatever Mono and Color hold.
            counter = new Counter(CounterType.Faxes);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Mono = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color = value;

            if (counter.Total > 0)
                counters.Add(counter);

            // Set when any of the three copy counters below is added. The CopyUnknow read further
            // down runs only when none of them was, so the specific copy counters and the fallback
            // never both reach the list.
            bool flagTotal = false;
            // These three copy counters are added with their total set to the value read, only
            // when that value is positive.
            counter = new Counter(CounterType.Copy);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", this.printerDevice).ToString(), out value))
                if (value > 0)
                {
                    flagTotal = true;
                    counter.Total = value;
                    counters.Add(counter);
                }
            counter = new Counter(CounterType.CopyMono);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", this.printerDevice).ToString(), out value))
                if (value > 0)
                {
                    flagTotal = true;
                    counter.Total = value;
                    counters.Add(counter);
                }
            counter = new Counter(CounterType.CopyColor);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", this.printerDevice).ToString(), out value))
                if (value > 0)
                {
                    flagTotal = true;
                    counter.Total = value;
                    counters.Add(counter);
                }

            // Fallback read: a positive value becomes a CopyUnknow counter, while a missing or
            // non-positive one leaves copies unreported.
            if (!flagTotal)
            {
                counter = new Counter(CounterType.CopyUnknow);
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", this.printerDevice).ToString(), out value))
                    if (value > 0)
                    {
                        counter.Total = value;
                        counters.Add(counter);
                    }
            }

            // The tray, scan and print counters below are each added only when their single
            // reading is positive.
            counter = new Counter(CounterType.BlackPrintsFromTray);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                counters.Add(counter);

            counter = new Counter(CounterType.ColorPrintsFromTray);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                counters.Add(counter);

            counter = new Counter(CounterType.ScannedSheets);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                counters.Add(counter);

            counter = new Counter(CounterType.Prints);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                counters.Add(counter);

            // Walks table rows 1 to 10. For each row i, the first read gives a paper-size code and
            // the second read, with the same i, gives that size's count. For example, if row 3
            // reads code 1541, row 3's count becomes an A3 counter. A row whose code does not
            // parse, or matches no case, is skipped.
            for (int i = 1; i <= 10; i++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1." + i, this.printerDevice).ToString(), out value))
                {
                    // The switch compares the decimal text of the code, so code 1 matches case
                    // "1". Each case then reuses value for the count read, which works because the
                    // branch has already been chosen.
                    switch (value.ToString())
                    {
                        case "1": //Página A4
                            counter = new Counter(CounterType.A4);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                // A count that doesn't parse, or is zero or below, adds nothing.
                                // Rows are not merged: two rows with the same code add two
                                // counters of that type.
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "260": //A5R
                            counter = new Counter(CounterType.A5R);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "259": //A5
                            counter = new Counter(CounterType.A5);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "261": //A6
                            counter = new Counter(CounterType.A6);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "516": //B5
                            counter = new Counter(CounterType.B5);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "517": //B4
                            counter = new Counter(CounterType.B4);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "1541": //Folha A3
                            counter = new Counter(CounterType.A3);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total += value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "1551": //A2R
                            counter = new Counter(CounterType.A2R);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "1547": //Centimetric Paper
                            counter = new Counter(CounterType.CentimetricPaper);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "1559": //12x18cm
                            counter = new Counter(CounterType.Paper12x18);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                        case "1553": //Folha A2
                            counter = new Counter(CounterType.A2);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i, this.printerDevice).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    counters.Add(counter);
                            }
                            break;
                    }
                }
            }
            // The list built above replaces the device's CountersList here. The
            // Statistic.AddCounter calls below come after this assignment; if they were moved
            // before it, the assignment would replace the device's list after them.
            this.printerDevice.CountersList = counters;

            // These four derived counters use GetResponseInt32 with no positive check, so values
            // go in as that helper returns them. PrintPages takes Mono from the first read and
            // Color as the sum of the second and third reads here; Total is Mono plus Color.
            // Example: readings 500, 120 and 40 give Color 160 and Total 660.
            var printPagesColor = new Counter(CounterType.PrintPages) { Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", this.printerDevice) };
            var printSheetsColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", this.printerDevice);
            var printDuplexColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", this.printerDevice);
            printPagesColor.Color = printSheetsColor + printDuplexColor;
            printPagesColor.Total = printPagesColor.Mono + printPagesColor.Color;
            Statistic.AddCounter(this.printerDevice, printPagesColor);

            // PrintSheets takes Mono from the first read and Color as the sum of the next three.
            // Example: readings 400, 90, 10 and 20 give Color 120 and Total 520.
            var printSheetsPagesColor = new Counter(CounterType.PrintSheets) { Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", this.printerDevice) };
            var printSheetsMono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", this.printerDevice);
            var printSecondary = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", this.printerDevice);
            var printDuplexMono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", this.printerDevice);
            printSheetsPagesColor.Color = printSheetsMono + printSecondary + printDuplexMono;
            printSheetsPagesColor.Total = printSheetsPagesColor.Mono + printSheetsPagesColor.Color;
            Statistic.AddCounter(this.printerDevice, printSheetsPagesColor);

            // CopyPages takes Mono from one read, Color as the sum of two more, and Total as Mono
            // plus Color.
            var printCopyPagesPagesColor = new Counter(CounterType.CopyPages) { Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", this.printerDevice) };
            var printCopyPrimarySheetsColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", this.printerDevice);
            var printCopyDuplexSheetsColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2", this.printerDevice);
            printCopyPagesPagesColor.Color = printCopyPrimarySheetsColor + printCopyDuplexSheetsColor;
            printCopyPagesPagesColor.Total = printCopyPagesPagesColor.Mono + printCopyPagesPagesColor.Color;
            Statistic.AddCounter(this.printerDevice, printCopyPagesPagesColor);

            // CopySheets takes Mono from one read, Color as the sum of three more, and Total as
            // Mono plus Color.
            var printCopySheetsPagesPagesColor = new Counter(CounterType.CopySheets) { Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", this.printerDevice) };
            var printCopyPrimarySheetsSheetsMono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", this.printerDevice);
            var printCopyPrimarySheetsSheetsSecondary = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1", this.printerDevice);
            var printCopyDuplexSheetsSheetsColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1", this.printerDevice);
            printCopySheetsPagesPagesColor.Color = printCopyPrimarySheetsSheetsMono + printCopyPrimarySheetsSheetsSecondary + printCopyDuplexSheetsSheetsColor;
            printCopySheetsPagesPagesColor.Total = printCopySheetsPagesPagesColor.Mono + printCopySheetsPagesPagesColor.Color;
            Statistic.AddCounter(this.printerDevice, printCopySheetsPagesPagesColor);
        }
        /// <summary>
        /// Calls the base class first, since the loop below only adjusts entries already in
        /// SuppliesList.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply oSupply in this.printerDevice.SuppliesList)
            {
                // For these four wear-part types, both StatusRemain and Level are flipped to 100
                // minus their reading; a drum reporting 30, for example, becomes 70. This check
                // uses the type the base class assigned, before any retyping below.
                if (oSupply.Type == SupplyType.Drum
                     || oSupply.Type == SupplyType.FuserKit
                      || oSupply.Type == SupplyType.FuserOilCollector
                       || oSupply.Type == SupplyType.TransferRoller)
                {

                    oSupply.StatusRemain = 100 - oSupply.StatusRemain;
                    oSupply.Level = 100 - oSupply.Level;
                }
                // The three description checks run in order and each overwrites Type, so the last
                // match wins: a description containing both "roller" and "filter" ends as Filter.
                // Matching is on lower-cased text, so "Belt" and "BELT" both match. A retyped
                // supply keeps any level flip already applied above.
                if (oSupply.Description.ToLower().Contains("belt"))
                    oSupply.Type = SupplyType.TransferBelt;
                if (oSupply.Description.ToLower().Contains("roller"))
                    oSupply.Type = SupplyType.FuserKitUpper;
                if (oSupply.Description.ToLower().Contains("filter"))
                    oSupply.Type = SupplyType.Filter;
            }
        }


    }
}
