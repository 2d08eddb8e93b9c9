/*
 * Reads a colour single-function device. Capability flags are fixed, serial and firmware come from
 * SNMP, and counters come from the base loader plus a web page. LoadSuppliesList runs in stages
 * that index printerDevice.SuppliesList by position: it appends one supply per description row
 * until a row fails or is empty, then fills colorant, then capacity, unit, type and level, and
 * finally overrides type, colorant and capacity from keywords in the description. LoadCountersList
 * derives a Printed counter from the first Total counter it finds.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPF770 : CanonStatistics
    {
        #region Attributes
        /// <summary>
        /// Web page that LoadCountersList reads for the Total counter, built once in the
        /// constructor from the resolved address.
        /// </summary>
        string _urlDeviceStatistics;

        /// <summary>
        /// Column prefixes for the supply tables. Each is completed with a 1-based row number, so
        /// row j+1 is paired with SuppliesList[j].
        /// </summary>
        private const string OID_COLORANT_INDEX = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        private const string OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        private const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        private const string OID_LEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        private const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        #endregion

        #region Constructors
        public CanoniPF770(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlDeviceStatistics = $"http://{this.printerDevice.IpAddressResolved}/pages/_equpadm.htm";

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Methods

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsScan() => printerDevice.IsScan = false;

        /// <summary>
        /// Neither getter catches, so an SNMP failure propagates to the caller.
        /// </summary>
        public override string GetSerialNumber() => SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();

        public override string GetFirmwareVersion() => SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.3.1.1.1.5.1", printerDevice).ToString();

        public override void LoadCountersList()
        {
            // Base counters are added before the page is read. The Printed step at the end takes
            // the first Total-type counter in the list, which may be a base one rather than the
            // one from the page.
            base.LoadCountersList();
            int divisionResult = 16;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader Total counter. Url: {_urlDeviceStatistics}");

            var HtmlHelper = new HtmlHelper();

            var result = false;
            try
            {
                // A download exception is rethrown unchanged. That aborts the method after the
                // base counters were added, and no Printed counter is made.
                result = HtmlHelper.Download(_urlDeviceStatistics);
            }
            catch
            {
                throw;
            }

            if (result)
            {
                // The counter is added whenever the download succeeds. If no value follows the
                // last "total" label, it is added with whatever Total the Counter constructor
                // gives it.
                var counter = new Counter(CounterType.Total);

                if (HtmlHelper.GetValueAtRigthOfLastIndex("total"))
                {
                    counter.Total = HtmlHelper.ValueBuffer;
                }

                Statistic.AddCounter(printerDevice, counter);
            }


            // Only the first Total-type entry is divided. Math.Round on decimal rounds halves to
            // even: a Total of 1000 gives 62.5 and becomes 62, while 1016 gives 63.5 and becomes
            // 64.
            foreach (var item in printerDevice.CountersList)
            {
                if (item.Type == CounterType.Total)
                {
                    var counterLineated = new Counter(CounterType.Printed);
                    var result1 = decimal.Divide(item.Total, divisionResult);
                    counterLineated.Total = (int)Math.Round(result1);

                    Statistic.AddCounter(printerDevice, counterLineated);

                    break;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // An existing list is kept and appended to. The later loops pair SuppliesList[j] with
            // row j+1, so they rely on the list starting with these rows in row order.
            printerDevice.SuppliesList ??= new List<Supply>();

            int i = 1;

            // Probes description rows 1, 2, 3 and so on. The loop ends at the first row whose read
            // throws or whose description is empty, so a gap in the row numbers hides every row
            // after it.
            while (true)
            {
                var supply = new Supply();

                var oidDescription = OidDescriptionInitial + i.ToString();

                try
                {
                    var descriptionSupply = SnmpHelper.GetResponse(oidDescription, printerDevice);

                    // The agent may return a plain string or an OctetString. The latter is
                    // converted with HexToString, and both paths apply the same character
                    // replacement.
                    if (descriptionSupply is string)
                    {
                        supply.Description = descriptionSupply.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (descriptionSupply is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (descriptionSupply as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString is not null)
                        {
                            supply.Description = HexToString(descriptionSupply);
                        }

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }

                }
                catch
                {
                    break;
                }

                //Verificar se supply esta vazio.
                if (supply.Description.Length == 0)
                {
                    break;
                }
                else
                {
                    // Rows 4 and 5 get " 1" and " 2" appended; for example, "Matt Black" at row 4
                    // becomes "Matt Black 1". The keyword pass at the end can turn that digit into
                    // "[K1]".
                    if (oidDescription.Equals(".1.3.6.1.2.1.43.11.1.1.6.1.4"))
                        supply.Description += " 1";

                    if (oidDescription.Equals(".1.3.6.1.2.1.43.11.1.1.6.1.5"))
                        supply.Description += " 2";

                    Statistic.AddSupply(printerDevice, supply);

                    i++;
                }
            }

            // Stores each supply's colorant index and the address of its description column, again
            // pairing position j with row j+1.
            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                var supply = printerDevice.SuppliesList[j];

                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OID_COLORANT_INDEX + Convert.ToString(j + 1), printerDevice);
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(j + 1);
            }

            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                var supply = printerDevice.SuppliesList[j];

                // An index of 0 leaves no colorant row to read. The colour is then chosen from
                // keywords such as black, negro, preto, ciano or amarelo in the description, and
                // unmatched descriptions get "NoApply". Any other index reads the colorant table
                // at that index.
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 ||
                        supply.Description.ToLower().Contains("negro") ||
                        supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 ||
                        supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 ||
                        supply.Description.ToLower().Contains("amarillo") ||
                        supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    try
                    {
                        var colorant = SnmpHelper.GetResponse(OID_COLORANT_VALUE + supply.ColorantIndex.ToString(), printerDevice);

                        supply.ColorantValue = colorant.ToString();
                    }
                    catch (Exception ex)
                    {
                        // A failed colorant read is only reported, so ColorantValue keeps its
                        // previous value and the loop moves on to the next supply.
                        Statistic.ShowErrorMessage($"Failed to get {supply.Description}'s colorant value from .1.3.6.1.2.1.43.12.1.1.4.1.", $"Exception: {ex}");
                    }
                }
            }

            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                var supply = printerDevice.SuppliesList[j];

                // Capacity, unit, type and level are read per row. A unit of 19 forces MaxCapacity
                // to -2 and sets StatusRemain straight from Level instead of through
                // CalcStatusSupply.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OID_CAPACITY + Convert.ToString(j + 1), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(OID_UNIT + Convert.ToString(j + 1), printerDevice);

                if (supply.Unit == 19)
                    supply.MaxCapacity = -2;

                // The raw integer is cast to SupplyType. The keyword pass below may overwrite it
                // for cartridges and waste containers.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OID_TYPE + Convert.ToString(j + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(OID_LEVEL + Convert.ToString(j + 1), printerDevice);

                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    supply.StatusRemain = supply.Level;
                }

                // For models whose name contains "series printer", StatusRemain is the raw Level,
                // replacing any value CalcStatusSupply produced.
                if (printerDevice.Model.ToLower().IndexOf("series printer") > -1)
                    supply.StatusRemain = supply.Level;
            }

            // Final keyword pass over every supply, in several languages. A cartridge match sets
            // InkCartridge and picks a colour with MaxCapacity -2, and a waste match sets
            // WasteTank with colorant NoApply. Supplies matching neither keep the values read over
            // SNMP.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("cartridge") ||
                    supply.Description.ToLower().Contains("cartucho") ||
                    supply.Description.ToLower().Contains("nabój") ||
                    supply.Description.ToLower().Contains("cartutx") ||
                    supply.Description.ToLower().Contains("cartouche ") ||
                    supply.Description.ToLower().Contains("cartuccia"))
                {
                    supply.Type = SupplyType.InkCartridge;

                    // Matte black is checked before plain black because its phrases contain black
                    // words: "negro mate" contains "negro" and "matsort" contains "sort". The else
                    // keeps a matte supply from also being labelled Black.
                    if (supply.Description.ToLower().Contains("mattblack") ||
                        supply.Description.ToLower().Contains("preto fosco") ||
                        supply.Description.ToLower().Contains("negro mate") ||
                        supply.Description.ToLower().Contains("matowa czerń") ||
                        supply.Description.ToLower().Contains("negre mate") ||
                        supply.Description.ToLower().Contains("matt svart") ||
                        supply.Description.ToLower().Contains("matsort") ||
                        supply.Description.ToLower().Contains("noir mat") ||
                        supply.Description.ToLower().Contains("nero opaco"))
                    {
                        supply.ColorantValue = "MatteBlack";

                        supply.MaxCapacity = -2;

                        // Replace changes every occurrence of the digit, so "Matt Black 1" becomes
                        // "Matt Black [K1]".
                        if (supply.Description.ToLower().Contains("1"))
                        {
                            supply.Description = supply.Description.Replace("1", "[K1]");
                        }

                        if (supply.Description.ToLower().Contains("2"))
                        {
                            supply.Description = supply.Description.Replace("2", "[K2]");
                        }
                    }
                    else if (supply.Description.ToLower().Contains("black") ||
                            supply.Description.ToLower().Contains("preto") ||
                            supply.Description.ToLower().Contains("negro") ||
                            supply.Description.ToLower().Contains("czarny") ||
                            supply.Description.ToLower().Contains("negre") ||
                            supply.Description.ToLower().Contains("svart") ||
                            supply.Description.ToLower().Contains("sort") ||
                            supply.Description.ToLower().Contains("noir") ||
                            supply.Description.ToLower().Contains("nero"))
                    {
                        supply.ColorantValue = "Black";

                        supply.MaxCapacity = -2;
                    }

                    // The colour checks below are separate ifs. A description matching several of
                    // them ends with the last match's ColorantValue, overwriting Black or
                    // MatteBlack too.
                    if (supply.Description.ToLower().Contains("cyan") ||
                        supply.Description.ToLower().Contains("ciano") ||
                        supply.Description.ToLower().Contains("cyjan") ||
                        supply.Description.ToLower().Contains("cian"))
                    {
                        supply.ColorantValue = "Cyan";
                        supply.MaxCapacity = -2;
                    }

                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";
                        supply.MaxCapacity = -2;
                    }

                    if (supply.Description.ToLower().Contains("yellow") ||
                        supply.Description.ToLower().Contains("amarelo") ||
                        supply.Description.ToLower().Contains("amarillo") ||
                        supply.Description.ToLower().Contains("żółty") ||
                        supply.Description.ToLower().Contains("groc") ||
                        supply.Description.ToLower().Contains("gul") ||
                        supply.Description.ToLower().Contains("jaune") ||
                        supply.Description.ToLower().Contains("giallo"))
                    {
                        supply.ColorantValue = "Yellow";
                        supply.MaxCapacity = -2;
                    }
                }
                else if (supply.Description.ToLower().Contains("waste") ||
                        supply.Description.ToLower().Contains("desperdício") ||
                        supply.Description.ToLower().Contains("marnotrawstwo") ||
                        supply.Description.ToLower().Contains("malbaratament") ||
                        supply.Description.ToLower().Contains("avfall") ||
                        supply.Description.ToLower().Contains("spild") ||
                        supply.Description.ToLower().Contains("déchets") ||
                        supply.Description.ToLower().Contains("sciupare"))
                {
                    supply.Type = SupplyType.WasteTank;

                    supply.ColorantValue = "NoApply";
                    supply.MaxCapacity = -2;
                }
            }
        }

        #endregion
    }
}
