/*
 * Reads one printer model over SNMP into the shared printerDevice held by the base statistics
 * class, which the constructor sets and every override reads. Scan and duplex are fixed to true,
 * and firmware is a labelled four-part string. Each Load override calls its base method first,
 * then edits the supplies or counters that call produced and appends extra counters through
 * Statistic.AddCounter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcoSysM6035cidn : KyoceraStatistics
    {
        public KyoceraEcoSysM6035cidn(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {base.printerDevice.Manufacturer}" +
                $", {base.printerDevice.Model}" +
                $", {base.printerDevice.IpAddressResolved}");
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        /// <summary>
        /// Joins four reads as label:value parts separated by '¬', for example
        /// "System:a¬Mechanism:b¬Panel:c¬Internet_Browser:d"; unlike the M6235cidn, nothing here
        /// catches an exception.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return
                "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() +
                "¬Mechanism:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() +
                "¬Panel:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() +
                "¬Internet_Browser:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Enumerates a snapshot while IndexOf searches the live list; nothing is added or
            // removed in this loop, so both give the same position.
            foreach (var sup in printerDevice.SuppliesList.ToList())
            {
                //Cartridge part number
                sup.PartNumber = sup.Description;

                // ToLower makes the match case-insensitive. Example: the third supply, at IndexOf
                // 2, is read from row suffix ".3".
                if (sup.Description.ToLower().Contains("toner"))
                {
                    // Every description containing "toner" gets the part number of its own row of
                    // the supply table; the base list holds the rows in index order from 1.
                    sup.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1." + (printerDevice.SuppliesList.IndexOf(sup) + 1), printerDevice).ToString();
                }

                // "waste toner box" also contains "toner", so its SNMP read has already run; this
                // check must stay after that one so it can blank the part number.
                if (sup.Description.ToLower().Contains("waste toner box"))
                {
                    sup.PartNumber = string.Empty;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // A snapshot is enumerated because TotalFaxMono entries are removed from the live list
            // inside the loop, so the removals cannot disturb the enumeration.
            foreach (var c in printerDevice.CountersList.ToList())
            {
                if (c.Type == CounterType.ColourEquivalentFeedScanCount)
                { c.Mono = c.Color = 0; }

                // TotalFaxMono is dropped outright; fax output is added below instead, as a
                // separate FaxPrinted counter.
                if (c.Type == CounterType.TotalFaxMono)
                { printerDevice.CountersList.Remove(c); }
            }

            #region Contadores que utilizo no calculo

            //Conta total
            Counter total_printed_and_scans = new Counter(CounterType.TotalPrintedAndScans);
            // These counters are added after the loop, so the zeroing and removal above never
            // apply to them.
            total_printed_and_scans.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_printed_and_scans);

            //Conta Total F
            Counter total_fax = new Counter(CounterType.FaxPrinted);
            total_fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_fax);

            //Conta Mono A4 eq
            Counter total_mono_a4_eq = new Counter(CounterType.MonoPrinted_A4);
            total_mono_a4_eq.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_mono_a4_eq);

            //Conta Color A4 eq
            Counter total_color_a4_eq = new Counter(CounterType.ColourPrinted_A4);
            total_color_a4_eq.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_color_a4_eq);

            //Conta Full A4 eq
            Counter total_full_a4_eq = new Counter(CounterType.FullColourPrinted_A4);
            total_full_a4_eq.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_full_a4_eq);

            #endregion Contadores que utilizo no calculo
        }
    }
}
