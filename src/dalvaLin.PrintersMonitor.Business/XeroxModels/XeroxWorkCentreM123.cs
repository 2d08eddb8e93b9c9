using System;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Uses the base counters, then moves mono usage to a separate copier-black counter.
    /// </summary>
    public class XeroxWorkCentreM123 : XeroxStatistics
    {
        public XeroxWorkCentreM123(PrinterDevice printerDevice)
        {
            localPrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {localPrinterDevice.Manufacturer}, {localPrinterDevice.Model}, {localPrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            //Ret.: 0038350 - Alteração para Copier black
            var totalCounter = localPrinterDevice.CountersList.Find(x => x.Type == CounterType.total);
            // Total mono is zeroed so black copies are reported only through the copier-black
            // counter.
            totalCounter.Mono = 0;

            var copierBlackCounter = new Counter(CounterType.copierBlack);
            // The same value fills Total and Mono of the copier-black counter.
            copierBlackCounter.Total = copierBlackCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", localPrinterDevice);
            Statistic.AddCounter(localPrinterDevice, copierBlackCounter); 
        }
    }
}
