/*
 * Reads three page counters for one printer over SNMP from fixed vendor OIDs and registers each
 * with Statistic.AddCounter against the device stored by the constructor. The constructor must set
 * printerDevice before LoadCountersList runs, since every read and registration uses it. Counters
 * are built here without calling the base loader, while supply loading is left to the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
   /// <summary>
   /// XEROX PHASER 6300DN
   /// </summary>
   public class XeroxPhaser6300DN : XeroxStatistics
   {
       #region Constructors
       
       public XeroxPhaser6300DN(PrinterDevice printerDevice)
       {
           this.printerDevice = printerDevice;
           
           AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
       }

       #endregion
       
       #region Methods
               
       public override void LoadCountersList()
       {
           // The Monolocked counter carries only a Total read from a single OID; Mono and Color
           // are not set here.
           var colorSheetsUsed = new Counter(CounterType.Monolocked)
           {
               Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", this.printerDevice)
           };
           
           Statistic.AddCounter(this.printerDevice, colorSheetsUsed);

           var pagesCounter = new Counter(CounterType.Page)
           {
               Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", this.printerDevice),
               Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", this.printerDevice)
           };
           
           // Total is derived, not read: for example Mono 1200 and Color 300 give 1500.
           pagesCounter.Total = pagesCounter.Mono + pagesCounter.Color;
           
           Statistic.AddCounter(this.printerDevice, pagesCounter);
           
           Counter copyCounter = new Counter(CounterType.Copy)
           {
               Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.16", this.printerDevice)
           };

           // Only a mono copy figure is read, so Total equals Mono.
           copyCounter.Total = copyCounter.Mono;

           Statistic.AddCounter(this.printerDevice, copyCounter);
       }

       public override void LoadSuppliesList()
       {
           base.LoadSuppliesList();
       }
       #endregion
   }
}
