/*
 * Reads statistics for one mono printer model by combining fixed capability flags, SNMP queries
 * and text scraping of the device's counter web page. LoadSuppliesList first runs the base loader.
 * It then fetches the counter page once and cuts out the fusing unit, transfer roller and paper
 * feed roller sections by searching for lower-cased labels, adding a supply per section with a
 * zero level when a section cannot be parsed. Finally it overrides the black toner's remaining
 * level over SNMP. LoadCountersList fetches the same page again for the duplex total, then adds
 * total and mono print counters from SNMP. FormatParserCounter turns each scraped fragment into an
 * int, and every result is written into the shared printerDevice through Statistic.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Text;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    /// <summary>
    /// The device object is held in the inherited printerDevice field, and every override here
    /// reads from and writes to that same object.
    /// </summary>
    public class RicohSP377DNwX : RicohStatistics
    {
        /// <summary>
        /// Address of the counter page. Both loaders request it separately, so a full reading makes
        /// two HTTP requests to the device.
        /// </summary>
        private string _urlCounters;
        private string _urlSupplies;

        /// <summary>
        /// Stores the device and builds both page addresses from its resolved IP over plain HTTP
        /// with an English language parameter; no request is sent until a loader runs.
        /// </summary>
        public RicohSP377DNwX(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            _urlSupplies = "http://" + printerDevice.IpAddressResolved + "/main.asp?Lang=en-us";
            _urlCounters = "http://" + printerDevice.IpAddressResolved + "/counter.asp?Lang=en-us";
        }

        /// <summary>
        /// The capability getters query nothing. They set fixed values for this model: duplex only,
        /// with no fax, color, copier or scan.
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// Returns the string form of one SNMP response. Any exception from the query or from
        /// ToString is not caught here and reaches the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // The base loader fills printerDevice.SuppliesList first, and the toner loop at the
            // end of this method works on those entries.
            base.LoadSuppliesList();
            //valores das peças /html/body/table/tbody/tr[2]/td[2]/table/tbody/tr/td/div[4]/table[1]/tbody/tr[2]/td[2]

            var content = String.Empty;

            // Supplies are parsed from the counter page, not from _urlSupplies; the substrings
            // searched below have to appear in that page.
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_urlCounters}");
            var httpInspector = new HttpInspector(_urlCounters);

            // A request failure is rethrown before any parsing, so none of the three web supplies
            // is added and the SNMP toner override below does not run.
            try
            {
                content = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }


            //fusor
            try
            {
                // The fusing unit section runs from its label to the waste toner label. Both
                // searches use the lower-cased page, so the labels must be written in lower case
                // here.
                var startPosition = content.ToLower().IndexOf("fusing unit");
                var finalPosition = content.ToLower().IndexOf("waste toner");
                // If a label is missing, IndexOf returns -1 and Substring throws; the catch then
                // adds a 0 level entry, so the supply is always reported.
                var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

                // The slice begins at the label, so this check fails only when both labels sit at
                // the same index and the slice is empty; in that case nothing is added and the
                // catch does not run.
                if (innerTable.ToLower().IndexOf("fusing unit") > -1)
                {
                    // Inside the section, the value is the text between "others" and the next
                    // "border", with digits and dots parsed by FormatParserCounter.
                    startPosition = innerTable.ToLower().IndexOf("others");
                    finalPosition = innerTable.ToLower().IndexOf("border", startPosition);

                    var innerTd = innerTable.Substring(startPosition, finalPosition - startPosition);
                    // For example, if the slice holds only the text others and a cell reading 80%,
                    // the kept characters are "80" and the level is 80.
                    var nivelTonerCC2 = FormatParserCounter(innerTd);

                    var supply = new Supply(SupplyType.FuserKit)
                    {
                        StatusRemain = nivelTonerCC2
                    };
                    supply.Level = supply.StatusRemain;
                    supply.Description = "Fusing Unit";
                    // The fuser, transfer roller and paper feed roller entries all use the same -2
                    // capacity, on both success and failure.
                    supply.MaxCapacity = -2;

                    Statistic.AddSupply(printerDevice, supply);
                }
            }
            catch
            {
                var supply = new Supply(SupplyType.FuserKit)
                {
                    StatusRemain = 0
                };
                supply.Level = supply.StatusRemain;
                supply.Description = "Fusing Unit";
                supply.MaxCapacity = -2;

                Statistic.AddSupply(printerDevice, supply);

            }
            //transfer roller
            try
            {
                var startPosition = content.ToLower().IndexOf("transfer roller");
                var finalPosition = content.ToLower().IndexOf("paper feed roller");
                // The section ends where the paper feed roller section begins, so the two labels
                // must appear in that order.
                var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

                if (innerTable.ToLower().IndexOf("transfer roller") > -1)
                {
                    // Same "others" to "border" extraction as in the fusing unit section, applied
                    // inside the transfer roller section.
                    startPosition = innerTable.ToLower().IndexOf("others");
                    finalPosition = innerTable.ToLower().IndexOf("border", startPosition);

                    var innerTd = innerTable.Substring(startPosition, finalPosition - startPosition);
                    var nivelTonerCC2 = FormatParserCounter(innerTd);

                    var supply = new Supply(SupplyType.TransferUnitkit)
                    {
                        StatusRemain = nivelTonerCC2
                    };
                    supply.Level = supply.StatusRemain;
                    supply.Description = "Transfer Roller";
                    supply.MaxCapacity = -2;

                    Statistic.AddSupply(printerDevice, supply);
                }
            }
            catch
            {
                var supply = new Supply(SupplyType.TransferUnitkit)
                {
                    StatusRemain = 0
                };
                supply.Level = supply.StatusRemain;
                supply.Description = "Transfer Roller";
                supply.MaxCapacity = -2;

                Statistic.AddSupply(printerDevice, supply);

            }

            //paper feed roller

            try
            {
                // The paper feed roller section ends at the paper tray label. A missing or
                // misordered label sends it to the catch, which adds a level of 0.
                var startPosition = content.ToLower().IndexOf("paper feed roller");
                var finalPosition = content.ToLower().IndexOf("paper tray");
                var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

                if (innerTable.ToLower().IndexOf("paper feed roller") > -1)
                {
                    startPosition = innerTable.ToLower().IndexOf("others");
                    finalPosition = innerTable.ToLower().IndexOf("border", startPosition);

                    var innerTd = innerTable.Substring(startPosition, finalPosition - startPosition);
                    var nivelTonerCC2 = FormatParserCounter(innerTd);

                    var supply = new Supply(SupplyType.Paperfeedkit)
                    {
                        StatusRemain = nivelTonerCC2
                    };
                    supply.Level = supply.StatusRemain;
                    supply.Description = "Paper Feed Roller";
                    supply.MaxCapacity = -2;

                    Statistic.AddSupply(printerDevice, supply);
                }
            }
            catch
            {
                var supply = new Supply(SupplyType.Paperfeedkit)
                {
                    StatusRemain = 0
                };
                supply.Level = supply.StatusRemain;
                supply.Description = "Paper Feed Roller";
                supply.MaxCapacity = -2;

                Statistic.AddSupply(printerDevice, supply);

            }

            // This loop also visits the three entries added above. The type test is evaluated
            // first, so entries of other types never reach the ColorantValue check, and only
            // StatusRemain is replaced while Level keeps its base value.
            foreach (Supply supply in printerDevice.SuppliesList)
            {


                // ColorantValue is lower-cased before the check; a null value throws and stops the
                // loop.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower().Equals("black"))
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);


            }
        }

        /// <summary>
        /// Does not call the base counter loader; every counter here comes from the counter page or
        /// from SNMP.
        /// </summary>
        public override void LoadCountersList()
        {
            var content = string.Empty;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader Duplex counters. Url: {_urlCounters}");
            var httpInspector = new HttpInspector(_urlCounters);

            try
            {
                // Fetches the counter page again; a failure is rethrown before any counter is
                // added.
                content = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }


            //envelopamento de tags e codificacoes
            var startPosition = content.IndexOf("Duplex Total Page");
            // These two searches are case-sensitive on the raw page, while the slice below is
            // taken from the lower-cased copy. If either marker is missing or they are out of
            // order, Substring throws, and nothing in this method catches it, so the exception
            // reaches the caller.
            var finalPosition = content.IndexOf("divisionArea");

            //inner body
            var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

            if (innerTable.ToLower().IndexOf("duplex total page") > -1)
            {
                // The duplex value is read from the first "%" up to the next cell end.
                startPosition = innerTable.ToLower().IndexOf("%");
                finalPosition = innerTable.ToLower().IndexOf("</td", startPosition);

                var innerTd = innerTable.Substring(startPosition, finalPosition - startPosition);
                // For example, a fragment reading %">1234 keeps "1234" and gives 1234.
                var valor = FormatParserCounter(innerTd);

                // The duplex count is stored as a mono value, with Mono equal to Total.
                var counter = new Counter(CounterType.TotalDeFolhasFrenteVerso);
                counter.Total = valor;
                counter.Mono = counter.Total;
                Statistic.AddCounter(printerDevice, counter);

            }

            // The total and mono SNMP counters come after the web parse, so a parse failure above
            // means they are never added.
            var counterTotal = new Counter(CounterType.PeriodoImpressaoTotal);
            // OidGeneral is not declared in this class, so it comes from the base class.
            counterTotal.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, counterTotal);


            var counterMono = new Counter(CounterType.PeriodoImpressaoPB);
            counterMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1", printerDevice);
            counterMono.Mono = counterMono.Total;

            Statistic.AddCounter(printerDevice, counterMono);
        }

        public int FormatParserCounter(string valor)
        {

            string numero = valor;
            StringBuilder word = new StringBuilder();
            foreach (char n in numero)
            {
                // The dot is read as a decimal point under invariant culture.
                if ((Char.IsDigit(n) || n.Equals('.')))
                    word.Append(n);
            }

            var result = Convert.ToDouble(word.ToString(), CultureInfo.InvariantCulture);
            return (int)result;

        }


    }
}
