/*
 * Handles one multifunction model on top of UtaxStatistics. The constructor replaces the device's
 * model with an SNMP read, and the copier, duplex, colour, fax and scan flags are set to true
 * without querying the device. Supplies and counters both run the base loading first. After that,
 * toner supplies get part numbers chosen by colorant name, and a fixed set of counters is added
 * from a private OID subtree. The firmware string joins two reads. Most reads here have no try
 * block, so a failing read stops the method it is in.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{
    public class UtaxPC3066iMFP : UtaxStatistics
    {
        public UtaxPC3066iMFP(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;            
            // This read runs after the field is assigned. It has no try block, so an exception
            // from it leaves the constructor.
            printerDevice.Model = SnmpHelper.GetResponse(OidModel, PrinterDevice).ToString();

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        override public void GetIsCopier()
        {
            // The capability flags in these overrides are fixed for this model, not read from the
            // device.
            printerDevice.IsCopier = true;
        }

        override public void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        override public void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        override public void GetIsFax()
        {
            printerDevice.IsFax = true; ;
        }

        override public void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        override public string GetFirmwareVersion()
        {
            try
            {
                // Two firmware values are joined with "¬", for example "A¬B". If either read
                // throws, the whole result is an empty string, not a partial one.
                return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString()}¬{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString()}";
            }
            catch
            {
                return string.Empty;
            }
        }

        #region SUPPLIES/CONTADORES
        public override void LoadSuppliesList()
        {
            // The base loader must run first, because it fills SuppliesList and each supply's
            // ColorantValue and Type, which the matching below depends on. The loop iterates a
            // ToList copy of the list.
            base.LoadSuppliesList();
            foreach (Supply s in this.printerDevice.SuppliesList.ToList())
            {
                // Only toner supplies get a part number. The colour checks below are separate ifs,
                // not else-ifs, so a colorant matching several groups keeps the last match, with
                // black checked last.
                if (s.Type == SupplyType.toner) //Se é do tipo toner      
                {
                    //************************ TONER **********************************
                    //PartNumber depende do toner
                    if ((s.ColorantValue.ToLower().Contains("cyan")) ||
                        (s.ColorantValue.ToLower().Contains("cian")) ||
                        (s.ColorantValue.ToLower().Contains("cyjan")) ||
                        (s.ColorantValue.ToLower().Contains("ciano")))
                    {
                        // Matching is by substring on the lowercased colorant name in several
                        // languages. The part number comes from a fixed description row (cyan 1,
                        // magenta 2, yellow 3, black 4), not from the supply's own row.
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    }


                    if ((s.ColorantValue.ToLower().Contains("magenta")))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                    }


                    if ((s.ColorantValue.ToLower().Contains("yellow")) ||
                        (s.ColorantValue.ToLower().Contains("amarillo")) ||
                        (s.ColorantValue.ToLower().Contains("amarelo")) ||
                        (s.ColorantValue.ToLower().Contains("żółty")) ||
                        (s.ColorantValue.ToLower().Contains("gul")) ||
                        (s.ColorantValue.ToLower().Contains("gul")) ||
                        (s.ColorantValue.ToLower().Contains("jaune")) ||
                        (s.ColorantValue.ToLower().Contains("giallo ")))
                    {
                        // Yellow names read description row 3.
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
                    }


                    if ((s.ColorantValue.ToLower().Contains("black")) ||
                        (s.ColorantValue.ToLower().Contains("negro")) ||
                        (s.ColorantValue.ToLower().Contains("preto")) ||
                        (s.ColorantValue.ToLower().Contains("czarny")) ||
                        (s.ColorantValue.ToLower().Contains("sort")) ||
                        (s.ColorantValue.ToLower().Contains("svart")) ||
                        (s.ColorantValue.ToLower().Contains("nero")) ||
                        (s.ColorantValue.ToLower().Contains("negre")) ||
                        (s.ColorantValue.ToLower().Contains("noir")))
                    {
                        // Black names read description row 4, and because this check comes last it
                        // overrides any earlier match.
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                    }
                    //************************ TONER **********************************
                }
            }
        }
        #endregion SUPPLIES/CONTADORES

        public override void LoadCountersList()
        {
            // Base counters are loaded first, and the counters below are added after them. No read
            // below has a try block, so if a read throws, the counters after it are not added.
            base.LoadCountersList();



            Counter TotalPage = new Counter(CounterType.TotalPage);
            // Each counter is created, filled with its total and any mono and colour values, and
            // then passed to Statistic.AddCounter.
            TotalPage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", PrinterDevice);
            TotalPage.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", PrinterDevice);
            TotalPage.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, TotalPage);


            Counter FaxPage = new Counter(CounterType.FaxPage);
            FaxPage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", PrinterDevice);
            FaxPage.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", PrinterDevice);
            FaxPage.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, FaxPage);


            Counter Scan = new Counter(CounterType.Scan);
            // Scan and feeder counters carry only a total.
            Scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, Scan);


            Counter ScanT = new Counter(CounterType.scanTPaperFeederADF);
            ScanT.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, ScanT);


            Counter TotalDoubleSide = new Counter(CounterType.TotalDoubleSide);
            TotalDoubleSide.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, TotalDoubleSide);


            Counter Print = new Counter(CounterType.Print);
            // Print, Copy, Fax and Report share one OID pattern: column 6 gives the total, 7 mono
            // and 8 colour. The last component (1, 3, 5, 6) selects the counter.
            Print.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice);
            Print.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", PrinterDevice);
            Print.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, Print);


            Counter Copy = new Counter(CounterType.Copy);
            Copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice);
            Copy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", PrinterDevice);
            Copy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, Copy);


            Counter Fax = new Counter(CounterType.Fax);
            Fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", PrinterDevice);
            Fax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", PrinterDevice);
            Fax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, Fax);


            Counter Report = new Counter(CounterType.Report);
            Report.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice);
            Report.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", PrinterDevice);
            Report.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", PrinterDevice);
            Statistic.AddCounter(this.printerDevice, Report);


            Counter MaintenanceKit = new Counter(CounterType.MaintenanceKitCount);
            // The maintenance kit value adds rows 8 and 9 for each of total, mono and colour.
            // Example: totals of 100 and 20 give a Total of 120.
            MaintenanceKit.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice) +
                                   SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);

            MaintenanceKit.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice) +
                                  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);

            MaintenanceKit.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice) +
                                   SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, MaintenanceKit);
        }
    }
}
