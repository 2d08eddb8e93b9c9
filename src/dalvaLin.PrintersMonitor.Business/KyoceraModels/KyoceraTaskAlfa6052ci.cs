/*
 * Gathers statistics for one colour printer model over SNMP, extending the base KyoceraStatistics
 * readers. All capability flags are fixed to true, and the firmware text is five SNMP values
 * joined by "¬". After the base loaders run, supply part numbers are taken from their descriptions
 * and the Foto counter is zeroed. The Black counter is replaced by a value read directly from the
 * device, and Total, Printed, scan and paper-size counters are added from device OIDs.
 */
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa6052ci : KyoceraStatistics
    {
        /// <summary>
        /// The inherited _printerDevice is assigned first because the log line and every override
        /// read it.
        /// </summary>
        public KyoceraTaskAlfa6052ci(PrinterDevice printerDevice)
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
            _printerDevice.IsColor = true;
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
        /// All five reads sit in one try block. If any read or ToString throws, for example on a
        /// null response, the whole result becomes empty rather than partial.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", _printerDevice).ToString() +
                        "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", _printerDevice).ToString() +
                        "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", _printerDevice).ToString() +
                        "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", _printerDevice).ToString() +
                        "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", _printerDevice).ToString();
            } catch {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Each supply's part number starts as its description, and supplies of type Other are
            // then cleared, so they end with an empty part number.
            foreach (var supply in _printerDevice.SuppliesList.ToList()) {
                supply.PartNumber = supply.Description;
                if (supply.Type == Monitor.Business.Supplies.SupplyType.Other)
                    supply.PartNumber = string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The ToList copy lets the Black counter be removed from CountersList while looping.
            // Foto counters get Mono and Color forced to zero, and their Total is left as the base
            // loader set it.
            foreach (var actual in _printerDevice.CountersList.ToList()) {
                if (actual.Type == CounterType.Foto)
                {
                    actual.Mono = 0;
                    actual.Color = 0;
                }
                if (actual.Type == CounterType.Black)
                    //Não adicionar o contador Black na lista
                    _printerDevice.CountersList.Remove(actual);
            }

            // The removed Black counter is replaced by a value read straight from the device.
            Counter kCounter = new Counter(CounterType.Black) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter);

            Counter kCounter2 = new Counter(CounterType.Total) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter2);

            // Printed is the sum of three reads. Two of them use the same OIDs as the Black and
            // Total counters above and are sent again as separate requests. For example, 1000 +
            // 2000 + 50 gives 3050.
            Counter kCounter3 = new Counter(CounterType.Printed) {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", _printerDevice) +
                           SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", _printerDevice) +
                           SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, kCounter3);

            Counter kCounter4 = new Counter(CounterType.PageScanned) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter4);

            // In the paper-size counters, OIDs ending .1.1 feed the copy counters and OIDs ending
            // .1.3 feed the print counters. Columns 10, 11 and 12 map to A3, A4 and Large in that
            // order, and none of these counters set Mono or Color.
            Counter kCounter5 = new Counter(CounterType.CopyA3) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter5);

            Counter kCounter6 = new Counter(CounterType.CopyA4) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter6);

            Counter kCounter7 = new Counter(CounterType.CopyLarge) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter7);

            Counter kCounter8 = new Counter(CounterType.PrintA3) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter8);

            Counter kCounter9 = new Counter(CounterType.PrintA4) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter9);

            Counter kCounter10 = new Counter(CounterType.PrintLarge) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", _printerDevice) };
            Statistic.AddCounter(_printerDevice, kCounter10);
        }
    }
}
