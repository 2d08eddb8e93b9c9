/*
 * Reads counters and adjusts supplies for an HP multifunction model, storing the results on the
 * PrinterDevice given to the constructor. Counters are built directly from SNMP without any base
 * or engine loader. Supplies come from the base loader, and only their MaxCapacity is overwritten.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    internal class HPLaserJetM1522nf : HPStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field and logs its manufacturer, model and resolved
        /// address at debug level.
        /// </summary>
        public HPLaserJetM1522nf(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// TotalGeneral is read from the inherited OidGeneral. Digitalization takes Total and Mono
        /// from two different OIDs, and Faxed sets only Total.
        /// </summary>
        public override void LoadCountersList()
        {
            //Total
            var counter = new Counter(CounterType.TotalGeneral);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Digitalization);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            //Copier Mono Total
            counter = new Counter(CounterType.CopierTotal); //2;
            // The chained assignment stores the same SNMP value in Total and Mono.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.5.1.20.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            // CounterTypeCL = 3
            counter = new Counter(CounterType.Printed);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.3.7.1.32.0", _printerDevice);

            Statistic.AddCounter(_printerDevice, counter);

            // CounterTypeFax = 4
            counter = new Counter(CounterType.Faxed);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.44.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in _printerDevice.SuppliesList)
            {
                
               // Every supply from the base loader gets MaxCapacity -2, which replaces any value
               // the base set.
               supply.MaxCapacity = -2;              
            }
        }
    }
}
