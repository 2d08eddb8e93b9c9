/*
 * Reads statistics for a colour model. The capability flags are fixed constants, and the firmware
 * comes from one vendor OID. Each loader runs the base version first and then adjusts what it
 * built. Toner StatusRemain is overwritten from vendor supply indexes chosen by colorant. The base
 * copy counter is swapped for one read from vendor counter indexes.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
	public class RicohSPC252DN : RicohStatistics
	{
        public RicohSPC252DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are fixed for this model rather than read from the device: copier, fax
        /// and scan are false, and color and duplex are true.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }        

        /// <summary>
        /// The main firmware OID is read and converted with ToString; any exception from the read
        /// is not caught here and reaches the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
                        
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Only toner entries are adjusted; drum kits and other supply types keep the
                // values the base loader set, and Level is never touched here.
                if (supply.Type.Equals(SupplyType.TonerCartridge))
                {                    
                    // Colorant names must match exactly, ignoring case; a name such as "cyan
                    // toner" gets no vendor reading.
                    if (supply.ColorantValue.ToLower().Equals("cyan"))
                    {
                        // Each colorant maps to a fixed vendor index: cyan 1, magenta 2, yellow 3,
                        // black 4. The reading replaces StatusRemain only.
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", this.printerDevice);
                    }

                    if (supply.ColorantValue.ToLower().Equals("magenta"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", this.printerDevice);                        
                    }

                    if (supply.ColorantValue.ToLower().Equals("yellow"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", this.printerDevice);                       
                    }

                    if (supply.ColorantValue.ToLower().Equals("black"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", this.printerDevice);                      
                    }
                }                
            }
        }    

        /// <summary>
        /// The base loader runs first so that its copy counter already exists to be found and
        /// replaced below.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The list is copied with ToList so removing an entry does not change the collection
            // being looped over.
            foreach (var print in printerDevice.CountersList.ToList())
            {
                if (print.Type.Equals(CounterType.ColorCopyCount))
                {
                    printerDevice.CountersList.Remove(print);
                    // Only the first copy counter from the base loader is removed before the
                    // vendor-read one is added.
                    break;
                }
            }

            // Total, Color and Mono come from three separate indexes, so Total is not computed as
            // their sum.
            Counter pageCount = new Counter(CounterType.ColorCopyCount)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice)
            };
            // The vendor-read copy counter is added whether or not the loop found and removed a
            // base one.
            Statistic.AddCounter(printerDevice, pageCount);
        }

    }
}
