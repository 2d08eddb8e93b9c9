/*
 * Describes a monochrome Kyocera multifunction model by filling the inherited printerDevice with
 * fixed capability flags and SNMP-read values. The supply and counter loaders run the base
 * implementation first and then adjust the lists it built, so those base calls must stay first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa5004i : KyoceraStatistics
    {
        /// <summary>
        /// Every override below reads printerDevice, so it must be set here before any other call.
        /// </summary>
        public KyoceraTaskAlfa5004i(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These capability overrides set fixed values without querying the device, so this model
        /// is always reported as copier, fax, duplex and scan capable, and never as colour.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Joins two SNMP responses with '¬'. If either read or its ToString throws, the result is
        /// an empty string rather than a partial value.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.43.5.4.1.5.1.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.43.5.4.1.5.1.2", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Only the first toner supply gets the SNMP part number; the break leaves any later
            // toner entries untouched.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var item in printerDevice.CountersList)
            {
                // The first HistoryPageLogged counter from the base loader is retyped to Scan5,
                // and its Total is overwritten with a fresh reading.
                if (item.Type == CounterType.HistoryPageLogged)
                {
                    item.Type = CounterType.Scan5;
                    item.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
                    break;
                }
            }

            var socPrintLogged = new Counter(CounterType.Page);
            // Total and Mono share one reading, so a response of 1200 gives Total 1200 and Mono
            // 1200.
            socPrintLogged.Total = socPrintLogged.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, socPrintLogged);

            var socCopyLogged = new Counter(CounterType.PageLogged);
            socCopyLogged.Total = socCopyLogged.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, socCopyLogged);

            var lidcounter3 = new Counter(CounterType.LIDCounter3);
            lidcounter3.Total = lidcounter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, lidcounter3);
        }
    }
}
