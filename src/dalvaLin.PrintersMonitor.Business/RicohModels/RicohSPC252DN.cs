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
            bx = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = false;
        }

        public override void GetIsFax()
        {
            bx.IsFax = false;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = false;
        }        

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", bx).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
                        
            foreach (Supply supply in bx.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.TonerCartridge))
                {                    
                    // Colorant names must match exactly, ignoring case; a name such as "cyan
                    // toner" gets no vendor reading.
                    if (supply.ColorantValue.ToLower().Equals("cyan"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", this.bx);
                    }

                    if (supply.ColorantValue.ToLower().Equals("magenta"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", this.bx);                        
                    }

                    if (supply.ColorantValue.ToLower().Equals("yellow"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", this.bx);                       
                    }

                    if (supply.ColorantValue.ToLower().Equals("black"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", this.bx);                      
                    }
                }                
            }
        }    

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The list is copied with ToList so removing an entry does not change the collection
            // being looped over.
            foreach (var print in bx.CountersList.ToList())
            {
                if (print.Type.Equals(CounterType.ColorCopyCount))
                {
                    bx.CountersList.Remove(print);
                    // Only the first copy counter from the base loader is removed before the
                    // vendor-read one is added.
                    break;
                }
            }

            // Total, Color and Mono come from three separate indexes, so Total is not computed as
            // their sum.
            Counter pageCount = new Counter(CounterType.ColorCopyCount)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", bx),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", bx)
            };
            Statistic.AddCounter(bx, pageCount);
        }

    }
}
