/*
 * Reads statistics for a colour model by running the base loaders and then overwriting selected
 * values with vendor OID readings. The existing copy counter gets its Mono, Color and Total from
 * vendor counter indexes. Each supply gets its StatusRemain from a vendor supply index chosen by
 * its colorant text. Capability flags are fixed constants, and the firmware comes from one vendor
 * OID, with a failed read giving an empty string.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC262DNw : RicohStatistics
    {
        public RicohSPC262DNw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Any failure reading the firmware OID returns an empty string rather than passing the
        /// exception on.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Capability flags are fixed for this model rather than read from the device: color and
        /// duplex are true, and copier, fax and scan are false.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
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
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the copy counter already created by the base loader is updated in place; if
            // there is none, no copy counter is added.
            foreach (var element in printerDevice.CountersList)
            {
                // Only ColorCopyCount is handled, and every other counter type passes through the
                // switch unchanged. Elements are edited but the list is not, so it is enumerated
                // directly without a copy.
                switch (element.Type)
                {
                    case dalvaLin.Monitor.Business.Counters.CounterType.ColorCopyCount:
                        // Mono, Color and Total each take their own vendor index (6, 5 and 4), so
                        // Total is whatever the device reports, not Mono plus Color. Every copy
                        // counter present gets the same three readings.
                        element.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.printerDevice);
                        element.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", this.printerDevice);
                        element.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", this.printerDevice);
                        break;
                }    
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            
            // No supply type is checked, so any entry whose colorant text holds a color name takes
            // a vendor reading, not only toner. Level stays as the base loader set it.
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Contains is used rather than exact match, so any colorant text holding a color
                // name takes that index; a name with two colors gets the value of the later check.
                if (supply.ColorantValue.ToLower().Contains("cyan"))
                {
                    // Index mapping follows the color order: cyan 1, magenta 2, yellow 3, black 4.
                    // Entries whose colorant holds none of these names keep the base StatusRemain.
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", this.printerDevice);
                }

                if (supply.ColorantValue.ToLower().Contains("magenta"))
                {                    
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", this.printerDevice);                    
                }

                if (supply.ColorantValue.ToLower().Contains("yellow"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", this.printerDevice);
                }

                if (supply.ColorantValue.ToLower().Contains("black"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", this.printerDevice);
                }
            }
        }
    }
}
