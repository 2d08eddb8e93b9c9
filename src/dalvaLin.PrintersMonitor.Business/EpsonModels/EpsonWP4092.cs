/*
 * Reports statistics for another printer model. Supplies and counters come from
 * EpsonDefaultEngine, after which the counters are adjusted, and the firmware and serial number
 * are read from vendor OIDs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonWP4092 : EpsonStatistics
    {
        public EpsonWP4092(PrinterDevice printerDevice)
        {
            // setamos printerDevice para a instância pai
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            EpsonDefaultEngine epsonDefaultEngine = new EpsonDefaultEngine(_printerDevice);
            epsonDefaultEngine.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            EpsonDefaultEngine epsonDefaultEngine = new EpsonDefaultEngine(_printerDevice);
            // The engine fills _printerDevice.CountersList, which the code below then edits in
            // place.
            epsonDefaultEngine.LoadCountersList();

            // Only the first Copy counter is removed; the break is needed because removing from a
            // List during foreach makes the next enumeration step throw.
            foreach (var tmpCounter in _printerDevice.CountersList)
            {
                if (tmpCounter.Type == CounterType.Copy)
                {
                    _printerDevice.CountersList.Remove(tmpCounter);
                    break;
                }
            }

            // Adds a MonochromeCPC counter from index 1 of the vendor table, with mono derived as
            // total minus colour; for example 500 total and 100 colour give 400 mono.
            var newTotal = new Counter(CounterType.MonochromeCPC);
            newTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", _printerDevice);
            newTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", _printerDevice);
            newTotal.Mono = newTotal.Total - newTotal.Color;
            Statistic.AddCounter(_printerDevice, newTotal);
        }

        public override string GetFirmwareVersion()
        {
            // The firmware string is two vendor values joined by a single space.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", _printerDevice).ToString()
                + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", _printerDevice).ToString();
        }

        public override string GetSerialNumber()
        {
            var serialNumberFromSnmp = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", _printerDevice).ToString();
            // The raw serial passes through ClearSerialNumber before it is returned.
            serialNumberFromSnmp = ClearSerialNumber(serialNumberFromSnmp);

            return serialNumberFromSnmp;
        }
    }
}
