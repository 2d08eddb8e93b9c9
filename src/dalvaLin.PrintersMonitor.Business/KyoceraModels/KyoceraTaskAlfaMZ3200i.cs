/*
 * Reads statistics for one mono model over SNMP, extending KyoceraStatistics, with capability
 * flags fixed and IsColor false. The firmware text joins eight SNMP values with "¬", and toner
 * supplies take their part number from one SNMP value. After the base counters load, three fax and
 * scan counters are added, and existing counters are retyped or given Mono values.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfaMZ3200i : KyoceraStatistics
    {
        /// <summary>
        /// _printerDevice is inherited and read by the log line and by every override, so it is
        /// assigned first.
        /// </summary>
        public KyoceraTaskAlfaMZ3200i(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => " +
                                    $"{_printerDevice.Manufacturer}, " +
                                    $"{_printerDevice.Model}, " +
                                    $"{_printerDevice.IpAddressResolved}");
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
        /// Reads entries 1 to 8 of one table and joins them with "¬" inside a single try. Any
        /// failed read or null response yields an empty string instead of a partial list.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", _printerDevice).ToString() +
                          "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", _printerDevice).ToString() +
                          "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", _printerDevice).ToString() +
                          "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", _printerDevice).ToString() +
                          "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", _printerDevice).ToString() +
                          "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", _printerDevice).ToString() +
                          "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", _printerDevice).ToString() +
                          "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", _printerDevice).ToString();
            } catch {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Each toner supply receives the same value, and the SNMP request is repeated once for
            // every toner supply.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type == Monitor.Business.Supplies.SupplyType.Toner)
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString();
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The added fax and scan counters copy Total into Mono, in line with IsColor being
            // false.
            Counter kCounter = new Counter(CounterType.FaxBlack) {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", _printerDevice)
            };
            kCounter.Mono = kCounter.Total;
            Statistic.AddCounter(_printerDevice, kCounter);

            Counter kCounter2 = new Counter(CounterType.FaxCopiesBlack) {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", _printerDevice)
            };
            kCounter2.Mono = kCounter2.Total;
            Statistic.AddCounter(_printerDevice, kCounter2);

            Counter kCounter3 = new Counter(CounterType.PageScanned) { 
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", _printerDevice) 
            };
            kCounter3.Mono = kCounter3.Total;
            Statistic.AddCounter(_printerDevice, kCounter3);

            // This loop runs after the three additions, so it visits them too, but their types
            // match no branch and they stay unchanged. The live list is walked with no copy
            // because the loop only edits counters in place and never adds or removes them.
            foreach (var actual in _printerDevice.CountersList) {
                // The base Black counter is relabelled as Total and keeps its values. Copy-family
                // counters get Mono set to Total, so a Copy counter with Total 500 ends with Mono
                // 500.
                if (actual.Type == CounterType.Black)
                    actual.Type = CounterType.Total;
                else if (actual.Type == CounterType.Copy ||
                        actual.Type == CounterType.CopySimplex ||
                        actual.Type == CounterType.CopyDuplex ||
                        actual.Type == CounterType.CopyLargeSimplex ||
                        actual.Type == CounterType.CopyLargeDuplex ||
                        actual.Type == CounterType.DocPacks ||
                        actual.Type == CounterType.CopyPrinter) {
                    actual.Mono = actual.Total;
                }
            }
        }
    }
}
