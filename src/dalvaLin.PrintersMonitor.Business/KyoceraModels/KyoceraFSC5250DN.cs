/*
 * Collects usage counters and supply part numbers from one printer over SNMP, as a subclass of
 * KyoceraStatistics. The constructor binds the PrinterDevice that every later query targets, so it
 * must run before either load method. LoadCountersList reads groups of OIDs, packs each group into
 * a Counter of one CounterType with Total, Mono and Color parts, and hands it to
 * Statistic.AddCounter for that device. LoadSuppliesList calls the base supplies load, fills in
 * part numbers it can derive from supply descriptions, and then records a further set of counters.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using FensaTra.SDK.Setup;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    /// <summary>
    /// Overrides both load methods of KyoceraStatistics and works only through the inherited
    /// PrinterDevice.
    /// </summary>
    public class KyoceraFSC5250DN : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device before logging so the debug line can read its manufacturer, model and
        /// resolved IP address; no SNMP request is made here.
        /// </summary>
        public KyoceraFSC5250DN(PrinterDevice printerDevice)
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
            // The generic counter sets only Total, read from OidGeneral; Mono and Color keep
            // whatever Counter starts them at.
            var genericCounter = new Counter(CounterType.Generico)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, genericCounter);

            // Printed pages take Total from a different OID branch than Mono and Color, so the
            // three values are read independently and nothing checks that the parts add up to
            // Total.
            var pagesPrintedCounter = new Counter(CounterType.PaginasImpressas)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice),
            };
            Statistic.AddCounter(this.PrinterDevice, pagesPrintedCounter);

            // From here on the OIDs follow one table layout: the last component picks the row that
            // feeds one CounterType (1 for Digitalizacoes, 2 for Enviar, and so on up to 9), and
            // the third-from-last picks the column, 6 for Total, 7 for Mono and 8 for Color.
            var digitalizacoes = new Counter(CounterType.Digitalizacoes)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.PrinterDevice),
            };

            // On a device not flagged as color whose scan breakdown reads 0 mono and 0 color, the
            // whole Total is credited to Mono; for example Total 500, Mono 0, Color 0 becomes Mono
            // 500. A color device, or any nonzero part, keeps the values as read.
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

            // Rows 8 and 9 are merged into one counter by adding their values column by column;
            // for example Total reads of 100 and 20 give a Total of 120, and Mono and Color are
            // summed the same way.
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

        public override void LoadSuppliesList()
        {
            // The base load runs before the loop, so the pass below sees the supplies list as it
            // stands after that call.
            base.LoadSuppliesList();

            foreach (var s in this.PrinterDevice.SuppliesList)
            {
                // Only supplies whose description contains "tk" in any letter case and whose part
                // number is null or empty are touched, so a part number that is already set is
                // never overwritten.
                if (
                    (s.Description.ToLower().Contains("tk")) 
                    && (string.IsNullOrEmpty(s.PartNumber))
                    )
                {
                    // The part number becomes the description with one trailing 's' or 'S'
                    // removed, otherwise the description unchanged. For "TK-100S", lowercasing
                    // gives "tk-100s", whose last 's' is at index 6, equal to length minus 1, so
                    // the part number is "TK-100" with the original casing; for "TK-100" the
                    // search returns -1 and the whole description is kept.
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

            // After the part-number pass, rows 4 to 9 of the table are read with the same OIDs and
            // counter types as in LoadCountersList and passed to Statistic.AddCounter, so calling
            // both methods hands these types to that call twice. The variable names here do not
            // match their counter types; the CounterType argument is what identifies each counter.
            var FoldasCarregadas = new Counter(CounterType.Impressoes)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.PrinterDevice),
            };
            Statistic.AddCounter(this.PrinterDevice, FoldasCarregadas);

            var pagesPrintedCounter = new Counter(CounterType.FolhasDigitalizadasEntrada)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.PrinterDevice),
            };
            Statistic.AddCounter(this.PrinterDevice, pagesPrintedCounter);

            var pagesPrintederCounter = new Counter(CounterType.TotalLargeSizePagesPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.PrinterDevice),
            };
            Statistic.AddCounter(this.PrinterDevice, pagesPrintederCounter);

            var totalLargeSizePagesPrintedCounter = new Counter(CounterType.TotalDePaginasImpresasFax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.PrinterDevice)
            };
            Statistic.AddCounter(this.PrinterDevice, totalLargeSizePagesPrintedCounter);

            // As in LoadCountersList, rows 8 and 9 are summed per column into one counter.
            var totalLargeFormatPrintedSheetsCounter = new Counter(CounterType.TotalFolhasImpressasComFormatosGrandes)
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
            Statistic.AddCounter(this.PrinterDevice, totalLargeFormatPrintedSheetsCounter);
        }
    }
}
