/*
 * Reads a printer's counters and supplies through the inherited Lexmark loaders, then corrects the
 * supply found under "main" using the device's supplies web page. LoadSuppliesList runs the base
 * load first and passes the list to OnSuppliesReceived; SetSupplies then writes the remaining
 * percentage and a derived level onto that supply.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkT630 : LexmarkStatistics, ILexmarkSupplySetter
    {
        public LexmarkT630(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList() =>
            base.LoadCountersList();

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            var modifiedSupplies = OnSuppliesReceived(printerDevice.SuppliesList);
            printerDevice.SuppliesList = modifiedSupplies;
        }
        /// <summary>
        /// Downloads the printer/supplies page over http from the resolved address; the same list
        /// is returned, changed in place when the download succeeds and unchanged otherwise.
        /// </summary>
        public List<Supply> OnSuppliesReceived(List<Supply> supplies)
        {
            HtmlHelper parser = new();

            UriBuilder webpage = new()
            {
                Host = printerDevice.IpAddressResolved,
                Scheme = "http",
                Path = "printer/supplies"
            };

            HtmlHelper.SetAllowUnsafeHeaderParsing(true);
            var download = parser.Download(webpage.Uri);

            if (download) SetSupplies(parser, supplies);

            return supplies;
        }


        public void SetSupplies(HtmlHelper parser, List<Supply> supplies)
        {
            var negroSupply = LexmarkWebWrapper.GetTarget(supplies, "main");

            // GetTarget may return null, and the label must be found on the page before
            // ValueBuffer is read.
            if (negroSupply is not null && parser.GetValueAtRigthOf("Vida restante"))
            {
                negroSupply.StatusRemain = parser.ValueBuffer;
                // Level is the remaining percentage of MaxCapacity: with MaxCapacity at 20000 and
                // 35 remaining, Level becomes 7000.
                negroSupply.Level = negroSupply.MaxCapacity * negroSupply.StatusRemain / 100;
            }
        }
    }
}
