/*
 * Adapts a monochrome model with constant capability flags and the same firmware composition as
 * the other models built on base firmware. Supply loading differs: after the base fills the list,
 * only the first toner entry gets a new StatusRemain reading.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP2555 : RicohStatistics
    {

        public RicohMP2555(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Every capability flag is a constant: copier, duplex, fax and scan true, color false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// A failure in this read or in base.GetFirmwareVersion makes the result an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString()
                + "¬" + base.GetFirmwareVersion();
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The loop stops at the first toner entry, so any later toner entries keep the values
            // the base gave them.
            foreach (Supply sup in printerDevice.SuppliesList)
            {
                if (sup.Type.Equals(SupplyType.Toner))
                {
                    // Only StatusRemain is replaced. Level keeps the base value, unlike the other
                    // models that set both.
                    sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                    return;
                }
            }
        }

    }
}
