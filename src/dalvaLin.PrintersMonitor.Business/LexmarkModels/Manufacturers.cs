/*
 * Defines per-model Lexmark readers that fill a shared PrinterDevice with counters and supplies,
 * mainly through SNMP queries. Each constructor stores the device in the inherited printer field
 * that every loader reads, then logs the model being read. LexmarkC2132 walks a supply table one
 * row at a time and maps its numeric type and colour text to the monitor's own enums. Lexmark2580
 * reads its page total over SNMP and falls back to scraping a status web page. LexmarkC4150
 * reports fixed capabilities and renames some base-loaded supply types from their descriptions,
 * while LexmarC925 hands counter loading to a LexmarkC2132 instance.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels {
    class LexmarC925 : LexmarkStatistics {
        /// <summary>
        /// The printer field must be set here because every Load and Get override reads it and
        /// writes results back onto that same device object.
        /// </summary>
        public LexmarC925(dalvaLin.Monitor.Business.PrinterDevice printerDevice) {
            this.printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printer.Manufacturer}, {this.printer.Model}, {this.printer.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The helper gets the same PrinterDevice instance, so any counters its inherited
            // loader records end up on this printer's lists rather than on a copy.
            var lexmarkC2132 = new LexmarkC2132(this.printer);
            lexmarkC2132.LoadCountersList();
        }
    }

    public class Lexmark2580 : LexmarkStatistics
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Lexmark2580" /> class.
        /// </summary>
        /// <param name="printerDevice">The printer device.</param>
        public Lexmark2580(dalvaLin.Monitor.Business.PrinterDevice printerDevice) {
            this.printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printer.Manufacturer}, {this.printer.Model}, {this.printer.IpAddressResolved}");

        }

        /// <summary>
        /// Loads the supplies list.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

        }


        public override void LoadCountersList()
        {
            dalvaLin.Monitor.Business.Counters.Counter counter = null;
            // One TotalPagesPrint counter is built from a single SNMP integer, and Mono is set
            // equal to Total, so the device is reported as printing only monochrome pages.
            counter = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.TotalPagesPrint);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.7.1.1.2.1", printer);
            counter.Mono = counter.Total;

            Statistic.AddCounter(this.printer, counter);

            // The web fallback runs only when the printer's counter list is still empty after
            // Statistic.AddCounter was given the SNMP counter.
            if (this.printer.CountersList.Count == 0)
            {

                WebClient wc = new WebClient();
                string result = null;
                // Any download failure is logged and swallowed, which leaves result null so the
                // method returns without adding a counter; the WebClient is disposed in every
                // case.
                try
                {
                    string url = "http://" + this.printer.IpAddressResolved + "/cgi-bin/dynamic/status.html?port=1";

                    AgentSDK.Log.Debug($"{this.printer.Model} ({this.printer.IpAddressResolved}) using parser web to loader General counter. Url: {url}");
                    result = wc.DownloadString(url);
                }
                catch
                {
                    AgentSDK.Log.Warning("Warning => " + this.printer.Model + " Failed to capture HttpClient");
                }
                finally
                {
                    wc.Dispose();
                }

                if (result == null)
                {
                    return;
                }

                // Whitespace and "&nbsp;" are stripped before matching, so the label and the
                // "<td>" tag only match with no spaces inside them. This is why the label is
                // searched as "ginasimpresas:" with no space.
                result = RemoveChars(result, "\n", "\r", " ", "\t", "&nbsp;");
                string textQuantityPage = "ginasimpresas:";
                string tagInitTD = "<td>";
                string tagFinalTD = "</td>";
                
                // Each step narrows the text. For example, "ginasimpresas:</b><td>1234</td>" is
                // cut to start at the label, then to just after the first "<td>", giving
                // "1234</td>", then at "</td>", giving "1234". If any marker is missing, nothing
                // is added.
                if (result.Contains(textQuantityPage))
                {
                    result = result.Substring(result.IndexOf(textQuantityPage));
                    if (result.Contains(tagInitTD))
                    {
                        result = result.Substring(result.IndexOf(tagInitTD) + tagInitTD.Length);
                        if (result.Contains(tagFinalTD))
                        {
                            result = result.Remove(result.IndexOf(tagFinalTD));
                            // An empty or non-numeric cell makes TryParse fail, so no counter is
                            // added and no exception is raised.
                            if (Int32.TryParse(result, out int totalCount))
                            {
                                counter = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.TotalPagesPrint);
                                counter.Total = totalCount;
                                counter.Mono = counter.Total;

                                Statistic.AddCounter(this.printer, counter);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Removes the chars.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="c">The c.</param>
        private string RemoveChars(string s, params string[] c)
        {
            // The replacements run in the order given, each on the output of the previous one.
            // With the arguments used above, " a&nbsp;b\n" becomes "ab".
            string result = s;
            for (int i = 0; i < c.Length; i++)
            {
                result = result.Replace(c[i], string.Empty);
            }
            return result;
        }
    }

    public class LexmarkC2132 : LexmarkStatistics
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LexmarkC2132" /> class.
        /// </summary>
        /// <param name="printerDevice">The printer device.</param>
        public LexmarkC2132(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printer.Manufacturer}, {this.printer.Model}, {this.printer.IpAddressResolved}");

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        /// <summary>
        /// Loads the supplies list.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The list is replaced rather than appended to, so supplies from an earlier call are
            // dropped before the walk begins.
            this.printer.SuppliesList = new List<dalvaLin.Monitor.Business.Supplies.Supply>();
            string oid = ".1.3.6.1.4.1.641.6.4.4.1.1.5.1";

            // GetNextResponse advances oid by reference to the next object after it, so each pass
            // reads one table row and the loop moves forward until it leaves the table.
            while (true)
            {
                dalvaLin.Monitor.Business.Supplies.Supply supply = new dalvaLin.Monitor.Business.Supplies.Supply();
                supply.Description = SnmpHelper.GetNextResponse(ref oid, this.printer).ToString();

                // When the returned oid no longer contains the table prefix, the walk has passed
                // the last row and the loop stops.
                if (oid.Contains("1.3.6.1.4.1.641.6.4.4.1.1.5.1."))
                {
                    // The last OID segment is the row index. For example, "...5.1.3" gives 3, and
                    // the type, colour, serial, capacity and level columns are then read at OIDs
                    // ending in ".3".
                    int index = Convert.ToInt32(oid.Substring(oid.LastIndexOf(".") + 1));

                    supply.ClientControlID = index.ToString();
                    supply.Type = ConvertSupplyType(SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.3.1." + index.ToString(), this.printer));
                    supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.4.1." + index.ToString(), this.printer).ToString());
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1." + index.ToString(), this.printer).ToString();
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1." + index.ToString(), this.printer);
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1." + index.ToString(), this.printer);

                    supply.CalcStatusSupply();
                    // A serial number of "0" is stored as empty, but only after CalcStatusSupply
                    // has already run on the supply.
                    if (supply.SerialNumber.Equals("0")) 
                    {
                        supply.SerialNumber = "";
                    }
                    
                    Statistic.AddSupply(this.printer, supply);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the color of the supply.
        /// </summary>
        /// <param name="lexColorValue">The lex color value.</param>
        private string GetColorantValue(string lexColorValue)
        {
            // The checks are case-insensitive and run in a fixed order, returning the first colour
            // whose English word or listed alternative, such as "negro", "preto" or "ciano",
            // appears anywhere in the text. For example, "Cyan Toner" fails the black check and
            // returns "Cyan". Text that matches none of the words gives "NoApply".
            if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
            {
                return "Black";
            }

            if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
            {
                return "Cyan";
            }

            if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            {
                return "Magenta";
            }

            if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
            {
                return "Yellow";
            }

            if (lexColorValue.ToLower().IndexOf("white") > -1)
            {
                return "White";
            }

            if (lexColorValue.ToLower().IndexOf("red") > -1)
            {
                return "Red";
            }

            if (lexColorValue.ToLower().IndexOf("green") > -1)
            {
                return "Green";
            }

            if (lexColorValue.ToLower().IndexOf("blue") > -1)
            {
                return "Blue";
            }

            return "NoApply";
        }

        /// <summary>
        /// Converts the supply type.
        /// </summary>
        /// <param name="lexmarkSupplyTypeID">The lexmark supply type identifier.</param>
        private dalvaLin.Monitor.Business.Supplies.SupplyType ConvertSupplyType(int lexmarkSupplyTypeID)
        {
            // Codes 2, 5 and 12 all map to Toner. Codes 6 and 11 map to different waste types,
            // WasteToner and WasteTonerBox. Any code outside 1 to 12 falls back to Cartridge, the
            // same result as code 1.
            switch (lexmarkSupplyTypeID)
            {
                case 1: // toner-cartridge 
                    return Monitor.Business.Supplies.SupplyType.Cartridge;
                case 2: // supply-other 
                    return Monitor.Business.Supplies.SupplyType.Toner;
                case 3: // developer-unit
                    return Monitor.Business.Supplies.SupplyType.Developer;
                case 4: // fuserOil
                    return Monitor.Business.Supplies.SupplyType.Fuser;
                case 5: // tonerCleaner
                    return Monitor.Business.Supplies.SupplyType.Toner;
                case 6: // wasteToner
                    return Monitor.Business.Supplies.SupplyType.WasteToner;
                case 7: // imageUnitBlack 
                    return Monitor.Business.Supplies.SupplyType.ImageUnitBlack;
                case 8: // imageUnitColor 
                    return Monitor.Business.Supplies.SupplyType.ImageUnitColor;
                case 9: // inkCartridgeBlack 
                    return Monitor.Business.Supplies.SupplyType.LineBlack;
                case 10: // developerBlack 
                    return Monitor.Business.Supplies.SupplyType.DeveloperBlack;
                case 11: // wasteToner 
                    return Monitor.Business.Supplies.SupplyType.WasteTonerBox;
                case 12: // tonerCartridge2 
                    return Monitor.Business.Supplies.SupplyType.Toner;
                default:
                    return Monitor.Business.Supplies.SupplyType.Cartridge;
            }
        }
    }

    public class LexmarkC4150 : LexmarkStatistics
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LexmarkC4150"/> class.
        /// </summary>
        /// <param name="printerDevice">The printer device.</param>
        public LexmarkC4150(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printer.Manufacturer}, {this.printer.Model}, {this.printer.IpAddressResolved}");

        }

        #region GetInformation

        /// <summary>
        /// Sets whether this instance is a copier.
        /// </summary>
        public override void GetIsCopier()
        {
            // The C4150 capability flags are fixed values written straight to the device, not read
            // from the printer.
            this.printer.IsCopier = false;
        }

        /// <summary>
        /// Sets whether this instance is a fax.
        /// </summary>
        public override void GetIsFax()
        {
            this.printer.IsFax = false;
        }

        /// <summary>
        /// Sets whether this instance is color.
        /// </summary>
        public override void GetIsColor()
        {
            this.printer.IsColor = true;
        }

        /// <summary>
        /// Sets whether this instance is duplex.
        /// </summary>
        public override void GetIsDuplex()
        {
            this.printer.IsDuplex = true;
        }

        /// <summary>
        /// Sets whether this instance is a scanner.
        /// </summary>
        public override void GetIsScan()
        {
            this.printer.IsScan = false;
        }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Indexes 1 to 10 are always queried, whether or not the printer fills every slot.
            // Each pair is written as code, one space, version, then "¬".
            string oidCodigoFirmware = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string oidVersaoFirmware = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            string firmwareVersion = "";
            string concatenate = " ";

            for (int i = 1; i <= 10; i++)
            {
                firmwareVersion += SnmpHelper.GetResponse(oidCodigoFirmware + i.ToString(), this.printer).ToString() + concatenate + SnmpHelper.GetResponse(oidVersaoFirmware + i.ToString(), this.printer).ToString() + "¬";

                // On the last pass, the trailing "¬" is removed, so the ten entries are joined by
                // nine separators, with no separator at the end.
                if (i.Equals(10))
                {
                    firmwareVersion = firmwareVersion.Remove(firmwareVersion.Length - 1);
                }
            }

            return firmwareVersion;
        }

        #endregion GetInformation

        #region Loaders

        /// <summary>
        /// Loads the list of supplies.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Supplies loaded by the base class are retyped by matching lower-cased description
            // phrases. Descriptions that match none of the phrases keep the type the base loader
            // gave them.
            foreach (var supply in this.printer.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("imag. em preto") || supply.Description.ToLower().Contains("unidade de imagem em preto"))
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.ImageUnitBlack;
                }
                else if (supply.Description.ToLower().Contains("kit de imagem colorida"))
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.ImageUnitColor;
                }
                // This check stands apart from the if/else above, so a description that also
                // mentions "correia de transf" ends up as Transfer even if it first matched an
                // image-unit phrase.
                if (supply.Description.ToLower().Contains("correia de transf"))
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.Transfer;
                }
            }
        }
        #endregion Loaders
    }
}
