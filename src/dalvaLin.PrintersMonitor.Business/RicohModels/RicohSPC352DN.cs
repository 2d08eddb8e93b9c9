/*
 * Describes a colour printer model without copy, fax or scan functions, using SNMP for firmware
 * and the device's supply web page for drum, transfer and fuser wear. LoadSuppliesList keeps what
 * the base class found, fetches the page with the device's HTTP credentials, and picks English or
 * Portuguese markers depending on whether the word "supplies" appears. It then runs four
 * independent blocks, one per supply. Each block cuts a section between text markers, narrows it
 * to a table, and reads the first "width" number through GetValueAtRigthOf. GetStatusPercent turns
 * that width into a percentage, and the result is registered as a new Supply.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC352DN : RicohStatistics
    {
        public RicohSPC352DN(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// The fixed flags mark copier, fax and scan as false and colour and duplex as true,
        /// without querying the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printer.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printer.IsFax = false;
        }

        public override void GetIsColor()
        {
            printer.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printer.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printer.IsScan = false;
        }

        /// <summary>
        /// Neither SNMP read is guarded, so a failure propagates to the caller. The two values are
        /// joined with "¬", giving for example "A¬B".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            var firmwareConnectionService = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printer).ToString();
            var firmwareSystem = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printer).ToString();
            return firmwareConnectionService + "¬" + firmwareSystem;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            string html = string.Empty;
            // The page is requested with the credentials stored on the printer. A request failure
            // is rethrown below, before any supply is added.
            HttpInspector httpInspector = new HttpInspector($@"http://{printer.IpAddressResolved}/web/entry/br/webprinter/supply.cgi", printer.HttpCredential.UserName, printer.HttpCredential.Password);
            AgentSDK.Log.Debug($"{printer.Model} ({printer.IpAddressResolved}) using parser web supplies loader. Url: {httpInspector}");

            try
            {
                html = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }

            // Each of the four blocks has its own empty catch. A missing marker or a negative
            // Substring length skips only that supply and lets the later blocks run.
            try
            {
                int i = 0;
                int i1 = 0;
                string colorLable = "";

                // The presence of "supplies" selects the English markers, and any other page is
                // parsed with the Portuguese ones.
                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    i = html.ToLower().IndexOf("drum");
                    i1 = html.ToLower().IndexOf("others");
                    colorLable = "color";
                }
                else
                {//portugues
                    i = html.ToLower().IndexOf("tambor");
                    i1 = html.ToLower().IndexOf("outros");
                    colorLable = "cor";
                }
                // The drum section runs from the first drum marker to the first "others" marker.
                // The black drum is the part before the colour label.
                string sDrums = html.Substring(i, i1 - i);

                i1 = sDrums.ToLower().IndexOf(colorLable);

                string sDrumsC = sDrums.Substring(0, i1);

                i = sDrumsC.ToLower().IndexOf("table class=");
                int i2 = sDrumsC.ToLower().LastIndexOf("</table>");
                // The span runs from the first "table class=" to the last "</table>" of that part,
                // so the width search starts at the table markup.
                string sDrumK = sDrumsC.Substring(i, i2 - i);

                int width = 0;

                if (GetValueAtRigthOf(sDrumK, "width", ref width))
                {
                    Supply supply = new Supply();
                    // MaxCapacity and Level are set to -2. Only StatusRemain carries the value
                    // read from the page.
                    supply.MaxCapacity = -2;
                    supply.Level = -2;
                    supply.StatusRemain = GetStatusPercent(width);
                    supply.Description = "Drum Black";
                    supply.ColorantValue = "Black";
                    supply.Type = SupplyType.PrintUnit;
                    Statistic.AddSupply(printer, supply);
                }
            }
            catch { }
            try
            {
                int i = 0;
                int i1 = 0;

                string colorLable = "";
                string colorLable1 = "";

                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    i = html.ToLower().IndexOf("drum");
                    i1 = html.ToLower().IndexOf("others");
                    colorLable = "color";
                    colorLable1 = "others";
                }
                else
                {//portugues
                    i = html.ToLower().IndexOf("tambor");
                    i1 = html.ToLower().IndexOf("outros");
                    colorLable = "cor";
                    colorLable1 = "outros";
                }
                // Unlike the black-drum block, this section runs to the end of the page. The
                // colour drum is then cut between the colour label and the "others" or "outros"
                // label.
                string sDrums = html.Substring(i, html.Length - i);

                i = sDrums.ToLower().IndexOf(colorLable);
                i1 = sDrums.ToLower().IndexOf(colorLable1);

                string sDrumsK = sDrums.Substring(i, i1 - i);

                i = sDrumsK.ToLower().IndexOf("table class=");
                int i2 = sDrumsK.ToLower().LastIndexOf("</table>");
                string sDrumC = sDrumsK.Substring(i, i2 - i);

                int width = 0;

                if (GetValueAtRigthOf(sDrumC, "width", ref width))
                {
                    Supply supply = new Supply();
                    supply.MaxCapacity = -2;
                    supply.Level = -2;
                    supply.StatusRemain = GetStatusPercent(width);
                    supply.Description = "Drum Color";
                    supply.Type = SupplyType.PrintUnit;
                    supply.ColorantValue = "NoApply";
                    Statistic.AddSupply(printer, supply);
                }
            }
            catch { }

            try
            {
                int i = 0;
                int i1 = 0;
                string sColor = "";
                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    i = html.ToLower().IndexOf("others");
                    i1 = html.ToLower().LastIndexOf("status");
                    sColor = "fuser";
                }
                else
                {//portugues
                    i = html.ToLower().IndexOf("outros");
                    i1 = html.ToLower().LastIndexOf("status");
                    sColor = "fusor";
                }

                // The transfer unit sits between the "others" marker and the last "status" on the
                // page, in the part before the fuser label.
                string sFusor = html.Substring(i, i1 - i);
                i1 = sFusor.ToLower().IndexOf(sColor);

                string sFusorU = sFusor.Substring(0, i1);
                i = sFusorU.ToLower().IndexOf("table class=");

                int i2 = sFusorU.ToLower().LastIndexOf("</table>");
                string s = sFusorU.Substring(i, i2 - i);

                int width = 0;

                if (GetValueAtRigthOf(s, "width", ref width))
                {
                    Supply supply = new Supply();
                    supply.MaxCapacity = -2;
                    supply.Level = -2;
                    supply.StatusRemain = GetStatusPercent(width);
                    supply.Description = "Intermediate Transfer Unit";
                    supply.Type = SupplyType.Transferer;
                    supply.ColorantValue = "NoApply";
                    Statistic.AddSupply(printer, supply);
                }
            }
            catch { }

            try
            {
                int i = 0;
                int i1 = 0;
                string sColor = "";
                string sColor1 = "";
                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    i = html.ToLower().IndexOf("others");
                    i1 = html.ToLower().LastIndexOf("status");
                    sColor = "fuser";
                    sColor1 = "toner";
                }
                else
                {//portugues
                    i = html.ToLower().IndexOf("outros");
                    i1 = html.ToLower().LastIndexOf("status");
                    sColor = "fusor";
                    sColor1 = "toner";
                }

                // The fuser table is cut from the fuser label to the last "toner" inside the same
                // others-to-status section.
                string sFusor = html.Substring(i, i1 - i);

                i = sFusor.ToLower().IndexOf(sColor);
                i1 = sFusor.ToLower().LastIndexOf(sColor1);

                string sFusorU = sFusor.Substring(i, i1 - i);

                i = sFusorU.ToLower().IndexOf("table class=");

                int i2 = sFusorU.ToLower().LastIndexOf("</table>");
                string s = sFusorU.Substring(i, i2 - i);

                int width = 0;

                if (GetValueAtRigthOf(s, "width", ref width))
                {
                    Supply supply = new Supply();
                    supply.MaxCapacity = -2;
                    supply.Level = -2;
                    supply.StatusRemain = GetStatusPercent(width);
                    supply.Description = "Fuser Unit";
                    supply.Type = SupplyType.Fuser;
                    supply.ColorantValue = "NoApply";
                    Statistic.AddSupply(printer, supply);
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses integer division, so the result truncates. A width of 162 gives 100, 81 gives 50,
        /// and 100 gives 61 (10000 / 162 = 61.7).
        /// </summary>
        private int GetStatusPercent(int statusWidth)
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
        /// Returns the first run of digits found anywhere after the first occurrence of point, and
        /// leaves value untouched when it returns false. For `&lt;td width="81"&gt;` the text after
        /// "width" is `="81"&gt;`, the first digit is at index 2, and the run "81" yields 81.
        /// </summary>
        private bool GetValueAtRigthOf(string content, string point, ref int value)
        {
            // Only point is lowercased and stripped of spaces. Content is matched as-is, so an
            // uppercase "WIDTH" in the page is not found.
            point = point.ToLower().Replace(" ", string.Empty);

            if (string.IsNullOrEmpty(content))
            {
                // Callers wrap this method in empty catches, so this exception only skips the
                // current supply.
                throw new HtmlContentNullException("Content is not set");
            }

            if (content.Contains(point))
            {
                content = content.Substring((content.IndexOf(point) + point.Length));

                int i = -1;
                for (int j = 0; j < content.Length; j++)
                {
                    if (char.IsDigit(content[j]))
                    {
                        i = j;
                        break;
                    }
                }

                if (i >= 0)
                {
                    int length = 0;

                    while (((i + length) < content.Length) && char.IsDigit(content[i + length]))
                    {
                        length++;
                    }

                    content = content.Substring(i, length);

                    // A digit run too large for an int fails TryParse, and the method then returns
                    // false instead of throwing.
                    if (int.TryParse(content, out i))
                    {
                        value = i;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
