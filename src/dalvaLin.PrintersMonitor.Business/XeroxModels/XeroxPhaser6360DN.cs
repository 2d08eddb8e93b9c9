/*
 * Adapts the shared Xerox statistics to this device. The constructor reads a Page counter over
 * SNMP and registers it, so that counter exists before LoadCountersList runs. Counter loading
 * defers to the base class, then zeroes Mono and Color on every Monolocked counter and leaves its
 * Total. Supply loading also defers to the base, then marks each supply's capacity as not
 * applicable and gives waste tanks a remaining status equal to their raw level.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
   /// <summary>
   /// XEROX WORKCENTRE 6360DN
   /// </summary>
   public class XeroxPhaser6360DN : XeroxStatistics
   {
        #region Constructors
       public XeroxPhaser6360DN(PrinterDevice printerDevice)
       {
           this.printerDevice = printerDevice;
           
           AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

           // Total is read from its own OID rather than summed, so it need not equal Mono + Color.
           Counter copyCounter = new Counter(CounterType.Page)
           { 
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.43", this.printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", this.printerDevice),
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.47", this.printerDevice) 
           };

           Statistic.AddCounter(this.printerDevice,copyCounter);
       }

       #endregion
       
       #region Methods
       public override void LoadCountersList()
       {
           base.LoadCountersList();

           foreach (var counter in this.printerDevice.CountersList)
           {
                    if (counter.Type == CounterType.Monolocked)
                    {
                        counter.Mono = 0;
                        counter.Color = 0;
                    }
           }
       }

       public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in this.printerDevice.SuppliesList)
            {   
                supply.MaxCapacity = (int)SupplyDefaultValues.NoApply;

                if (supply.Type == SupplyType.WasteTank) 
                {
                    supply.StatusRemain = supply.Level;
                }
            }
        }
       #endregion
   }
}
