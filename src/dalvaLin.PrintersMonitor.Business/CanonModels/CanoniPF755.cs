/*
 * Reads statistics for a Canon model much like the 6400s reader: serial number and firmware from
 * SNMP with no error handling, supplies from the base list relabelled by exact description, and
 * the total counter scraped from the device's web page. It differs in setting every supply's
 * MaxCapacity to -2 and the type of each recognised cartridge to Ink. It also gives waste entries
 * "NoApply" and renames matte black cartridges with a running [MBK n] tag in list order.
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
    public class CanoniPF755 : CanonStatistics
    {
        private string _urlDeviceStatistics;

        public CanoniPF755(PrinterDevice printerDevice)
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
            // SNMP failures propagate to the caller rather than producing an empty string.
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
            // Starts at 1 and grows with each matte black match, so the first two get [MBK1] and
            // [MBK2].
            int blackKitCount = 1;
            base.LoadSuppliesList();

            foreach (Supply sp in printerDevice.SuppliesList)
            {
                // Applied to every supply, including ones whose description matches none of the
                // checks below.
                sp.MaxCapacity = -2;
                if (sp.Description.ToLower().Equals("cyaninkcartridge"))
                {
                    sp.ColorantValue = "Cyan";
                    sp.Type = SupplyType.Ink;
                }

                if (sp.Description.ToLower().Equals("magentainkcartridge"))
                {
                    sp.ColorantValue = "Magenta";
                    sp.Type = SupplyType.Ink;
                }

                if (sp.Description.ToLower().Equals("yellowinkcartridge"))
                {
                    sp.ColorantValue = "Yellow";
                    sp.Type = SupplyType.Ink;
                }

                if (sp.Description.ToLower().Equals("mattblackinkcartridge"))
                {
                    sp.ColorantValue = "MatteBlack";
                    // The description is replaced with fixed casing whatever the device sent; the
                    // black check below cannot match the new text, since it compares with Equals.
                    sp.Description = "MattBlackInkCartridge [MBK" + blackKitCount.ToString() + "]";
                    sp.Type = SupplyType.Ink;
                    blackKitCount++;
                }

                if (sp.Description.ToLower().Equals("blackinkcartridge"))
                {
                    sp.ColorantValue = "Black";
                    sp.Type = SupplyType.Ink;
                }

                // Uses Contains, so any description with "waste" gets WasteTonerOrInk after the
                // exact colour checks.
                if (sp.Description.ToLower().Contains("waste"))
                {
                    sp.ColorantValue = "NoApply";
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

            // A failed download adds no counter. A successful one adds a TotalBW counter even when
            // no value follows the last "total", leaving Total as constructed.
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
