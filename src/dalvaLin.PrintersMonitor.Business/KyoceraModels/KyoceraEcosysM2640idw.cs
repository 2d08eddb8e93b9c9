/*
 * Reads a monochrome multifunction device over SNMP and writes the results onto the inherited
 * printerDevice. The capability flags are fixed values. The firmware string joins six answers.
 * Only the first black toner entry gets a part number. Counters loaded by the base class are
 * adjusted before three new ones are appended.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM2640idw : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device for every later call and logs which device is being read; no network
        /// access happens here.
        /// </summary>
        public KyoceraEcosysM2640idw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            // The flags are fixed for this model and are not read from the device.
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

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins the six SNMP answers at indexes 1 to 6 with ¬ between them, giving five
                // separators. An exception from any of the six reads makes the whole result empty.
                return
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", printerDevice).ToString();
            }

            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Only the first toner entry whose colorant is black, compared case-insensitively,
                // gets a part number. The break stops the search, so later black toner entries
                // keep what the base class set. ColorantValue is lowered only for toner entries
                // and must not be null there.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "black")
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    break;
                }
            }
        }

        /*
           
          Color counters
              NONE
          
          Duplex Counters
              NONE
         */
        public override void LoadCountersList()
        {
            // Base counters are loaded first so the loop below has something to rename.
            base.LoadCountersList();

            // Iterates over a copy of the list and stops after the first PagesCopied counter is
            // renamed, so at most one counter changes type.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.PagesCopied))
                {
                    counter.Type = CounterType.ScannedPagesCopied;
                    break;
                }
            }

            // Each of the three appended counters takes one SNMP integer as Total and copies it
            // into Mono. None of them is of type PagesCopied, and they are added after the rename,
            // so the loop cannot affect them.
            Counter CopyTotalPages = new(CounterType.CopyPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice)
            };
            CopyTotalPages.Mono = CopyTotalPages.Total;
            Statistic.AddCounter(printerDevice, CopyTotalPages);


            Counter TotalPages = new(CounterType.PagesPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice)
            };
            TotalPages.Mono = TotalPages.Total;
            Statistic.AddCounter(printerDevice, TotalPages);

            Counter ScannedPagesProcessed = new(CounterType.ScannedPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            ScannedPagesProcessed.Mono = ScannedPagesProcessed.Total;
            Statistic.AddCounter(printerDevice, ScannedPagesProcessed);
        }

    }
}
