/*
 * Reads a fixed set of counters for a device straight from SNMP: the firmware page total, black
 * pages, duplex, and automatic-feeder and flatbed scan counts. Each counter copies Total into Mono
 * and is added through Statistic.AddCounter with no check on the value, so zero readings are
 * recorded as well. The constructor only stores and logs the device, and no XML or supplies are
 * involved.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Diagnostics;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM3027 : HPStatistics
    {
        #region Constructor

        public HPLaserJetM3027(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        #endregion Constructor

        #region Public Methods

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.TotalPagesFirmware);
            // OidGeneral is inherited from HPStatistics.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            // Mono mirrors Total on every counter in this method, so a reading of 500 yields Total
            // 500 and Mono 500, and Color is never set.
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.BlackPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.9.0", _printerDevice);//MonochromeImpressionCountBeforeEvent
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Duplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.26.0", _printerDevice);//DuplexImpressionCount
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);


            //ADF
            counter = new Counter(CounterType.ADF_DIGITALIZE);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.26.0", _printerDevice);//AdfImages
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.ADF_PAGES);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.2.0", _printerDevice);//AdfA4EquivalentImageCount
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);


            //FLAT
            counter = new Counter(CounterType.FLAT_DIGITALIZE);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.3.0", _printerDevice);//FlatbedImages
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.FLAT_PAGES);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", _printerDevice);//FlatbedPageCount
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);
        }

        #endregion Public Methods
    }
}
