/*
 * Reads one multifunction device model over SNMP and writes the results onto the shared
 * printerDevice that the constructor stores, which every other member reads and writes. The five
 * capability flags are set to true with no query. The firmware text is built from twelve pairs of
 * SNMP values. Supplies and counters both start from a general loader and then adjust its output:
 * supplies are retyped by matching their descriptions, while counters of nine types are removed
 * and read again from this model's own OIDs, with a life counter whose mono part is derived by
 * subtraction.
 */
using System.Collections.Generic;

using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Device reader for this model: capability flags are fixed, while firmware, supply types and
    /// counters are read over SNMP from the device held in printerDevice.
    /// </summary>
    public class MinoltaBizhubC308 : KonicaStatistics
    {
        /// <summary>
        /// Only stores the device and logs which device is being read; no SNMP traffic happens
        /// until one of the overrides is called.
        /// </summary>
        public MinoltaBizhubC308(PrinterDevice printerDevice)
        {
            // printerDevice must be set before anything else runs, since every override reads and writes this
            // device.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags below are fixed to true for this model and never ask the device, so
        /// they hold even if it is unreachable.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;


        public override void GetIsFax() => printerDevice.IsFax = true;


        public override void GetIsColor() => printerDevice.IsColor = true;


        public override void GetIsDuplex() => printerDevice.IsDuplex = true;


        public override void GetIsScan() => printerDevice.IsScan = true;


        /// <summary>
        /// Builds twelve "name value" entries, where entry N pairs the reading from column 2 row N
        /// with the reading from column 3 row N, and joins them with "¬" with no separator after
        /// the last one, e.g. "A 1¬B 2¬...¬L 12".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // All 24 reads are made one after another in a single expression, so one failing
                // read or ToString call discards every entry already read; only the tenth value
                // has its spaces removed.
                return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.2", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.3", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.4", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.5", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.6", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.7", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.7", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.8", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.8", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.9", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.9", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.10", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", printerDevice).ToString().Replace(" ", "")}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.11", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.11", printerDevice).ToString()}¬" +
                       $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.12", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.12", printerDevice).ToString()}";
            }
            catch
            {
                // Any exception in any read yields an empty string rather than a partial list.
                return string.Empty;
            }
        }


        /// <summary>
        /// The base loader must fill printerDevice.SuppliesList first, because this override only
        /// retypes entries already in it and adds none.
        /// </summary>
        public override void LoadSuppliesList()
        {
            //Passo 1
            base.LoadSuppliesList();

            //Passo 2
            foreach (Supply newSupply in printerDevice.SuppliesList)
            {
                // Matching lowercases the description and tests for a substring, so it ignores
                // case; the phrases are the same part named in several languages, and a match sets
                // the type to TransferDevice.
                if (newSupply.Description.ToLower().Contains("image transfer belt unit") ||
                    newSupply.Description.ToLower().Contains("unidade de correia de transferência de imagem") ||
                    newSupply.Description.ToLower().Contains("unité de courroie de transfert d'image") ||
                    newSupply.Description.ToLower().Contains("unidad de cinta de transferencia de imagenes") ||
                    newSupply.Description.ToLower().Contains("transportband voor afbeeldingen") ||
                    newSupply.Description.ToLower().Contains("zespó pasa przenoszącego obraz") ||
                    newSupply.Description.ToLower().Contains("unitat de cinturó de transferència d’imatges") ||
                    newSupply.Description.ToLower().Contains("unità cinghia di trasferimento immagine") ||
                    newSupply.Description.ToLower().Contains("aonad crios aistrithe íomhá"))
                {
                    newSupply.Type = SupplyType.TransferDevice;
                }

                // This check runs after the first one and does not depend on it, so a description
                // that matches both lists ends up as TransferRoller; document feeder kit phrases
                // are put into this group as well.
                if (newSupply.Description.ToLower().Contains("transfer roller unit") ||
                    newSupply.Description.ToLower().Contains("unidade de rolo de transferência") ||
                    newSupply.Description.ToLower().Contains("unité de rouleau de transfert") ||
                    newSupply.Description.ToLower().Contains("document feeder kit") ||
                    newSupply.Description.ToLower().Contains("documentinvoerkit") ||
                    newSupply.Description.ToLower().Contains("zestaw podajnika dokumentów") ||
                    newSupply.Description.ToLower().Contains("unitat de rodet de transferència") ||
                    newSupply.Description.ToLower().Contains("unità rullo di trasferimento") ||
                    newSupply.Description.ToLower().Contains("aonad sorcóir aistrithe"))
                {
                    newSupply.Type = SupplyType.TransferRoller;
                }
            }
        }


        /// <summary>
        /// The default engine fills the counter list first; the counters of the nine types it may
        /// have produced are then removed and read again below from this model's OIDs, so each of
        /// those types comes from this method and not from the engine.
        /// </summary>
        public override void LoadCountersList()
        {
            //Passo 1
            new KonicaDefaultEngine(printerDevice).LoadCountersList();

            //Passo 2
            foreach (Counter counterReaded in new List<Counter>(printerDevice.CountersList))
            {
                // The loop iterates over a copy of the list, so removing from printerDevice.CountersList
                // inside it does not break the enumeration.
                if (counterReaded.Type == CounterType.Color)
                    printerDevice.CountersList.Remove(counterReaded);

                // Each check is a separate if, not else-if, but a counter has just one type, so at
                // most one Remove applies to it; since the copy yields every entry once,
                // duplicates of a type are all removed.
                if (counterReaded.Type == CounterType.Jobs)
                    printerDevice.CountersList.Remove(counterReaded);

                if (counterReaded.Type == CounterType.Mono)
                    printerDevice.CountersList.Remove(counterReaded);

                if (counterReaded.Type == CounterType.Duplex)
                    printerDevice.CountersList.Remove(counterReaded);

                if (counterReaded.Type == CounterType.Scan)
                    printerDevice.CountersList.Remove(counterReaded);

                if (counterReaded.Type == CounterType.CopierA4)
                    printerDevice.CountersList.Remove(counterReaded);

                if (counterReaded.Type == CounterType.CopierA4Color)
                    printerDevice.CountersList.Remove(counterReaded);

                if (counterReaded.Type == CounterType.CopierA4Mono)
                    printerDevice.CountersList.Remove(counterReaded);

                if (counterReaded.Type == CounterType.CopierA3)
                    printerDevice.CountersList.Remove(counterReaded);
            }

            // Copier and Fax are single totals read from two leaves of the same table; neither is
            // in the removal list above, so they are added even if the engine already produced
            // these types.
            var counterCopier = new Counter(CounterType.Copier);
            counterCopier.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopier);


            var counterFax = new Counter(CounterType.Fax);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterFax);


            // The next seven counters come from consecutive leaves ending .14 to .21, in the same
            // order as the removal checks, with only Total set on each.
            var counterColor = new Counter(CounterType.Color);
            counterColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", printerDevice);
            Statistic.AddCounter(printerDevice, counterColor);


            var counterMono = new Counter(CounterType.Mono);
            counterMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", printerDevice);
            Statistic.AddCounter(printerDevice, counterMono);


            var counterDuplex = new Counter(CounterType.Duplex);
            counterDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.16", printerDevice);
            Statistic.AddCounter(printerDevice, counterDuplex);


            var counterScan = new Counter(CounterType.Scan);
            counterScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.17", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan);


            var counterA4 = new Counter(CounterType.CopierA4);
            counterA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.18", printerDevice);
            Statistic.AddCounter(printerDevice, counterA4);


            var counterA4Color = new Counter(CounterType.CopierA4Color);
            counterA4Color.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.19", printerDevice);
            Statistic.AddCounter(printerDevice, counterA4Color);


            var counterA4Mono = new Counter(CounterType.CopierA4Mono);
            counterA4Mono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.20", printerDevice);
            Statistic.AddCounter(printerDevice, counterA4Mono);


            var counterA3 = new Counter(CounterType.CopierA3);
            counterA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.21", printerDevice);
            Statistic.AddCounter(printerDevice, counterA3);

            // LifeCounter takes its Total from one OID and its Color from the sum of five further
            // OIDs.
            var lifeCount = new Counter(CounterType.LifeCounter);
            lifeCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0", printerDevice);
            lifeCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            lifeCount.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            lifeCount.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
            lifeCount.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
            lifeCount.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
            // Mono is derived rather than read, e.g. Total 10000 and color reads 1200 + 800 + 300
            // + 150 + 50 = 2500 give Mono 7500.
            lifeCount.Mono = lifeCount.Total - lifeCount.Color;
            Statistic.AddCounter(printerDevice, lifeCount);


        }
    }
}
