/*
 * Reads one mono multifunction model using fixed capability flags, a two-part SNMP firmware string
 * and supply levels scraped from the device's supply web page. LoadSuppliesList runs the base
 * loader and fetches the supply page once. For the maintenance kit and then the drum, it cuts the
 * text from the part's label to the next "status", takes the table inside it and reads the first
 * width value. GetValueAtRigthOf extracts that number, and GetStatusPercent scales it to a
 * percentage in steps of ten. Each part is parsed in its own try, so a failure in one leaves the
 * other unaffected, and RicohSP4510DN reuses this loader for its own device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP4510SF : RicohStatistics
    {
        public RicohSP4510SF(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Fixed flags for this model: copier, fax, scan and duplex, but not color.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins the two parts as "System: " plus the first value, a "¬", then "NIB: " plus
                // the second value. Any exception returns an empty string rather than a partial
                // result.
                return "System: " + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString() + "¬" + "NIB: " +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base entries are added first, and the kit and drum entries found below are added
            // alongside them.
            base.LoadSuppliesList();

            var content = String.Empty;
            // This page is the source of both the maintenance kit and the drum readings.
            var _urlSupplies = "http://" + printerDevice.IpAddressResolved + "/web/guest/en/webprinter/supply.cgi";
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_urlSupplies}");
            var httpInspector = new HttpInspector(_urlSupplies);

            // A failed request is rethrown after the base loader has already run, so neither the
            // kit nor the drum is added.
            try
            {
                content = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }


            //kit

            try
            {
                var kit = content.ToLower().IndexOf("kit");
                // Everything from the first "kit" up to the next "status" is scanned for the last
                // table; the first "width" in it is taken as the level bar.
                var kitTable = content.Substring(kit, content.Length - kit);

                // If no "status" follows the label, IndexOf gives -1 and Substring throws, so no
                // kit entry is added.
                var status = kitTable.ToLower().IndexOf("status");
                var kitStatus = kitTable.Substring(0, status);

                var tableDataStart = kitStatus.ToLower().IndexOf("table class=");
                var tableDataEnds = kitStatus.ToLower().LastIndexOf("</table>");

                // The slice spans from the first table class attribute to the last closing table
                // tag before "status".
                var contentTableData = kitStatus.Substring(tableDataStart, tableDataEnds - tableDataStart);

                int statusWidth = 0;
                // When no width number is found, nothing is added and no exception is raised.
                if (GetValueAtRigthOf(contentTableData, "width", ref statusWidth))
                {
                    // The same percentage goes into both Level and StatusRemain.
                    var supply = new Supply()
                    {
                        MaxCapacity = -2,
                        Level = GetStatusPercent(statusWidth),
                        StatusRemain = GetStatusPercent(statusWidth),
                        Description = "Maintenance Kit",
                        Type = SupplyType.MaintenanceKit
                    };

                    Statistic.AddSupply(printerDevice, supply);
                };
            }
            catch
            {
                //sem supplies
            }


            //Drum

            try
            {

                var drum = 0;

                // The English page is recognised by the word "supplies"; if it is absent, the drum
                // is looked up under its Portuguese label.
                if (content.ToLower().IndexOf("supplies") > -1)
                {
                    // If this label is missing, drum is -1 and the Substring below throws, so no
                    // drum entry is added.
                    drum = content.ToLower().IndexOf("drum");
                }
                else
                {
                    drum = content.ToLower().IndexOf("tambor");
                }
                var drumTable = content.Substring(drum, content.Length - drum);

                var status = drumTable.ToLower().IndexOf("status");
                var drumStatus = drumTable.Substring(0, status);

                var tableDataStart = drumStatus.ToLower().IndexOf("table class=");
                var tableDataEnds = drumStatus.ToLower().LastIndexOf("</table>");

                var contentTableData = drumStatus.Substring(tableDataStart, tableDataEnds - tableDataStart);

                int statusWidth = 0;
                if (GetValueAtRigthOf(contentTableData, "width", ref statusWidth))
                {
                    // The drum entry is given a black colorant; the kit entry above has no
                    // colorant set here.
                    var supply = new Supply()
                    {
                        MaxCapacity = -2,
                        Level = GetStatusPercent(statusWidth),
                        StatusRemain = GetStatusPercent(statusWidth),
                        Description = "Drum Unit",
                        Type = SupplyType.Drum,
                        ColorantValue = "Black"
                    };

                    Statistic.AddSupply(printerDevice, supply);
                };
            }
            catch
            {
                //sem supplies
            }
        }

        /// <summary>
        /// Any width under 16 yields 0. The widths passed in come from digit runs, so they are
        /// never negative.
        /// </summary>
        private int GetStatusPercent(int statusWidth)
        {
            try
            {
                // Integer division to steps of ten. For example, a width of 160 gives 100 and 88
                // gives 50. Division by the constant 16 cannot throw, so -2 is never returned
                // here.
                return (statusWidth / 16) * 10;
            }
            catch (Exception)
            {
                return -2;
            }

        }

        /// <summary>
        /// Only the key is lower-cased and stripped of spaces; content is searched as given, so the
        /// match is case-sensitive on the content side. Returns true and sets value only when a
        /// whole digit run parses; otherwise value keeps whatever the caller passed in.
        /// </summary>
        private bool GetValueAtRigthOf(string content, string point, ref int value)
        {
            point = point.ToLower().Replace(" ", string.Empty);
            // Empty content throws, so the caller's catch drops that supply.
            if (string.IsNullOrEmpty(content))
                throw new NullReferenceException("Content is not set");

            if (content.Contains(point))
            {
                // Only the text after the first occurrence of the key is searched, and the number
                // may follow any non-digit characters, such as =".
                content = content.Substring(content.IndexOf(point) + point.Length);

                int startValuePos = -1;
                for (int i = 0; i < content.Length; i++)
                {
                    if (char.IsDigit(content[i]))
                    {
                        startValuePos = i;
                        break;
                    }
                }

                if (startValuePos >= 0)
                {
                    int charsPos = 0;
                    // Reads the first run of digits after the key. For example 'width="96"' gives
                    // 96; a run too long for an int fails TryParse and returns false.
                    while (((startValuePos + charsPos) < content.Length) && char.IsDigit(content[startValuePos + charsPos]))
                        charsPos++;
                    content = content.Substring(startValuePos, charsPos);

                    // startValuePos is reused here as the TryParse output.
                    if (int.TryParse(content, out startValuePos))
                    {
                        value = startValuePos;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
