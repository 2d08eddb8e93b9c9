/*
 * Gathers status for one colour Ricoh model: fixed capability flags, a longer firmware string,
 * extra SNMP counters, and drum, transfer-unit and fuser levels read from the printer's supply web
 * page. Counters and supplies start from the RicohStatistics results and are appended through
 * Statistic. Supply parsing fetches the page once and then runs four independent blocks. Each
 * block cuts a slice of the HTML between landmark words, finds a table, reads the first number
 * after "width" and scales it to a percent. A block that fails adds nothing and does not stop the
 * others.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC842DN : RicohStatistics
    {
        public RicohSPC842DN(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// The base version is extended with two more SNMP values, each preceded by "¬", giving the
        /// form base¬first¬second.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string thisVersion = base.GetFirmwareVersion();
            thisVersion += "¬" + Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.20.1.2.1.1.2", printerDevice).ToString();
            thisVersion += "¬" + SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.5", printerDevice).ToString();
            return thisVersion;
        }
        /// <summary>
        /// First the base counters and the extra colour-print counter are added. Then the first
        /// counter in CountersList typed HighCapacity, if there is one, is retyped to
        /// HighCapacityPrint and the method returns, so any later HighCapacity entries stay
        /// unchanged.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            Counter counter = new Counter(CounterType.ColorPrint);
            counter.Total = Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            foreach (var item in printerDevice.CountersList)
            {
                if (item.Type == Monitor.Business.Counters.CounterType.HighCapacity)
                {
                    item.Type = Monitor.Business.Counters.CounterType.HighCapacityPrint;
                    return;
                }
            }
        }
        /// <summary>
        /// The capability getters ignore the device and report fixed values: not a copier, fax or
        /// scanner, but colour and duplex capable.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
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
            printerDevice.IsScan = false;
        }
        /// <summary>
        /// The page request uses the device's HTTP credentials. Any failure in RequestHTML
        /// propagates to the caller, so no web-based supply is added. Searches run on lowercased
        /// copies of the page, but the positions they find are used to slice the original string.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            string allHTML = string.Empty;
            HttpInspector http = new HttpInspector("http://" +
                                  printerDevice.IpAddressResolved +
                                  "/web/entry/br/webprinter/supply.cgi", printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {http}");
            try
            {
                allHTML = http.RequestHTML();
            }
            catch (Exception)
            {

                throw;
            }
            /// DRUM BLACK
            try
            {
                int indexInitital = 0;
                int indexFinal = 0;
                string searchValue = "";
                // The label set is chosen by whether "supplies" appears anywhere in the page;
                // otherwise the alternative labels "tambor", "outros" and "cor" are used. The drum
                // section runs from the first drum label to the first others label. The black drum
                // is the part of that section before the first colour word.
                if (allHTML.ToLower().IndexOf("supplies") > -1)
                {
                    indexInitital = allHTML.ToLower().IndexOf("drum");
                    indexFinal = allHTML.ToLower().IndexOf("others");
                    searchValue = "color";
                }
                else
                {
                    indexInitital = allHTML.ToLower().IndexOf("tambor");
                    indexFinal = allHTML.ToLower().IndexOf("outros");
                    searchValue = "cor";
                }


                string content = allHTML.Substring(indexInitital, indexFinal - indexInitital);
                indexFinal = content.ToLower().IndexOf(searchValue);
                string drumBlack = content.Substring(0, indexFinal);
                // The table runs from the first "table class=" to the last "</table>" in the
                // slice. If any label or marker is missing, IndexOf gives -1, Substring throws,
                // and the empty catch skips this supply.
                indexInitital = drumBlack.ToLower().IndexOf("table class=");
                int lastPoint = drumBlack.ToLower().LastIndexOf("</table>");
                string drumBlakTable = drumBlack.Substring(indexInitital, lastPoint - indexInitital);

                int value = 0;
                if (GetValueAtRigthOf(drumBlakTable, "width", ref value))
                {
                    Supply supplyItemDrumBlack = new Supply();
                    // MaxCapacity and Level are both set to -2, and the remaining amount is
                    // recorded only in StatusRemain as a percent.
                    supplyItemDrumBlack.MaxCapacity = -2;
                    supplyItemDrumBlack.Level = -2;
                    supplyItemDrumBlack.StatusRemain = GetStatusPercent(value);
                    supplyItemDrumBlack.Description = "Drum Black";
                    supplyItemDrumBlack.ColorantValue = "Black";
                    supplyItemDrumBlack.Type = Monitor.Business.Supplies.SupplyType.Drum;
                    Statistic.AddSupply(printerDevice, supplyItemDrumBlack);
                }
            }
            catch
            {

            }
            /// DRUM COLOR
            try
            {
                int indexInitital = 0;
                int indexFinal = 0;
                string searchValue = "";
                string searchStopValue = "";
                if (allHTML.ToLower().IndexOf("supplies") > -1)
                {
                    indexInitital = allHTML.ToLower().IndexOf("drum");
                    indexFinal = allHTML.ToLower().IndexOf("others");
                    searchValue = "color";
                    searchStopValue = "others";
                }
                else
                {
                    indexInitital = allHTML.ToLower().IndexOf("tambor");
                    indexFinal = allHTML.ToLower().IndexOf("outros");
                    searchValue = "cor";
                    searchStopValue = "outros";
                }
                // Unlike the black drum, this slice starts at the drum label and runs to the end
                // of the page. It is then narrowed from the first colour word to the first others
                // label inside that remainder.
                string drumColorGreen = allHTML.Substring(indexInitital, allHTML.Length - indexInitital);
                indexInitital = drumColorGreen.ToLower().IndexOf(searchValue);
                indexFinal = drumColorGreen.ToLower().IndexOf(searchStopValue);
                string content = drumColorGreen.Substring(indexInitital, indexFinal - indexInitital);
                indexInitital = content.ToLower().IndexOf("table class=");
                int lastPoint = content.ToLower().LastIndexOf("</table>");
                string drumColorTable = content.Substring(indexInitital, lastPoint - indexInitital);

                int value = 0;
                if (GetValueAtRigthOf(drumColorTable, "width", ref value))
                {
                    Supply supplyItemDrumColor = new Supply();
                    supplyItemDrumColor.MaxCapacity = -2;
                    supplyItemDrumColor.Level = -2;
                    supplyItemDrumColor.StatusRemain = GetStatusPercent(value);
                    supplyItemDrumColor.Description = "Drum Color";
                    supplyItemDrumColor.Type = Monitor.Business.Supplies.SupplyType.Drum;
                    supplyItemDrumColor.ColorantValue = "NoApply";
                    Statistic.AddSupply(printerDevice, supplyItemDrumColor);
                }
            }
            catch
            {

            }
            /// INTERMEDIATE TRANSFER UNIT
            try
            {
                int indexInitital = 0;
                int indexFinal = 0;
                string searchValue = "";
                if (allHTML.ToLower().IndexOf("supplies") > -1)
                {
                    // The transfer unit comes from the section between the first others label and
                    // the last "status" on the page. It takes the part of that section before the
                    // first fuser label.
                    indexInitital = allHTML.ToLower().IndexOf("others");
                    indexFinal = allHTML.ToLower().LastIndexOf("status");
                    searchValue = "fuser";
                }
                else
                {
                    indexInitital = allHTML.ToLower().IndexOf("outros");
                    indexFinal = allHTML.ToLower().LastIndexOf("status");
                    searchValue = "fusor";
                }
                string content = allHTML.Substring(indexInitital, indexFinal - indexInitital);
                indexFinal = content.ToLower().IndexOf(searchValue);
                string intermediateTransferUnit = content.Substring(0, indexFinal);
                indexInitital = intermediateTransferUnit.ToLower().IndexOf("table class=");
                int lastPoint = intermediateTransferUnit.ToLower().LastIndexOf("</table>");
                string intermediateTransferUnitTable = intermediateTransferUnit.Substring(indexInitital, lastPoint - indexInitital);

                int value = 0;
                if (GetValueAtRigthOf(intermediateTransferUnitTable, "width", ref value))
                {
                    Supply supplyItemIntermediateTransferUnit = new Supply();
                    supplyItemIntermediateTransferUnit.MaxCapacity = -2;
                    supplyItemIntermediateTransferUnit.Level = -2;
                    supplyItemIntermediateTransferUnit.StatusRemain = GetStatusPercent(value);
                    supplyItemIntermediateTransferUnit.Description = "Intermediate Transfer Unit";
                    supplyItemIntermediateTransferUnit.Type = Monitor.Business.Supplies.SupplyType.IntermediateTransferUnit;
                    supplyItemIntermediateTransferUnit.ColorantValue = "NoApply";
                    Statistic.AddSupply(printerDevice, supplyItemIntermediateTransferUnit);
                }
            }
            catch
            {

            }
            /// FUSER
            try
            {
                int indexInitital = 0;
                int indexFinal = 0;
                string searchFuser = "";
                string searchToner = "";
                if (allHTML.ToLower().IndexOf("supplies") > -1)
                {
                    indexInitital = allHTML.ToLower().IndexOf("others");
                    indexFinal = allHTML.ToLower().LastIndexOf("status");
                    searchFuser = "fuser";
                    searchToner = "toner";
                }
                else
                {
                    indexInitital = allHTML.ToLower().IndexOf("outros");
                    indexFinal = allHTML.ToLower().LastIndexOf("status");
                    searchFuser = "fusor";
                    searchToner = "toner";
                }
                // The fuser slice runs from the first fuser label to the last "toner" in the same
                // section. The toner word is the same in both label sets.
                string content = allHTML.Substring(indexInitital, indexFinal - indexInitital);
                indexInitital = content.ToLower().IndexOf(searchFuser);
                indexFinal = content.ToLower().LastIndexOf(searchToner);
                string fuser = content.Substring(indexInitital, indexFinal - indexInitital);
                indexInitital = fuser.ToLower().IndexOf("table class=");
                int lastPoint = fuser.ToLower().LastIndexOf("</table>");
                string fuserTable = fuser.Substring(indexInitital, lastPoint - indexInitital);

                int value = 0;
                if (GetValueAtRigthOf(fuserTable, "width", ref value))
                {
                    Supply supplyItemFuser = new Supply();
                    supplyItemFuser.MaxCapacity = -2;
                    supplyItemFuser.Level = -2;
                    supplyItemFuser.StatusRemain = GetStatusPercent(value);
                    supplyItemFuser.Description = "Fuser Unit";
                    supplyItemFuser.Type = Monitor.Business.Supplies.SupplyType.FuserUnit;
                    supplyItemFuser.ColorantValue = "NoApply";
                    Statistic.AddSupply(printerDevice, supplyItemFuser);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Scales a bar width to a percent with integer division, which truncates. A width of 81
        /// gives 8100 / 162 = 50, 162 gives 100, and 100 gives 61. Widths above 162 give more than
        /// 100.
        /// </summary>
        int GetStatusPercent(int statusWidth)
        {
            try
            {
                return (statusWidth * 100) / 162;
            }
            catch (Exception)
            {
                return -2;
            }
        }
        /// <summary>
        /// Finds the first occurrence of point, skips to the first digit after it and parses the
        /// unbroken run of digits. For a table holding style="width:81px", the text after "width"
        /// is ":81px", the first digit is at index 1, the run is "81" and value becomes 81. It
        /// returns false and leaves value unchanged when point is absent, no digit follows, or the
        /// run is too large for an int. Empty or null content throws NullReferenceException. Point
        /// is lowercased and stripped of spaces, but content is not, so the match is case-sensitive
        /// on content.
        /// </summary>
        bool GetValueAtRigthOf(string content, string point, ref int value)
        {
            point = point.ToLower().Replace(" ", string.Empty);
            if (string.IsNullOrEmpty(content))
                throw new NullReferenceException("Content is not set");

            if (content.Contains(point))
            {
                content = content.Substring(content.IndexOf(point) + point.Length);
                int initialOfDigit = -1;
                for (int i = 0; i < content.Length; i++)
                {
                    if (char.IsDigit(content[i]))
                    {
                        initialOfDigit = i;
                        break;
                    }
                }

                if (initialOfDigit >= 0)
                {
                    int pos = 0;
                    while (pos + initialOfDigit < content.Length && char.IsDigit(content[pos + initialOfDigit]))
                        pos++;

                    content = content.Substring(initialOfDigit, pos);
                    if (int.TryParse(content, out initialOfDigit))
                    {
                        value = initialOfDigit;

                        return true;
                    }
                }
            }
            return false;
        }
    }
}
