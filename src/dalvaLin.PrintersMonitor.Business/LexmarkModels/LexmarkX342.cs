/*
 * Reads counters for a device over SNMP and leaves supplies to the base Lexmark reader. The page
 * counter comes from OidGeneral, falling back to three numbered OIDs when that reading is not
 * positive. Copy, scan and network-scan counters follow, each read from its own OID and passed to
 * Statistic.AddCounter. On devices that are not color, Mono is set equal to Total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkX342 : LexmarkStatistics
    {
        #region "Objetos"

        #endregion

        #region "Propriedades"

        #endregion

        #region "Metodos/Funcoes"

        public LexmarkX342(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.LexmarkSheetsByPage);

            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // When the general reading is 0 or below, the OIDs ending .5.1.0, .5.2.0 and .5.3.0
            // are tried in order until one is positive. Each try overwrites Total and passes the
            // same counter object to AddCounter again. Example: general 0, .5.1.0 0 and .5.2.0
            // 4200 stops at j = 2 with Total 4200. If none is positive, Total keeps the .5.3.0
            // reading.
            if (counter.Total <= 0)
            {
                for (int j = 1; j <= 3; j++)
                {
                    string oid = string.Format(".1.3.6.1.4.1.641.2.1.5.{0}.0", j);
                    counter.Total = SnmpHelper.GetResponseInt32(oid, printerDevice);
                    Statistic.AddCounter(printerDevice, counter);
                    if (counter.Total > 0) break;
                }
            }

            // Mono is set on the page counter after that counter was last passed to AddCounter.
            if (!printerDevice.IsColor)
                counter.Mono = counter.Total;

            counter = new Counter(CounterType.Copy);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.4.7", printerDevice);
            // Copy and scan counters are added only when their reading is positive.
            if (counter.Total > 0)
            {
                if (!printerDevice.IsColor)
                    counter.Mono = counter.Total;
                Statistic.AddCounter(printerDevice, counter);
            }

            counter = new Counter(CounterType.Scan);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.5.0", printerDevice);
            if (counter.Total > 0)
            {
                if (!printerDevice.IsColor)
                    counter.Mono = counter.Total;
                Statistic.AddCounter(printerDevice, counter);
            }

            counter = new Counter(CounterType.ScanClient);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.6.0", printerDevice);
            // The network-scan counter is added whatever its reading, including 0 or below.
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        #endregion
    }
}
