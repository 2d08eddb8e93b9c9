/*
 * Reads counters for one printer model. The base reader loads the usual counters, then the total
 * counter's mono share is zeroed, and a separate copier-black counter is read from a vendor OID
 * and added. Supplies and capabilities keep the base behaviour.
 */
using System;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentreM123 : XeroxStatistics
    {
        public XeroxWorkCentreM123(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            //Ret.: 0038350 - Alteração para Copier black
            var totalCounter = printerDevice.CountersList.Find(x => x.Type == CounterType.total);
            // Requires the base load to have added a total counter; Find returns null otherwise,
            // and this assignment throws.
            totalCounter.Mono = 0;

            var copierBlackCounter = new Counter(CounterType.copierBlack);
            copierBlackCounter.Total = copierBlackCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice);
            Statistic.AddCounter(printerDevice, copierBlackCounter); 
        }
    }
}
