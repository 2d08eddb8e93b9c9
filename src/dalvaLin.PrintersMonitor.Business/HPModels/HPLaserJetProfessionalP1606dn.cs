/*
 * Loads the serial number, supplies and counters for one printer over SNMP and an XML engine. On
 * black toner entries whose colorant is black, the serial and part number from the base loader are
 * cleared. Counters come from HPDefaultXMLModel; its General, Print and PrintDuplex counters are
 * then removed, and HPFutureSmartDefault adds its own.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProfessionalP1606dn : HPStatistics
    {
        #region Constructors

            public HPLaserJetProfessionalP1606dn(PrinterDevice printerDevice)
            {
                Device = printerDevice;

                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");

            }

        #endregion

        #region Public Methods

        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", Device).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in Device.SuppliesList)
            {
                // The colorant comparison ignores case, so "Black" and "BLACK" both match.
                if (item.Type == SupplyType.TonerBlack &&
                    item.ColorantValue.ToLower().Equals("black"))
                {
                    item.SerialNumber = string.Empty;
                    item.PartNumber = string.Empty;
                }
            }
        }

        public override void LoadCountersList()
        {
            var engineCounters = new HPDefaultXMLModel(Device);
            engineCounters.LoadCountersList();

            // Iterating over a ToList copy lets counters be removed from Device.CountersList
            // during the loop without invalidating the enumerator. Removal applies to any counter
            // of these types in the list, whichever loader added it.
            foreach (var counter in Device.CountersList.ToList())
            {
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.General))
                {
                    Device.CountersList.Remove(counter);
                }
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.Print))
                {
                    Device.CountersList.Remove(counter);
                }
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.PrintDuplex))
                {
                    Device.CountersList.Remove(counter);
                }
            }

            // Runs after the removal, so any counters of the removed types that it adds are kept.
            var engineCounters2 = new HPFutureSmartDefault(Device);
            engineCounters2.LoadCountersList();
        }

        #endregion
    }
}
