/*
 * Reads statistics for one device model over SNMP and writes them onto the PrinterDevice given to
 * the constructor, which every method shares as state. The capability methods set fixed flags and
 * never query the device. GetFirmwareVersion reads eight vendor OIDs and joins them into one
 * string. Supplies come from the default Utax model, with part numbers filled in afterwards.
 * Counters run the base loading first, then add model counters built from one or more OID reads,
 * some of them summed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{
    /// <summary>
    /// Overrides UtaxStatistics hooks for this model; printerDevice is an inherited member that the
    /// constructor assigns and every override reads and writes.
    /// </summary>
    public class Utax357ci : UtaxStatistics
    {
        #region constructor
        public Utax357ci(PrinterDevice printerDevice)
        {
            // Every override below goes through this field, so it must be set before any of them
            // runs.
            this.printerDevice = printerDevice;
            // The log line is written before any SNMP read, using the device fields as they stand
            // at construction.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Informações gerais

        /// <summary>
        /// The capability flags for copier, duplex, color, fax and scan are set to true for this
        /// model without probing, so a device that lacks a feature still reports it.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Obtém a versão do firmware do equipamento.
        /// </summary>
        public override string GetFirmwareVersion()   
        {
            // An exception from any of the eight reads or their ToString calls discards every
            // value already read and returns an empty string, so one failing OID loses the whole
            // version.
            try
            {
                // The eight OIDs differ only in their last arc, 1 through 8, and the order of the
                // reads below fixes the field order in the joined result.
                var oidRomVersion = ".1.3.6.1.4.1.1347.42.5.4.1.5.1";
                var oidMainboardVersion = ".1.3.6.1.4.1.1347.42.5.4.1.5.2";
                var oidRemoteUi1Version = ".1.3.6.1.4.1.1347.42.5.4.1.5.3";
                var oidRemoteUi2Version = ".1.3.6.1.4.1.1347.42.5.4.1.5.4";
                var oidPlcVersion = ".1.3.6.1.4.1.1347.42.5.4.1.5.5";
                var oidColorConversionTableVersion = ".1.3.6.1.4.1.1347.42.5.4.1.5.6";
                var oidMonoVersion = ".1.3.6.1.4.1.1347.42.5.4.1.5.7";
                var oidColorVersion = ".1.3.6.1.4.1.1347.42.5.4.1.5.8";

                var romVersion = SnmpHelper.GetResponse(oidRomVersion, printerDevice).ToString();
                var mainboardVersion = SnmpHelper.GetResponse(oidMainboardVersion, printerDevice).ToString();
                var remoteUi1Version = SnmpHelper.GetResponse(oidRemoteUi1Version, printerDevice).ToString();
                var remoteUi2Version = SnmpHelper.GetResponse(oidRemoteUi2Version, printerDevice).ToString();
                var plcVersion = SnmpHelper.GetResponse(oidPlcVersion, printerDevice).ToString();
                var colorConversionTableVersion = SnmpHelper.GetResponse(oidColorConversionTableVersion, printerDevice).ToString();
                var monoVersion = SnmpHelper.GetResponse(oidMonoVersion, printerDevice).ToString();
                var colorVersion = SnmpHelper.GetResponse(oidColorVersion, printerDevice).ToString();

                // On success the fields are joined with '¬' in read order, so the result always
                // has seven separators; e.g. rom "1.0" and mainboard "2.0" start the string as
                // "1.0¬2.0¬" and the other six values follow.
                return $"{romVersion}¬{mainboardVersion}¬{remoteUi1Version}¬{remoteUi2Version}¬{plcVersion}¬{colorConversionTableVersion}¬{monoVersion}¬{colorVersion}";
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region Suprimentos
        public override void LoadSuppliesList()
        {
            // The default model fills printerDevice.SuppliesList first. The loop below only rewrites part
            // numbers on what that call produced, so it must stay after it.
            new UtaxDefaultModel(printerDevice).LoadSuppliesList();      //Se o modelo nao for mapeado tentar buscar os supplies normalmente.

            //Preenche o Part Number dos suprimentos.
            foreach (Supply item in printerDevice.SuppliesList.ToList())
            {
                // Each supply gets its Description copied as PartNumber, and waste toner
                // collectors are then cleared, so they end with an empty PartNumber rather than
                // their description.
                item.PartNumber = item.Description;

                if (item.Type == SupplyType.WasteTonerCollector)
                {
                    item.PartNumber = string.Empty;
                }
            }
        }
        #endregion

        #region Contadores
        /// <summary>
        /// Each model counter is created, filled by SNMP reads and passed to Statistic.AddCounter
        /// before the variable is reused for the next one.
        /// </summary>
        public override void LoadCountersList()
        {
            // The base counters are added before the model ones below, so moving this call changes
            // the order in which counters reach AddCounter.
            base.LoadCountersList();

            //Copy

            Counter counter = new Counter(CounterType.Copy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice)
            };
            // The variable is reassigned to a new Counter after each AddCounter call, so every
            // call receives a distinct instance.
            Statistic.AddCounter(printerDevice, counter);

            //Copy1

            counter = new Counter(CounterType.Copy1)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //Total channel 1 simplex

            counter = new Counter(CounterType.TotalChannel1Simplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            // This counter and the AllPages and AutoColor counters that follow set only Total,
            // leaving Mono and Color at whatever Counter's constructor gives them.
            Statistic.AddCounter(printerDevice, counter);

            //Copy pages

            counter = new Counter(CounterType.AllPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //Printer initialization count(Autocolor)
            counter = new Counter(CounterType.AutoColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 1 (Monochrome copies)

            counter = new Counter(CounterType.MonochromeCopies)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.1", printerDevice)
            };
            // Function counters 1 to 7 share one layout: the last arc picks the function, arc .6
            // gives Total, arc .7 gives Mono, and Color is the sum of arcs .8 and .9; e.g. 100
            // read on .8 and 20 on .9 give Color 120.
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 2 (Color copies)

            counter = new Counter(CounterType.ColorCopies)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 3 (Monochrome prints)

            counter = new Counter(CounterType.MonochromePrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.3", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 4 (Color prints)

            counter = new Counter(CounterType.ColorPrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.4", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 5 (Monochrome fax and scan)

            counter = new Counter(CounterType.MonochromeFaxAndScan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.5", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 6 (Full colour fax and scan)

            counter = new Counter(CounterType.FullColourFaxAndScan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.6", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 7 (Monochrome scan only)

            counter = new Counter(CounterType.MonochromeScanOnly)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.7", printerDevice)
            };
            // Counters 2 through 7 repeat the same pattern with only the last arc changed, from 2
            // to 7, each paired with its own CounterType.
            Statistic.AddCounter(printerDevice, counter);

            //UTAX Function counter 8,9 (Full colour scan only)

            counter = new Counter(CounterType.FullColourScanOnly)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice) +
                       SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice)
            };
            // The last counter merges function slots 8 and 9. Total, Mono and Color each add the
            // slot-8 and slot-9 reads of arcs .6, .7 and .8, and unlike counters 1 to 7, arc .9 is
            // never read; e.g. Totals of 50 and 30 give 80.
            Statistic.AddCounter(printerDevice, counter);
        }
        #endregion
    }
}
