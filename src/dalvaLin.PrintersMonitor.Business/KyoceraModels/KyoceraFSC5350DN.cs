/*
 * Collects usage counters and supply part numbers from one printer over SNMP, as a subclass of
 * KyoceraStatistics. The constructor binds the PrinterDevice that every query targets, so it has
 * to run before either load method. LoadCountersList reads a series of OID groups, turns each into
 * a Counter of one CounterType with Total, Mono and Color parts, and passes it to
 * Statistic.AddCounter. LoadSuppliesList runs the base supplies load and then derives missing part
 * numbers from supply descriptions, without reading any counters.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using FensaTra.SDK.Setup;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    public class KyoceraFSC5350DN : KyoceraStatistics
    {
        /// <summary>
        /// Assigns the device first so the debug log line can show its manufacturer, model and
        /// resolved address; nothing is read from the printer here.
        /// </summary>
        public KyoceraFSC5350DN(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;

            AgentSDK.Log.Debug(
                    $"Reading => " +
                    $"{this.PrinterDevice.Manufacturer}, " +
                    $"{this.PrinterDevice.Model}, " +
                    $"{this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var genericCounter = new Counter(CounterType.Generico)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, genericCounter);

            // Total and the Mono and Color parts come from separate OID branches and are stored as
            // read, with no check that the parts add up to Total.
            var pagesPrintedCounter = new Counter(CounterType.PaginasImpressas)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice),
            };
            Statistic.AddCounter(this.PrinterDevice, pagesPrintedCounter);

            // The remaining OIDs share one layout: the last component selects the row feeding one
            // CounterType (1 through 9), and the third-from-last selects the column, 6 for Total,
            // 7 for Mono and 8 for Color.
            var digitalizacoes = new Counter(CounterType.Digitalizacoes)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.PrinterDevice),
            };

            // A non-color device that reports zero for both scan parts gets Mono set to Total; for
            // example Total 320, Mono 0, Color 0 ends as Mono 320. Otherwise the read values
            // stand.
            if (
                (!this.PrinterDevice.IsColor)
                && (digitalizacoes.Mono == 0)
                && (digitalizacoes.Color == 0)
                )
            {
                digitalizacoes.Mono = digitalizacoes.Total;
            }
            Statistic.AddCounter(this.PrinterDevice, digitalizacoes);

            var enviarCounter = new Counter(CounterType.Enviar)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, enviarCounter);

            var copiasCounter = new Counter(CounterType.Copias)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, copiasCounter);

            var impressoesCounter = new Counter(CounterType.Impressoes)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, impressoesCounter);

            var scanIncomingCounter = new Counter(CounterType.FolhasDigitalizadasEntrada)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, scanIncomingCounter);

            var largeSizePagesPrintedCounter = new Counter(CounterType.TotalLargeSizePagesPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, largeSizePagesPrintedCounter);

            var totalPagesPrinedFaxCounter = new Counter(CounterType.TotalDePaginasImpresasFax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, totalPagesPrinedFaxCounter);

            // Rows 8 and 9 are added column by column into a single counter; for example Mono
            // reads of 40 and 5 give Mono 45.
            var impressaoAFormatoGrandeCounter = new Counter(CounterType.TotalFolhasImpressasComFormatosGrandes)
            {
                Total =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.PrinterDevice) +
                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.PrinterDevice),
                Mono =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.PrinterDevice) +
                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.PrinterDevice),
                Color =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.PrinterDevice) +
                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, impressaoAFormatoGrandeCounter);
        }

        /// <summary>
        /// This override records no counters; it only adjusts the supplies after the base load has
        /// run.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var s in this.PrinterDevice.SuppliesList)
            {
                // A supply qualifies when its description contains "tk" ignoring case and its part
                // number is null or empty, so existing part numbers stay as they are.
                if (
                    (s.Description.ToLower().Contains("tk"))
                    && (string.IsNullOrEmpty(s.PartNumber))
                    )
                {
                    // One trailing 's' in either case is cut off: for "TK-200s" the last 's' sits
                    // at index 6, equal to length minus 1, giving "TK-200". A description with no
                    // 's', or whose last 's' is not its final character, becomes the part number
                    // unchanged.
                    var lastChar = s.Description.ToLower().LastIndexOf('s');
                    if (lastChar == s.Description.Length - 1)
                    {
                        s.PartNumber = s.Description.Substring(0, lastChar);
                    }
                    else
                    {
                        s.PartNumber = s.Description;
                    }
                }
            }
        }
    }
}
