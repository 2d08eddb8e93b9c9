using System;
using System.Collections.Generic;
using System.Diagnostics;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Description of MFC8510DN.
    /// </summary>
    public class MFC8510DN : BrotherStatistics
    {
        /// <summary>
        /// Constructor to object printer of the class MFC8510DN
        /// </summary>
        /// <param name="printerDevice"></param>
        public MFC8510DN(PrinterDevice printerDevice)
        {
            // The constructor only stores the device and logs it. Capabilities below are fixed per
            // model, not read from the device.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Copier feature
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Fax feature
        /// </summary>
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Color feature
        /// </summary>
        public override void GetIsColor()
        {
            // This model is mono, so IsColor is set to false.
            this.printerDevice.IsColor = false;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Duplex feature
        /// </summary>
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Scan feature
        /// </summary>

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }//End Method       

        /// <summary>
        /// Reuses the HL5340D supplies loader, then removes the entries this model does not report.
        /// </summary>
        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug(printerDevice.Model + " using HL5340D's supplies loader");
            // The HL5340D instance shares this printerDevice, so its loader fills
            // this.printerDevice.SuppliesList directly.
            new HL5340D(this.printerDevice).LoadSuppliesList();

            foreach (var o in this.printerDevice.SuppliesList)
            {
                // Matching is a lower-case substring test. Only the first match is removed.
                if (o.Description.ToLower().IndexOf("toner/ink") > -1)
                {
                    this.printerDevice.SuppliesList.Remove(o);
                    // The break ends enumeration right after Remove, because a List enumerator
                    // cannot continue once the list changes. The filters below each need their own
                    // pass for this reason.
                    break;
                }
            }

            foreach (var o in this.printerDevice.SuppliesList)
            {
                if (o.Description.ToLower().IndexOf("fuser unit") > -1)
                {
                    this.printerDevice.SuppliesList.Remove(o);
                    break;
                }
            }

            foreach (var o in this.printerDevice.SuppliesList)
            {
                if (o.Description.ToLower().IndexOf("laser unit") > -1)
                {
                    this.printerDevice.SuppliesList.Remove(o);
                    break;
                }
            }
        }

        /// <summary>
        /// Keeps the base counters but zeroes the mono/colour split of TotalPages, leaving only its
        /// Total.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var counter in this.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPages)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
    }
}//End Namespace
