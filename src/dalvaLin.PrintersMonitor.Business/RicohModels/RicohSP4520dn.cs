/*
 * Sets this model's fixed capability flags: no colour, no copier, duplex, fax and no scan. After
 * the base supplies load, it patches toner and drum entries, and it takes counters from the base
 * class unchanged. Only entries typed as toner cartridge or drum kit are touched, and every other
 * supply keeps the values the base load gave it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP4520dn : RicohStatistics
    {
        public RicohSP4520dn(PrinterDevice printerDevice)
        {
            // The device must be stored first, because the log line and every override read it.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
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
            printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply t in printerDevice.SuppliesList)
            {
                if (t.Type == SupplyType.TonerCartridge)
                {
                    // The same fixed OID is read for each toner entry, so if there are several
                    // toner cartridges they all receive one identical value.
                    t.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);
                    // Level gets the raw reading as is, not scaled by MaxCapacity.
                    t.Level = t.StatusRemain;
                }
                if (t.Type.Equals(SupplyType.DrumKit))
                {
                    t.ColorantValue = "NoApply";
                }
            }
        }
    }
}
