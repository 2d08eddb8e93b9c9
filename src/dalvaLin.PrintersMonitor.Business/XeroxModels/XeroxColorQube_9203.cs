/*
 * Collects counters for another model. It first walks an SNMP table of device sub-units to find
 * which row index belongs to copy, fax, internet fax and scan. It then reads counters from one
 * vendor table using those indices. Print counters use a fixed index of 1, while the copy, scan
 * and fax counters use the discovered indices, so GetSubUnit must run before any of those reads.
 * Each counter is handed to Statistic.AddCounter, and supplies come unchanged from the inherited
 * loader.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorQube_9203 : XeroxStatistics
    {
        public XeroxColorQube_9203(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;


            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter;
            string[] subunits = new string[5];

            // The slots are 0 for copy, 1 for fax, 2 for internet fax and 3 for scan, in the order
            // GetSubUnit fills them. A slot with no matching device row is null, and concatenating
            // null gives an empty index segment in the OIDs below.
            subunits = GetSubUnit();

            string colorId = "1";
            string copyId = subunits[0];
            string faxId = subunits[1];
            string faxInternetId = subunits[2];
            string scannId = subunits[3];

            //countadores

            //Printed = Prints
            counter = new Counter(CounterType.Prints);
            // Total comes from the inherited OidGeneral reading, not from Mono + Color, so the
            // three values can disagree.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.34", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.33", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Printed = Prints
            counter = new Counter(CounterType.PagesPrinted);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.29", printerDevice);
            // Here Total is derived: mono 1200 and colour 300 give 1500. The sum is an int and, in
            // C#'s default unchecked context, wraps on overflow instead of throwing.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //Printed = Scanned Images - A mais escaneada pela impressora.
            counter = new Counter(CounterType.Scans);
            // Scans are read from the copy sub-unit row, not from the scan row.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copyId + ".20.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copyId + ".20.25", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //Copies = Copies Made;
            counter = new Counter(CounterType.Copiesmade);
            //Print Sheets 
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copyId + ".20.5", printerDevice);
            //Print Sheets 
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copyId + ".20.27", printerDevice);
            // Total is the sum of two copy-row readings, while Mono and Color come from row 1, so
            // Total is not derived from them.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.31", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Printed = Sent Pages - A mais implirmida pela impressora.
            counter = new Counter(CounterType.SentPages);
            // Sent pages are read from the copy row, with suffixes .6 and .28 forming the
            // mono/colour pair.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copyId + ".20.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copyId + ".20.28", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DrumPrintedPages);
            // Mono is read from .44 and Color from .43, the reverse of the ascending order used by
            // the other pairs.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.44", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.43", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScannedImagesScanAndFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxId + ".20.14", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScannedImagesCopyAndScan);
            // This counter is read from the internet-fax row, not from the copy or scan row.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxInternetId + ".20.17", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScannedImagesFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxId + ".20.13", printerDevice);
            // Fax images use the same suffix .13 summed over both fax rows; for example, 40 plain
            // fax plus 5 internet fax gives 45.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxInternetId + ".20.13", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScannedImagesDarkroom);
            // Four readings from the scan row are summed into one Total.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scannId + ".20.11", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scannId + ".20.12", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scannId + ".20.21", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scannId + ".20.23", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScannedImagesTotalA4);
            // The three paper-size scan counters use the fixed row 1, like the print counters.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.80", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScannedImagesTotalA3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.81", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScannedImagesTotalOther);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + colorId + ".20.82", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Identifica o subunit dos contadores
        /// </summary>
        /// <returns></returns>
        private string[] GetSubUnit()
        {
            // The walk starts at index 0 of the column so the first GetNext returns the first real
            // row; each call updates next in place.
            string next = "1.3.6.1.2.1.25.3.2.1.3.0";
            string valor = string.Empty;
            string[] saida = new string[4];
            int identificador = 0;
            Dictionary<Int32, string> dicionario = new Dictionary<int, string>();

            while (true)
            {
                try
                {
                    SnmpHelper.GetNextResponse(ref next, printerDevice);
                    // Once the returned OID no longer contains the column prefix, the walk has
                    // left the column and ends.
                    if (next.IndexOf("1.3.6.1.2.1.25.3.2.1.3") == -1)
                        break;

                    // The row index is whatever follows the prefix; for example,
                    // ".1.3.6.1.2.1.25.3.2.1.3.5" becomes 5. A non-numeric remainder throws and,
                    // like a failed request, ends the walk.
                    identificador = Convert.ToInt32(next.TrimStart('.').Replace("1.3.6.1.2.1.25.3.2.1.3.", ""));
                }
                catch
                {
                    break;
                }

                try
                {
                    // The value is read by a direct request for the discovered row. An index of 0
                    // skips that request and leaves valor unchanged.
                    if (identificador != 0)
                        valor = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.3.2.1.3." + identificador.ToString(), printerDevice).ToString();
                }
                catch
                {
                    // Setting next to null keeps a row whose value could not be read out of the
                    // dictionary.
                    next = null;
                }

                if (next != null)
                {
                    dicionario.Add(identificador, valor);
                }
            }

            // Matching is case-insensitive and ordered: "copy" first, then "scann", then "fax"
            // split by whether "internet" also appears. For example, "Internet Fax" goes to slot 2
            // and "Scanner" to slot 3. Rows matching nothing are dropped, and when several rows
            // match one slot, the one visited last is kept.
            foreach (var item in dicionario)
            {
                if (item.Value.ToLower().IndexOf("copy") > -1)
                {
                    saida[0] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("scann") > -1)
                {
                    saida[3] = item.Key.ToString();
                }
                else if ((item.Value.ToLower().IndexOf("fax") > -1) && (item.Value.ToLower().IndexOf("internet") == -1))
                {
                    saida[1] = item.Key.ToString();
                }
                else if ((item.Value.ToLower().IndexOf("fax") > -1) && (item.Value.ToLower().IndexOf("internet") > -1))
                {
                    saida[2] = item.Key.ToString();
                }
            }

            // Slots that no row matched are returned as null.
            return saida;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
