/*
 * Reads statistics for one mono printer model over SNMP, building on what KyoceraStatistics
 * already gathers. The constructor stores the device, and each override either fixes a capability
 * flag or first calls the base loader and then adjusts its output. The adjustments overwrite toner
 * part numbers from one SNMP value, drop the Black counter, and fill Mono from Total. Four extra
 * counters are then read from the device and added.
 */
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa6003i : KyoceraStatistics
    {
        /// <summary>
        /// _printerDevice is inherited and read by every override below, so it must be set before
        /// the log line and before any loader runs.
        /// </summary>
        public KyoceraTaskAlfa6003i(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => " +
                                    $"{_printerDevice.Manufacturer}, " +
                                    $"{_printerDevice.Model}, " +
                                    $"{_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads table entries 1 to 15 under one OID prefix and joins them with "¬", with no
        /// separator after the last entry. A null response adds an empty segment through ?., so a
        /// missing entry keeps its place: when entry 3 is absent the text reads "a¬b¬¬d…".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string ext = ".1.3.6.1.4.1.1347.42.5.11.1.3.";
            string result = "";
            for (int i = 1; i <= 15; i++) {
                result += SnmpHelper.GetResponse(ext + i, _printerDevice)?.ToString();
                if (i != 15)
                    result += "¬";
            }

            return result;
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }
        
        /// <summary>
        /// Runs the base loader first so SuppliesList is filled. It then gives each toner supply
        /// the same part number from one OID, and the request is sent again for every toner supply.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in _printerDevice.SuppliesList) 
                if (supply.Type.Equals(SupplyType.Toner))
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Loops over a ToList copy because Black counters are removed from CountersList inside
            // the loop, and the copy keeps those removals from disturbing the enumeration.
            foreach (var actual in _printerDevice.CountersList.ToList()) {
                if (actual.Type.Equals(CounterType.Black))
                    //Não adicionar o contador Black na lista
                    _printerDevice.CountersList.Remove(actual);
                // For Mono, Copy and CopySimplex counters the whole Total is counted as Mono, in
                // line with IsColor being false.
                if (actual.Type.Equals(CounterType.Mono) ||
                    actual.Type.Equals(CounterType.Copy) ||
                    actual.Type.Equals(CounterType.CopySimplex))
                    actual.Mono = actual.Total;
            }

            // The extra counters come from device-specific OIDs. Total leaves Mono unset, while
            // the scan and fax counters copy Total into Mono by the same rule as the loop above.
            Counter kCounter = new Counter(CounterType.Total) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter);

            Counter kCounter2 = new Counter(CounterType.PageScanned) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", _printerDevice) };
            kCounter2.Mono = kCounter2.Total;
            Statistic.AddCounter(_printerDevice, kCounter2);

            Counter kCounter3 = new Counter(CounterType.FaxBlack) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", _printerDevice) };
            kCounter3.Mono = kCounter3.Total;
            Statistic.AddCounter(_printerDevice, kCounter3);

            Counter kCounter4 = new Counter(CounterType.FaxCopiesBlack) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", _printerDevice) };
            kCounter4.Mono = kCounter4.Total;
            Statistic.AddCounter(_printerDevice, kCounter4);
        }
    }
}
