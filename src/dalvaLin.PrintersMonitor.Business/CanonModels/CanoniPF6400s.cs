/*
 * Collects statistics for one Canon model on top of CanonStatistics. The serial number and
 * firmware come from single SNMP reads. Supplies come from the base list and are then relabelled
 * by their description, and the total counter is scraped from the device's web page. The
 * constructor builds that page URL from IpAddressResolved, so the address must be resolved before
 * the object is created. Counters are loaded by the base class first, and the scraped counter is
 * added after them.
 */
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.Monitor.Business;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Events;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPF6400s : CanonStatistics
    {
        /// <summary>
        /// Built once in the constructor and read only by LoadCountersList, so a later change of
        /// the device address is not reflected here.
        /// </summary>
        private string _urlDeviceStatistics;

        public CanoniPF6400s(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlDeviceStatistics = "http://" + this.printerDevice.IpAddressResolved + "/pages/_equpadm.htm";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// 1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1
        /// </summary>
        public override string GetSerialNumber()
        {
            // There is no try/catch here, so an SNMP failure propagates to the caller instead of
            // producing an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();
        }
        
        /// <summary>
        /// 1.3.6.1.4.1.1602.1.3.1.1.1.5.1
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.3.1.1.1.5.1", printerDevice).ToString();
        }       

        public override void LoadSuppliesList()
        {
            // Runs first because the loop below only relabels the entries the base call left in
            // SuppliesList; it adds and removes none.
            base.LoadSuppliesList();
            
            foreach (Supply sp in printerDevice.SuppliesList)
            {
                // Matches are exact after lowercasing, so "GrayInkCartridge" matches but "Gray Ink
                // Cartridge" does not, and "mattblackinkcartridge" never also hits the black
                // check; descriptions matching nothing keep their base values.
                if (sp.Description.ToLower().Equals("grayinkcartridge"))
                {
                    sp.ColorantValue = "Gray";
                    sp.Type = SupplyType.InkCartridge;
                }

                if (sp.Description.ToLower().Equals("mattblackinkcartridge"))
                {
                    sp.ColorantValue = "MatteBlack";
                    sp.Type = SupplyType.InkCartridge;
                }

                if (sp.Description.ToLower().Equals("lightcyaninkcartridge"))
                {
                    sp.ColorantValue = "LightCyan";
                    sp.Type = SupplyType.InkCartridge;
                }

                if (sp.Description.ToLower().Equals("yellowinkcartridge"))
                {
                    sp.ColorantValue = "Yellow";
                    sp.Type = SupplyType.InkCartridge;
                }

                if (sp.Description.ToLower().Equals("cyaninkcartridge"))
                {
                    sp.ColorantValue = "Cyan";
                    sp.Type = SupplyType.InkCartridge;
                }

                if (sp.Description.ToLower().Equals("magentainkcartridge"))
                {
                    sp.ColorantValue = "Magenta";
                    sp.Type = SupplyType.InkCartridge;
                }

                if (sp.Description.ToLower().Equals("lightmagentainkcartridge"))
                {
                    sp.ColorantValue = "LightMagenta";
                    sp.Type = SupplyType.InkCartridge;
                }

                if (sp.Description.ToLower().Equals("blackinkcartridge"))
                {
                    sp.ColorantValue = "Black";
                    sp.Type = SupplyType.InkCartridge;
                }
                
                // Uses Contains rather than Equals and only changes Type, so a waste entry keeps
                // whatever ColorantValue it already had.
                if (sp.Description.ToLower().Contains("waste"))
                {
                    sp.Type = SupplyType.WasteTonerOrInk;
                }
            }            
        }
        
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader Total counter. Url: {_urlDeviceStatistics}");
            HtmlHelper htmlHelperTool = new HtmlHelper();
            bool result;
            try
            {
                result = htmlHelperTool.Download(_urlDeviceStatistics, true);
            }
            catch
            {
                throw;
            }

            // A failed download adds no counter at all. A successful one always adds a TotalBW
            // counter, with Total left as constructed when no value follows the last "total" on
            // the page.
            if (result)
            {
                Counter tmpCounter = new Counter(CounterType.TotalBW);

                if (htmlHelperTool.GetValueAtRigthOfLastIndex("total"))
                {
                    tmpCounter.Total = htmlHelperTool.ValueBuffer;
                }

                Statistic.AddCounter(printerDevice, tmpCounter);
            }
        }
    }
}
