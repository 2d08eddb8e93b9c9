/*
 * Collects statistics for one colour model over SNMP, on top of KyoceraStatistics, with all
 * capability flags fixed to true. After the base loaders run, a supply whose description mentions
 * "tk" and that has no part number takes its description as its part number. The base Black and
 * Total counters are discarded and replaced by values read from device OIDs, and a scanned-pages
 * counter is added. The firmware text joins twenty-three SNMP values taken from two tables.
 */
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa6053ci : KyoceraStatistics
    {
        /// <summary>
        /// _printerDevice is inherited and must be set before the log line, which reads its fields,
        /// and before any override runs.
        /// </summary>
        public KyoceraTaskAlfa6053ci(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => " +
                                    $"{_printerDevice.Manufacturer}, " +
                                    $"{_printerDevice.Model}, " +
                                    $"{_printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // ToLower makes the "tk" match case-insensitive, so both "TK100" and "tk100" match. An
            // existing non-empty part number is never overwritten.
            foreach (var supply in _printerDevice.SuppliesList) {
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                    supply.PartNumber = supply.Description;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // A separate List copy is walked so counters can be removed from CountersList during
            // the loop. The copy holds the same Counter objects, so zeroing the Foto fields below
            // still changes the counter that stays in CountersList.
            var newCounters = new List<Counter>(_printerDevice.CountersList);

            foreach (var actual in newCounters) {
                if (actual.Type == CounterType.Foto) {
                    actual.Mono = 0;
                    actual.Color = 0;
                }

                // Both the base Black and Total counters are removed here and re-added below from
                // direct reads. The reported Black and Total therefore come from this class's
                // reads and not from the base loader.
                if (actual.Type == CounterType.Black)
                    _printerDevice.CountersList.Remove(actual);

                if (actual.Type == CounterType.Total)
                    _printerDevice.CountersList.Remove(actual);
            }

            Counter kCounter = new Counter(CounterType.Black) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter);

            Counter kCounter2 = new Counter(CounterType.Total) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter2);

            Counter kCounter3 = new Counter(CounterType.PageScanned) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter3);
        }

        /// <summary>
        /// Reads entries 1, 2, 3 and 9 to 12 of one table and entries 1 to 16 of another. It has no
        /// try/catch, so an exception from any read, or from ToString on a null response, reaches
        /// the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string kyocera1 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.1", _printerDevice).ToString();
            string kyocera2 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.2", _printerDevice).ToString();
            string kyocera3 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.3", _printerDevice).ToString();
            string kyocera4 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.9", _printerDevice).ToString();
            string kyocera5 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.10", _printerDevice).ToString();
            string kyocera6 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.11", _printerDevice).ToString();
            string kyocera7 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.4.1.5.12", _printerDevice).ToString();

            string vkyocera1 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.1", _printerDevice).ToString();
            string vkyocera2 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.2", _printerDevice).ToString();
            string vkyocera3 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.3", _printerDevice).ToString();
            string vkyocera4 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.4", _printerDevice).ToString();
            string vkyocera5 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.5", _printerDevice).ToString();
            string vkyocera6 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.6", _printerDevice).ToString();
            string vkyocera7 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.7", _printerDevice).ToString();
            string vkyocera8 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.8", _printerDevice).ToString();
            string vkyocera9 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.9", _printerDevice).ToString();
            string vkyocera10 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.10", _printerDevice).ToString();
            string vkyocera11 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.11", _printerDevice).ToString();
            string vkyocera12 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.12", _printerDevice).ToString();
            string vkyocera13 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.13", _printerDevice).ToString();
            string vkyocera14 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.14", _printerDevice).ToString();
            string vkyocera15 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.15", _printerDevice).ToString();
            string vkyocera16 = SnmpHelper.GetResponse("1.3.6.1.4.1.1347.42.5.11.1.3.16", _printerDevice).ToString();

            // The output lists the first table's seven values and then the second table's sixteen,
            // each in ascending index order. Values are separated by "¬" followed by a space,
            // whereas the sibling readers use a bare "¬".
            return kyocera1 + "¬ " + kyocera2 + "¬ " + kyocera3 + "¬ " +
                kyocera4 + "¬: " + kyocera5 + "¬ " + kyocera6 + "¬ " +
                kyocera7 + "¬ " + vkyocera1 + "¬ " + vkyocera2 + "¬ " + vkyocera3 + "¬ " + vkyocera4 + "¬ " +
                vkyocera5 + "¬ " + vkyocera6 + "¬ " + vkyocera7 + "¬ " + vkyocera8 + "¬ " + vkyocera9 + "¬ " +
                vkyocera10 + "¬ " + vkyocera11 + "¬ " + vkyocera12 + "¬ " + vkyocera13 + "¬ " + vkyocera14 + "¬ " +
                vkyocera15 + "¬ " + vkyocera16;
        }
    }
}
