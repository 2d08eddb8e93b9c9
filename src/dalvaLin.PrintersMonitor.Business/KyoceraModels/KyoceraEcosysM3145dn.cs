/*
 * Reads a monochrome copier without fax over SNMP. It sets constant capability flags, builds a
 * firmware string from fourteen SNMP reads, sets toner part numbers and adds a few counters after
 * the base class loads its own. The firmware reader has no try/catch: a null answer becomes an
 * empty segment, and exceptions thrown by SnmpHelper reach the caller.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM3145dn : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device for later calls and logs which device is being read.
        /// </summary>
        public KyoceraEcosysM3145dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Appends the answers for indexes 1 to 14, with ¬ after each one except the last,
            // giving 13 separators. A null answer adds nothing through ?., so a null seventh
            // answer leaves two separators side by side.
            var receivedFirmware = ".1.3.6.1.4.1.1347.42.5.11.1.3.";
            var firmware = "";

            for (int i = 1; i <= 14; i++)
            {
                firmware += SnmpHelper.GetResponse(receivedFirmware + i.ToString(), printerDevice)?.ToString();
                if (i != 14)
                {
                    firmware += "¬";
                }
            }

            return firmware;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            // The flags are constants, and this model is set as having no fax.
            printerDevice.IsFax = false;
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

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.Toner))
                {
                    // Every toner entry receives the same value from one SNMP index. ToString is
                    // called without a null check, so this step needs an answer.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // Base counters are loaded first so the loop can patch them before new counters are
            // appended.
            base.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type.Equals(CounterType.PagesPrinting))
                {
                    // Copies Total into Mono for PagesPrinting counters loaded by the base class.
                    counter.Mono = counter.Total;
                }
            }

            // This counter sets only Total and leaves Mono at its default; the other counters
            // added below mirror Total into Mono.
            Counter PrintCountBlack = new(CounterType.ScannedPagesCopied)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice)
            };
            Statistic.AddCounter(printerDevice, PrintCountBlack);

            Counter TotalPages = new(CounterType.PagesPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice)
            };
            TotalPages.Mono = TotalPages.Total;
            Statistic.AddCounter(printerDevice, TotalPages);

            Counter CopyTotalPages = new(CounterType.CopyPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice)
            };
            CopyTotalPages.Mono = CopyTotalPages.Total;
            Statistic.AddCounter(printerDevice, CopyTotalPages);

            Counter ScannedPagesProcessed = new(CounterType.ScannedPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            ScannedPagesProcessed.Mono = ScannedPagesProcessed.Total;
            Statistic.AddCounter(printerDevice, ScannedPagesProcessed);
        }
    }
}
