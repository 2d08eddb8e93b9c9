/*
 * Fixes the device's manufacturer and model names at construction, reports fixed capabilities, and
 * builds a firmware string from five SNMP value pairs. It also reclassifies supplies by matching
 * localized descriptions and reads counters. The fax counters control the scan counter: TOTAL_SCAN
 * is read only when Statistic.AddCounter accepted none of the three fax counters. The
 * constructor's renaming happens before the record is stored, so every later call sees the
 * corrected names.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Descreve a classe  Bizhub4050.
    /// </summary>
    internal class Bizhub4050 : KonicaStatistics
    {
        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        public Bizhub4050(PrinterDevice printerDevice)
        {
            // The manufacturer is overwritten unconditionally, whatever the device reported.
            printerDevice.Manufacturer = "Konica Minolta";
            // Model must not be null. The comparison goes through ToLower, so "BW MF405-1" is
            // renamed too, and any other model string is kept as it is.
            if (printerDevice.Model.ToLower() == "bw mf405-1")
            {
                printerDevice.Model = "bizhub 4050";
            }
            // The record is kept in printerDevice only after the renaming, so the log line and all readers
            // use the corrected names.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// The capability getters set fixed values instead of querying the device: copier, fax,
        /// duplex and scan are true.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        /// <summary>
        /// Color is fixed to false, so this model is always reported as monochrome.
        /// </summary>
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
        /// Joins five pairs of readings: a row of one column, a space, then the same row of a
        /// second column. Rows 1 to 5 are separated by ¬, giving a result such as "A 1¬B 2¬C 3¬D
        /// 4¬E 5". Only the final value is trimmed.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.2", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.3", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.4", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.5", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", printerDevice).ToString().TrimEnd()}";
            }
            catch
            {
                // Any exception during the ten reads or the string building yields an empty string
                // rather than a partial result.
                return string.Empty;
            }
        }
        /// <summary>
        /// Carrega as informações sobre o nível de insumos da impresora no SuppliesList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base class fills SuppliesList first, and the loop below only retypes the entries
            // it finds there.
            base.LoadSuppliesList();
            // Each description is compared exactly, after ToLower, against one phrase per language
            // in each group. A description outside these lists keeps the type the base class gave
            // it.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Equals("black toner") ||
                    supply.Description.ToLower().Equals("toner preto") ||
                    supply.Description.ToLower().Equals("toner negro") ||
                    supply.Description.ToLower().Equals("toner noir") ||
                    supply.Description.ToLower().Equals("tòner negre") ||
                    supply.Description.ToLower().Equals("sort toner") ||
                    supply.Description.ToLower().Equals("svart toner") ||
                    supply.Description.ToLower().Equals("czarny toner") ||
                    supply.Description.ToLower().Equals("toner nero")
                    )
                {
                        // Only the toner group also gets its MaxCapacity changed, set to -2.
                        supply.Type = SupplyType.Toner;
                        supply.MaxCapacity = -2;
                }
                // The three if blocks are independent rather than else-if, but their phrase lists
                // do not overlap, so at most one of them can apply to a given supply.
                if (supply.Description.ToLower().Equals("black imaging unit") ||
                    supply.Description.ToLower().Equals("unidade de imagem preta") ||
                    supply.Description.ToLower().Equals("unidad de imagen negra") ||
                    supply.Description.ToLower().Equals("unité d'imagerie noire") ||
                    supply.Description.ToLower().Equals("unitat d'imatge negra") ||
                    supply.Description.ToLower().Equals("sort billeddannelse") ||
                    supply.Description.ToLower().Equals("svart bildeenhet") ||
                    supply.Description.ToLower().Equals("czarny zespół obrazowania") ||
                    supply.Description.ToLower().Equals("unità immagine nera")
                    )
                {
                    supply.Type = SupplyType.Drum;
                }
                if (supply.Description.ToLower().Equals("maintenance kit") ||
                    supply.Description.ToLower().Equals("kit de manutenção") ||
                    supply.Description.ToLower().Equals("kit de mantenimiento") ||
                    supply.Description.ToLower().Equals("kit de maintenance") ||
                    supply.Description.ToLower().Equals("kit de manteniment") ||
                    supply.Description.ToLower().Equals("vedligeholdelsessæt") ||
                    supply.Description.ToLower().Equals("vedlikeholdssett") ||
                    supply.Description.ToLower().Equals("zestaw konserwacyjny") ||
                    supply.Description.ToLower().Equals("kit di manutenzione")
                    )
                {
                    // Maintenance-kit descriptions are mapped to SupplyType.Fuser.
                    supply.Type = SupplyType.Fuser;
                }
            }
        }

        /// <summary>
        /// Carrega as informações sobre os contadores da impresora no CounterList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadCountersList()
        {
            // The general counter is read from OidGeneral into Total.
            var generalCounter = new Counter(CounterType.MANAGEMENT_CONTROL);
            generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // Apart from the two black-and-white sums at the end, the counters in this method set
            // only Total.
            generalCounter = new Counter(CounterType.DUPLEX_IMPRESSION);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // Records whether AddCounter accepted any fax counter. The flag decides below whether
            // the scan total is read at all.
            bool addedFlag = false;

            generalCounter = new Counter(CounterType.FAX_SENT);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice);
            // The bool that AddCounter returns is what sets the flag; the reading itself is not
            // tested here.
            if (Statistic.AddCounter(printerDevice, generalCounter))
            {
                addedFlag = true;
            }

            generalCounter = new Counter(CounterType.FAX_RECEIVED);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice);
            if(Statistic.AddCounter(printerDevice, generalCounter))
            {
                addedFlag = true;
            }

            generalCounter = new Counter(CounterType.NUMBER_OF_FAXES);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice);
            if (Statistic.AddCounter(printerDevice, generalCounter))
            {
                addedFlag = true;
            }

            // TOTAL_SCAN is tried only when all three fax AddCounter calls returned false. If any
            // fax counter was added, no scan total is recorded for this device.
            if (addedFlag == false)
            {
                generalCounter = new Counter(CounterType.TOTAL_SCAN);
                    int scanCountTotal;
                    // The raw response text is parsed with TryParse instead of GetResponseInt32,
                    // so a non-numeric reply leaves isScanCountTotalOK false and the counter is
                    // not added.
                    bool isScanCountTotalOK = int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice).ToString(), out scanCountTotal);

                    // A zero or negative count is skipped as well: "0" parses but is dropped,
                    // while "1234" is added with Total 1234.
                    if (isScanCountTotalOK && scanCountTotal > 0)
                    {
                        generalCounter.Total = scanCountTotal;
                        Statistic.AddCounter(printerDevice, generalCounter);
                    }
            }

            // Total sums four OIDs that differ only in one inner index (1 to 4), and the sum is
            // copied into Mono. Readings of 100, 50, 0 and 0 give 150 in both fields.
            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_IMPRESSIONS);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(printerDevice, generalCounter);

            // The copy counter sums the same four index values in the neighbouring column and
            // again mirrors the sum into Mono.
            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(printerDevice, generalCounter);
        }

        #endregion
    }
}
