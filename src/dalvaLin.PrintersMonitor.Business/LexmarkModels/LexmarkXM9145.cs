/*
 * Adjusts the Lexmark base results for one model: capability flags are fixed values rather than
 * queried, and after the base class loads supplies the list is cleaned up and unresolved entries
 * are typed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXM9145 : LexmarkStatistics
    {
        /// <summary>
        /// Stores the device used by all overrides and logs which device is being read.
        /// </summary>
        public LexmarkXM9145(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // A serial of exactly "0" is cleared; only entries still marked ToBeParsed are
            // retyped, with any description containing "kit" (e.g. "Maintenance Kit") becoming Kit
            // and every other one, whatever it says, becoming AdfKit.
            foreach(var item in printerDevice.SuppliesList)
            {
                if(item.SerialNumber == "0")
                {
                    item.SerialNumber = "";
                }
                if(item.Type == SupplyType.ToBeParsed )
                {
                    if(item.Description.ToLower().Contains("kit"))
                    {
                        item.Type = SupplyType.Kit;
                    }
                    else
                    {
                        item.Type = SupplyType.AdfKit;
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
