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
            bx = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        
        public override void GetIsCopier() => bx.IsCopier = true;
        
        public override void GetIsDuplex() => bx.IsDuplex = true;
        
        public override void GetIsColor() => bx.IsColor = true;
        
        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsScan() => bx.IsScan = true;
        
        /// <summary>
        /// The embedded part is read directly from its OID instead of through the base method; any
        /// failure returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                string controller = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", bx).ToString();
                string embedded = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", bx).ToString();
                return controller + "¬" + embedded;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            
            // Only the first IndexBiS counter has its Mono and Color set to zero; Total keeps the
            // base value.
            foreach (var counter in bx.CountersList)
            {
                if (counter.Type == CounterType.IndexBiS)
                {
                    counter.Mono = counter.Color = 0;
                    break;
                }
            }
        }        
        
    }
}
