/*
 * Reads one printer model over SNMP into the shared printerDevice held by the base statistics
 * class. Copier, fax, colour, duplex and scan are all fixed to true, and firmware is a single
 * read. Each Load override calls its base method first and then rewrites the entries it produced:
 * toner supplies get part numbers and descriptions by colour, and the counters gain a total and
 * have their fax and colour-equivalent scan entries adjusted.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM6230cidn : KyoceraStatistics
    {
        public KyoceraEcosysM6230cidn(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {base.printerDevice.Manufacturer}" +
                $", {base.printerDevice.Model}" +
                $", {base.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.43.5.4.1.5.1.1", printerDevice).ToString();
        }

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
            printerDevice.IsColor = true;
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
            // Shared across iterations, but every branch overwrites it before use.
            string partNumber = "";

            // Each toner is matched by colorant, compared after ToLower, to a fixed row suffix:
            // cyan .1, magenta .2, yellow .3, black .4, whatever order the list holds them in. A
            // black toner whose read returns "X" ends with Description "Toner Black X" and
            // PartNumber "X"; non-toner supplies and other colorants are left unchanged.
            foreach (var s in printerDevice.SuppliesList)
            {
                if (s.Type == SupplyType.Toner && s.ColorantValue.ToLower() == "cyan")
                {
                    partNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    s.Description = "Toner Cyan " + partNumber;
                    s.PartNumber = partNumber;
                }
                if (s.Type == SupplyType.Toner && s.ColorantValue.ToLower() == "magenta")
                {
                    partNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                    s.Description = "Toner Magenta " + partNumber;
                    s.PartNumber = partNumber;
                }
                if (s.Type == SupplyType.Toner && s.ColorantValue.ToLower() == "yellow")
                {
                    partNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
                    s.Description = "Toner Yellow " + partNumber;
                    s.PartNumber = partNumber;
                }
                if (s.Type == SupplyType.Toner && s.ColorantValue.ToLower() == "black")
                {
                    partNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                    s.Description = "Toner Black " + partNumber;
                    s.PartNumber = partNumber;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            //Conta total
            Counter total_printed_and_scans = new Counter(CounterType.TotalPrintedAndScans);
            // Added before the loop below, so the loop visits this counter too, though its type
            // matches neither branch.
            total_printed_and_scans.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, total_printed_and_scans);

            //Contadores que pode vir zerados
            foreach (var c in printerDevice.CountersList)
            {
                // Only entry properties change here, so the live list can be enumerated directly,
                // unlike the snapshot the M6035cidn needs for removal.
                if (c.Type == CounterType.ColourEquivalentFeedScanCount)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }

                // Fax entries are relabelled FaxPrinted rather than removed, and they keep their
                // values.
                if (c.Type == CounterType.TotalFaxMono)
                { c.Type = CounterType.FaxPrinted; }
            }
        }
    }
}
