/*
 * Keeps the base class's supply reading but forces every supply's MaxCapacity to -2. Counters come
 * from EpsonDefaultEngine, minus the first PrintedImpressions counter. The serial number is read
 * from a single OID; flags and firmware come from the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL655 : EpsonStatistics
    {
        public EpsonL655(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Applies to every entry in the list, including any that were there before
                // base.LoadSuppliesList ran.
                supply.MaxCapacity = -2;
            }
        }

        public override void LoadCountersList()
        {
            // Carrega o engine padrão!
            new EpsonDefaultEngine(printerDevice).LoadCountersList();

            foreach (var ctr in printerDevice.CountersList)
            {
                if (ctr.Type == CounterType.PrintedImpressions)
                {
                    // The break right after Remove ends the enumeration, so the changed list is
                    // not iterated further; only the first match is removed.
                    printerDevice.CountersList.Remove(ctr);
                    break;
                }
            }
        }
        public override string GetSerialNumber()
        {
            // There is no try here, so an SNMP failure propagates to the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }
    }
}
