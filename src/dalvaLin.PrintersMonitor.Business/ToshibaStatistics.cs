/*
 * Reads Toshiba printer data over SNMP. A static factory picks a model-specific subclass from the
 * device's lowercased model name, and the overrides here give that subclass the shared Toshiba
 * handling of duplex, serial number, firmware, page counters and supplies. Every query goes
 * through SnmpHelper against BasePrinterDevice. Counters and supplies are stored back on that
 * device through AddCounter and AddSupply, while serial number and firmware are returned to the
 * caller. Inside LoadCountersList the copy and scan subtotals must come after their source
 * counters, because they are summed from CountersList as it stands at that moment.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Abstract base for the Toshiba model classes created in GetToshibaInstance; subclasses
    /// inherit these overrides unless they replace them.
    /// </summary>
    public abstract class ToshibaStatistics : Statistic
    {
        /// <summary>
        /// Used both as the query target and in the error text of GetFirmwareVersion, so the logged
        /// OID always matches the one that was read.
        /// </summary>
        private const string OID_FIRMWARE = ".1.3.6.1.4.1.1129.2.3.50.1.2.4.1.8.1.1";

        /// <summary>
        /// Method to instantiate a new ToshibaStatistics object,
        /// a new instance of the specific model is instantiated
        /// </summary>
        /// <param name="printerDevice">Object with all printer device data</param>
        /// <returns>Returns the especific model instance</returns>
        internal static ToshibaStatistics GetToshibaInstance(Monitor.Business.PrinterDevice printerDevice)
        {
            // Runs before the switch, which reads printerDevice.Model right after this call.
            LoadModelName(ref printerDevice);
            ToshibaStatistics toshibaModel = null;

            // Matching is done on the lowercased model, so "E-STUDIO500S" and "e-studio500s" reach
            // the same class; the default branch means the method never returns null.
            switch (printerDevice.Model.ToLower())
            {
                case "e-studio500s":
                    toshibaModel = new ToshibaeStudio500s(printerDevice);
                    break;
                case "e-studio263cs":
                    toshibaModel = new Toshiba263cs(printerDevice);
                    break;
                case "e-studio264cs":
                    toshibaModel = new Toshiba264cs(printerDevice);
                    break;
                // Several labels fall through to one class, so models such as 382p and 383p share
                // one implementation; the same holds for 430s/530s and for 385s/305cs/305cp.
                case "e-studio382p":
                case "e-studio383p":
                    toshibaModel = new Toshiba382p(printerDevice);
                    break;
                case "e-studio403s":
                    toshibaModel = new Toshiba403s(printerDevice);
                    break;
                case "e-studio430s":
                case "e-studio530s":
                    toshibaModel = new Toshiba430S(printerDevice);
                    break;
                case "e-studio477s":
                    toshibaModel = new ToshibaeStudio477s(printerDevice);
                    break;
                case "e-studio2555c":
                    toshibaModel = new ToshibaeStudio2555c(printerDevice);
                    break;
                case "e-studio306lp":
                    toshibaModel = new ToshibaeStudio306lp(printerDevice);
                    break;
                case "e-studio233":
                    toshibaModel = new ToshibaeStudio233(printerDevice);
                    break;
                case "e-studio256":
                    toshibaModel = new ToshibaeStudio256(printerDevice);
                    break;
                case "e-studio2540c":
                    toshibaModel = new ToshibaeStudio2540c(printerDevice);
                    break;
                case "e-studio856":
                    toshibaModel = new ToshibaeStudio856(printerDevice);
                    break;
                case "e-studio6540c":
                    toshibaModel = new ToshibaeStudio6540c(printerDevice);
                    break;
                case "e-studio2050c":
                    toshibaModel = new ToshibaeStudio2050c(printerDevice);
                    break;
                case "e-studio527s":
                    toshibaModel = new ToshibaeStudio527s(printerDevice);
                    break;
                case "e-studio262cp":
                    toshibaModel = new ToshibaeStudio262CP(printerDevice);
                    break;
                case "e-studio385s":
                case "e-studio305cs":
                case "e-studio305cp":
                    toshibaModel = new ToshibaeStudio385s(printerDevice);
                    break;
                case "e-studio2550c":
                    toshibaModel = new ToshibaeStudio2550C(printerDevice);
                    break;
                case "e-studio6560c":
                    toshibaModel = new ToshibaeStudio6560C(printerDevice);
                    break;
                case "e-studio855":
                    toshibaModel = new ToshibaeStudios855(printerDevice);
                    break;
                case "e-studio456":
                    toshibaModel = new ToshibaeStudio456(printerDevice);
                    break;
                case "e-studio457":
                    toshibaModel = new ToshibaeStudio457(printerDevice);
                    break;
                case "ToshibaDefaultEngine":
                    toshibaModel = new ToshibaDefaultEngine2(printerDevice);
                    break;
                case "e-studio3040c":
                    toshibaModel = new ToshibaeStudio3040c(printerDevice);
                    break;
                case "e-studio857":
                    toshibaModel = new ToshibaeStudio857(printerDevice);
                    break;
                case "e-studio6508a":
                    toshibaModel = new ToshibaeStudio6508a(printerDevice);
                    break;
                case "e-studio287cs":
                    toshibaModel = new ToshibaeStudio287cs(printerDevice);
                    break;
                case "e-studio408s":
                    toshibaModel = new ToshibaeStudio408S(printerDevice);
                    break;
                case "e-studio478s":
                    toshibaModel = new ToshibaeStudio478s(printerDevice);
                    break;
                case "e-studio6516ac":
                    toshibaModel = new ToshibaeStudio6516ac(printerDevice);
                    break;
                // Any model without its own label, including an empty one, gets
                // ToshibaDefaultEngine2.
                default:
                    toshibaModel = new ToshibaDefaultEngine2(printerDevice);
                    break;
            }
            return toshibaModel;
        }

        /// <summary>
        /// Method to Get the duplex capability of the toshibas, the default value is false
        /// </summary>
        public override void GetIsDuplex()
        {
            // The base value is kept, and this override can only switch duplex on, never off.
            base.GetIsDuplex();

            // Matches "282" anywhere in the lowercased model, e.g. "e-studio282" sets IsDuplex to
            // true.
            if (BasePrinterDevice.Model.ToLower().Contains("282"))
                BasePrinterDevice.IsDuplex = true;
        }

        /// <summary>
        /// Method to get the ToshibaStatistics SerialNumber
        /// The most of Toshibas uses the SerialNumber on the .1.3.6.1.2.1.43.5.1.1.17.1 OID except for some models
        /// </summary>
        /// <returns>Returns the Serie Number of printer</returns>
        public override string GetSerialNumber()
        {
            // First attempt, read for every model before any model check.
            var OID = ".1.3.6.1.2.1.43.5.1.1.17.1";
            string serialNumber = SnmpHelper.GetResponse(OID, BasePrinterDevice).ToString();

            // Specific OID to serialNumber list for some Toshibas
            if (BasePrinterDevice.Model.ToLower().IndexOf("382p") > 0
                || BasePrinterDevice.Model.ToLower().IndexOf("403s") > 0
                ||
                serialNumber.Length == 0 || BasePrinterDevice.Model.ToLower().IndexOf("263") > 0)
            {
                OID = ".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.45.0";
                serialNumber = SnmpHelper.GetResponse(OID, BasePrinterDevice).ToString();
            }

            // Both paths pass through ClearSerialNumber, so callers always get its output rather
            // than the raw SNMP text.
            serialNumber = ClearSerialNumber(serialNumber);
            return serialNumber;
        }

        /// <summary>
        /// Method to Get the firmware version
        /// </summary>
        /// <returns>Returns the firmware version of printer</returns>
        public override string GetFirmwareVersion()
        {
            // Starts as an empty string, which is what the method returns if the SNMP call throws.
            var firmware = new System.Text.StringBuilder().ToString();

            // A failed read is reported through ShowErrorMessage and swallowed, so firmware
            // capture never stops the rest of the device scan.
            try
            {
                firmware = SnmpHelper.GetResponse(OID_FIRMWARE, BasePrinterDevice).ToString();
            }
            catch (System.Exception ex)
            {
                ShowErrorMessage(
                    $"{BasePrinterDevice.Identify()} failed to capture firmware from {OID_FIRMWARE}.",
                    $"Exception {ex}");
            }

            return firmware;
        }

        /// <summary>
        /// Method for load the default counters of ToshibaBusinessModel
        /// </summary>
        public override void LoadCountersList()
        {
            // Print All
            var PrintAll = new Counter(CounterType.PrintAll)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, BasePrinterDevice)
            };

            // Each counter is handed to AddCounter as soon as it is built, which the CopyTotal and
            // ScanTotal loops below depend on.
            AddCounter(BasePrinterDevice, PrintAll);

            // Print Color
            var PrintColor = new Counter(CounterType.PrintColorTotal)
            {
                Color = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.1", BasePrinterDevice)
            };

            // Within each group the sub-indexes ending .1 and .2 are added into Color, .3 goes to
            // Mono and .4 to Total, e.g. replies 10, 5, 40, 60 give Color 15, Mono 40, Total 60;
            // Total is read from the device, not computed, so it need not equal Color + Mono.
            PrintColor.Color += SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.2", BasePrinterDevice);
            PrintColor.Mono = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.3", BasePrinterDevice);
            PrintColor.Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.4", BasePrinterDevice);

            AddCounter(BasePrinterDevice, PrintColor);

            // Print Mono
            var PrintMono = new Counter(CounterType.PrintSingleSize)
            {
                Color = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.1", BasePrinterDevice)
            };

            PrintMono.Color += SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.2", BasePrinterDevice);
            PrintMono.Mono = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.3", BasePrinterDevice);
            PrintMono.Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.4", BasePrinterDevice);

            AddCounter(BasePrinterDevice, PrintMono);

            // Copy All
            var CopyAll = new Counter(CounterType.CopyAll)
            {
                Color = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.1", BasePrinterDevice)
            };

            // The copy groups read only the .1 sub-index into Color, with no .2 added, unlike the
            // print and scan groups.
            CopyAll.Mono = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.3", BasePrinterDevice);
            CopyAll.Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.4", BasePrinterDevice);

            AddCounter(BasePrinterDevice, CopyAll);

            // Copy Mono
            var CopyMono = new Counter(CounterType.CopySingleSize)
            {
                Color = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.1", BasePrinterDevice)
            };

            CopyMono.Mono = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.3", BasePrinterDevice);
            CopyMono.Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.4", BasePrinterDevice);

            AddCounter(BasePrinterDevice, CopyMono);

            // Copy Total
            var CopyTotal = new Counter(CounterType.CopyTotal);
            // Sums over CopyAll and CopySingleSize entries found in CountersList; each entry adds
            // its Color if that is above zero, otherwise its Mono, never both. E.g. CopyAll Color
            // 10, Mono 50 and CopySingleSize Color 0, Mono 30 give Color 10, Mono 30, Total 40.
            foreach (var counter in BasePrinterDevice.CountersList)
                if (counter.Type == CounterType.CopySingleSize || counter.Type == CounterType.CopyAll)
                {
                    if (counter.Color > 0)
                        CopyTotal.Color = CopyTotal.Color + counter.Color;
                    else
                        CopyTotal.Mono = CopyTotal.Mono + counter.Mono;

                    // Total is recomputed after each matching entry, so it always equals the
                    // running Mono + Color rather than any value read from the device.
                    CopyTotal.Total = CopyTotal.Mono + CopyTotal.Color;
                }

            // If no matching entries are in the list, CopyTotal is still added with its initial
            // values.
            AddCounter(BasePrinterDevice, CopyTotal);

            // Scanner All
            var ScanAll = new Counter(CounterType.ScanAll)
            {
                Color = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.1", BasePrinterDevice)
            };

            ScanAll.Color += SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.2", BasePrinterDevice);
            ScanAll.Mono = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.3", BasePrinterDevice);
            ScanAll.Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.4", BasePrinterDevice);

            AddCounter(BasePrinterDevice, ScanAll);

            // Scan Mono
            var ScanMono = new Counter(CounterType.ScanMono)
            {
                Color = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.1", BasePrinterDevice)
            };

            ScanMono.Color += SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.2", BasePrinterDevice);
            ScanMono.Mono = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.3", BasePrinterDevice);
            ScanMono.Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.4", BasePrinterDevice);

            AddCounter(BasePrinterDevice, ScanMono);

            // Scan Total
            var ScanTotal = new Counter(CounterType.ScanTotal);
            // Same summing rule as CopyTotal, applied to the ScanAll and ScanMono entries already
            // in the list.
            foreach (var counter in BasePrinterDevice.CountersList)
                if (counter.Type == CounterType.ScanAll || counter.Type == CounterType.ScanMono)
                {
                    if (counter.Color > 0)
                        ScanTotal.Color = ScanTotal.Color + counter.Color;
                    else
                        ScanTotal.Mono = ScanTotal.Mono + counter.Mono;

                    ScanTotal.Total = ScanTotal.Mono + ScanTotal.Color;
                }

            AddCounter(BasePrinterDevice, ScanTotal);

            // Fax
            var Fax = new Counter(CounterType.Fax)
            {
                Total = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.217.1.4", BasePrinterDevice)
            };

            // The fax counters carry only a Total read from the .4 sub-index.
            AddCounter(BasePrinterDevice, Fax);

            // Fax Received
            var FaxRcv = new Counter(CounterType.FaxReceived)
            {
                Total = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.218.1.4", BasePrinterDevice)
            };

            AddCounter(BasePrinterDevice, FaxRcv);

            // Total Print/Copy
            var OIDPrintTotal = new Counter(CounterType.PrintCopyPageCount)
            {
                Total = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.219.1.4", BasePrinterDevice)
            };

            // The total is the sum of two device readings, the 219 and 220 branches.
            OIDPrintTotal.Total = OIDPrintTotal.Total + SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.220.1.4", BasePrinterDevice);

            AddCounter(BasePrinterDevice, OIDPrintTotal);

            // Total CopyReceived
            var OIDFaxTotal = new Counter(CounterType.CopyReceived)
            {
                Total = SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.223.1.4", BasePrinterDevice)
            };

            // Likewise, the sum of the 223 and 224 branches.
            OIDFaxTotal.Total = OIDFaxTotal.Total + SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.224.1.4", BasePrinterDevice);
            AddCounter(BasePrinterDevice, OIDFaxTotal);
        }

        /// <summary>
        /// Get the supplies List of Toshiba printer
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Replaces any earlier list, so repeated calls do not add supplies twice.
            BasePrinterDevice.SuppliesList = new List<Supply>();

            // Walk cursor: GetNextResponse takes it by ref and moves it to the next OID on each
            // pass.
            var NextOID = ".1.3.6.1.2.1.43.11.1.1.6.1";

            // Ends only when the walk leaves the description subtree; every supply found before
            // that is added.
            while (true)
            {
                var supply = new Supply
                {
                    Description = SnmpHelper.GetNextResponse(ref NextOID, BasePrinterDevice).ToString()
                };

                // Checked after the read and before AddSupply, so the first reply outside the
                // subtree is thrown away, not stored.
                if (!NextOID.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    break;

                // The last dotted segment of the returned OID is the row index, e.g.
                // "...43.11.1.1.6.1.3" gives 3, which is then appended to each sibling column OID
                // below.
                var index = System.Convert.ToInt32(NextOID.Substring(NextOID.LastIndexOf(".") + 1));

                supply.ClientControlID = index.ToString(); ;
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1" + "." + index.ToString(), BasePrinterDevice);
                supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1" + "." + index.ToString(), BasePrinterDevice).ToString());
                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1" + "." + index.ToString(), BasePrinterDevice);
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1" + "." + index.ToString(), BasePrinterDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1" + "." + index.ToString(), BasePrinterDevice);

                // Supplies with unit 19 take Level as StatusRemain directly; all others get it
                // from CalcStatusSupply, which runs before MaxCapacity can be overwritten below.
                if (supply.Unit != 19)
                    supply.CalcStatusSupply();
                else
                    supply.StatusRemain = supply.Level;

                if (supply.Unit == 19) //If unit type unknown, max capacity = unknown.
                    supply.MaxCapacity = -2;

                // For models whose name contains "series printer", StatusRemain is forced to Level
                // whatever the unit, overriding CalcStatusSupply.
                if (BasePrinterDevice.Model.ToLower().IndexOf("series printer") > -1)
                    supply.StatusRemain = supply.Level;

                AddSupply(BasePrinterDevice, supply);
            }
        }

        /// <summary>
        /// Check if the pageCount is negative and if it is a negative, replace with 0
        /// </summary>
        /// <param name="counter">Page Count Object</param>
        protected static void CheckNegativeValueOnColorCounter(Counter counter)
        {
            // Only Color is clamped; Mono and Total keep their value. E.g. -5 becomes 0 and 12
            // stays 12.
            counter.Color = counter.Color < 0 ? 0 : counter.Color;
        }

        /// <summary>
        /// Get the supply colorValue based on colorValue OctetString
        /// </summary>
        /// <param name="lexColorValue">String in OCTECT_STRING format presents the supply color</param>
        /// <returns>Supply color in string format</returns>
        private string GetColorantValue(string lexColorValue)
        {
            // Checks are case-insensitive substring tests run in this order, so the first hit
            // wins: "Black Toner" gives "Black", and a text containing both "blue" and "black"
            // also gives "Black". Some colours also accept Spanish or Portuguese names.
            if (lexColorValue.ToLower().IndexOf("black") > -1 ||
                lexColorValue.ToLower().Contains("negro") ||
                lexColorValue.ToLower().Contains("preto"))
            { return "Black"; }

            if (lexColorValue.ToLower().IndexOf("cyan") > -1 ||
                 lexColorValue.ToLower().Contains("ciano"))
            { return "Cyan"; }

            if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            { return "Magenta"; }

            if (lexColorValue.ToLower().IndexOf("yellow") > -1 ||
                 lexColorValue.ToLower().Contains("amarillo") ||
                 lexColorValue.ToLower().Contains("amarelo"))
            { return "Yellow"; }

            if (lexColorValue.ToLower().IndexOf("white") > -1)
            { return "White"; }

            // Being a plain substring test, any text containing "red" anywhere, and matched by no
            // earlier check, yields "Red".
            if (lexColorValue.ToLower().IndexOf("red") > -1)
            { return "Red"; }

            if (lexColorValue.ToLower().IndexOf("green") > -1)
            { return "Green"; }

            if (lexColorValue.ToLower().IndexOf("blue") > -1)
            { return "Blue"; }

            // Returned when no colour word is found, e.g. for an empty description.
            return "NoApply";
        }
    }
}
