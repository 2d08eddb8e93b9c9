/*
 * Reports a Ricoh model that is always flagged as copier, duplex, colour, fax and scanner,
 * whatever the device answers. It reads counters and supplies through the inherited
 * RicohStatistics logic, then adjusts one counter. It builds the firmware string from two SNMP
 * values. The constructor stores the device that every override then reads and updates.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPROC5210S : RicohStatistics
    {
        public RicohPROC5210S(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        
        public override void GetIsColor() => printerDevice.IsColor = true;
        
        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;
        
        public override string GetFirmwareVersion()
        {
            try
            {
                // The two firmware parts are joined with "¬" so that they can be split apart again
                // later. For example, "A" and "B" give "A¬B".
                string controller = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
                string embedded = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
                return controller + "¬" + embedded;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // The base class fills CountersList first, and the loop below depends on it already
            // being populated.
            base.LoadCountersList();
            
            foreach (var counter in printerDevice.CountersList)
            {
                // Only the first IndexBiS counter found has its Mono and Color set to zero,
                // because of the break. Its Total keeps the value the base class gave it.
                if (counter.Type == CounterType.IndexBiS)
                {
                    counter.Mono = counter.Color = 0;
                    break;
                }
            }
        }        
        
    }
}
