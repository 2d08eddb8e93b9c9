/*
 * Collects firmware, counters and supplies for one Samsung printer model. The firmware string
 * joins three SNMP values, each with a fixed-length prefix cut off. Counters start from
 * SamsungDefaultEngine, some of its entries are dropped, and those types are rebuilt from the
 * device's counters.json web page, with the page count re-read from SNMP. Supplies from the base
 * class are retyped by matching description keywords in several languages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungML551X : SamsungStatistics
    {
        public SamsungML551X(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Ajuste coforme código legado
            var firmareVersion = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.1", printerDevice).ToString().Remove(0, 28);
            var firmwareVersion2 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", printerDevice).ToString().Remove(0, 28);
            var firmwareVersion3 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", printerDevice).ToString().Remove(0, 28);

            // The three parts are joined with "¬", in the same order as they were read.
            return firmareVersion + "¬" + firmwareVersion2 + "¬" + firmwareVersion3;
        }
        public override void LoadCountersList()
        {
            SamsungDefaultEngine samsumgDefault = new SamsungDefaultEngine(printerDevice);
            // The default engine adds its counters to printerDevice.CountersList first, and the
            // loop below then prunes that list.
            samsumgDefault.LoadCountersList();

            //remover valores incorretos contabilizados por padrão
            foreach (var item in printerDevice.CountersList.ToList())
            {
                // Every counter of these six types is removed, including duplicates. They are
                // replaced below only if the web page returns content.
                if (item.Type == CounterType.PageCount)
                    printerDevice.CountersList.Remove(item);

                if (item.Type == CounterType.CopyMono)
                    printerDevice.CountersList.Remove(item);

                if (item.Type == CounterType.DuplexMono)
                    printerDevice.CountersList.Remove(item);

                if (item.Type == CounterType.ScanMono)
                    printerDevice.CountersList.Remove(item);

                if (item.Type == CounterType.FaxMono)
                    printerDevice.CountersList.Remove(item);

                if (item.Type == CounterType.FaxSent)
                    printerDevice.CountersList.Remove(item);
            }


            //carregar pelo WEB counters
            WebClient wc = new WebClient();
            string content = null;
            try
            {
                string url = "http://" + printerDevice.IpAddressResolved + "/sws/app/information/counters/counters.json";
                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {url}");
                // A download error is rethrown after the client is disposed. In that case the
                // counters removed above stay removed.
                content = wc.DownloadString(url);
            }
            catch
            {
                throw;
            }
            finally { wc.Dispose(); }

            // When the page is empty, none of the removed types, page count included, is added
            // back.
            if (!string.IsNullOrEmpty(content))
            {
                // Stripping all whitespace puts each key directly beside its value for Get's
                // positional parsing.
                content = content.Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);

                Counter counter = new Counter(CounterType.ScanMono)
                {
                    Total = Get(content, "GXI_BILLING_SEND_TO_TOTAL_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                // Copy mono is the sum of simplex and duplex black-and-white copies. For example,
                // 100 simplex and 20 duplex give a Mono of 120.
                counter = new Counter(CounterType.CopyMono)
                {
                    Mono = Get(content, "GXI_BILLING_SIMPLEX_BW_COPY_CNT") + Get(content, "GXI_BILLING_DUPLEX_BW_COPY_CNT")
                };
                // IsColor is read from the device as it already stands. With colour counts of 30
                // and 5, Total becomes 120 + 35 = 155. Otherwise Total equals Mono.
                if (printerDevice.IsColor)
                {
                    counter.Color = Get(content, "GXI_BILLING_SIMPLEX_COLOR_COPY_CNT") + Get(content, "GXI_BILLING_DUPLEX_COLOR_COPY_CNT");
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.FaxMono)
                {
                    Mono = Get(content, "GXI_BILLING_FAX_TOTAL_IMP_CNT"),
                    Total = Get(content, "GXI_BILLING_FAX_TOTAL_IMP_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.DuplexMono)
                {
                    Mono = Get(content, "GXI_BILLING_DUPLEX_BW_TOTAL_CNT"),
                };
                if (printerDevice.IsColor)
                {
                    counter.Color = Get(content, "GXI_BILLING_DUPLEX_COLOR_TOTAL_CNT");
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.FaxSent)
                {
                    Total = Get(content, "GXI_BILLING_EMBEDDED_FAX_SENT_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                // The page count is re-read from SNMP last and only when web content exists, so it
                // is added to replace the default engine's entry removed above.
                counter = new Counter(CounterType.PageCount)
                {
                    Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
                };
                Statistic.AddCounter(printerDevice, counter);
            }
        }
        /// <summary>
        /// Reads the first occurrence of index and takes the text up to the next comma, or else the
        /// closing brace. It drops colons and parses an Int32. Any leftover non-digit character, or
        /// a value too large for Int32, yields 0.
        /// </summary>
        protected int Get(string json, string index)
        {
            try
            {
                if ((json != null) && (json.Contains(index)))
                {
                    string ret = json.Substring(json.IndexOf(index) + index.Length);

                    if (ret.Contains(","))
                        ret = ret.Remove(ret.IndexOf(","));
                    else if (ret.Contains("}"))
                        ret = ret.Remove(ret.IndexOf("}"));

                    if (ret.Contains(":"))
                        ret = ret.Replace(":", string.Empty);

                    ret = ret.Replace(",", string.Empty);
                    Int32 _val;
                    Int32.TryParse(ret, out _val);

                    return _val;

                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Walks a copy of the list, but every change here is made to the supply objects
            // themselves.
            foreach (Supply supp in printerDevice.SuppliesList.ToList())
            {
                // Descriptions are compared lowercased against the same part name in several
                // languages.
                if ((supp.Description.ToLower().Contains("transfer roller")) ||
                    (supp.Description.ToLower().Contains("rodillo de transferencia")) ||
                    (supp.Description.ToLower().Contains("rolos de transferencia")) ||
                    (supp.Description.ToLower().Contains("rolki transferowe")) ||
                    (supp.Description.ToLower().Contains("overføringsruller")) ||
                    (supp.Description.ToLower().Contains("overførselsruller")) ||
                    (supp.Description.ToLower().Contains("rodets de transferència")) ||
                    (supp.Description.ToLower().Contains("rulli di trasferimento")) ||
                    (supp.Description.ToLower().Contains("rouleaux de transfert")))
                    supp.Type = SupplyType.o_transferRollerUnit;

                // The checks are independent ifs, so the last matching rule wins. A description
                // containing both "drum" and "tray 1" ends up typed as r_pickupRoller.
                if ((supp.Description.ToLower().Contains("drum")) ||
                    (supp.Description.ToLower().Contains("tambor")) ||
                    (supp.Description.ToLower().Contains("bęben")) ||
                    (supp.Description.ToLower().Contains("tromme")) ||
                    (supp.Description.ToLower().Contains("tamburo")) ||
                    (supp.Description.ToLower().Contains("tambour")))
                    supp.Type = SupplyType.r_drum;

                if ((supp.Description.ToLower().Contains("mp roller")) ||
                    (supp.Description.ToLower().Contains("rodillo mp")) ||
                    (supp.Description.ToLower().Contains("rolo mp")) ||
                    (supp.Description.ToLower().Contains("rolka mp")) ||
                    (supp.Description.ToLower().Contains("mp rulle")) ||
                    (supp.Description.ToLower().Contains("mp rull")) ||
                    (supp.Description.ToLower().Contains("rodet mp")) ||
                    (supp.Description.ToLower().Contains("rullo mp")) ||
                    (supp.Description.ToLower().Contains("rouleau mp")))
                    supp.Type = SupplyType.r_pickupRoller;

                // Any description naming tray 1 in one of these languages is typed as a pickup
                // roller, even if an earlier rule already set another type.
                if ((supp.Description.ToLower().Contains("tray 1")) ||
                    (supp.Description.ToLower().Contains("bandeja 1")) ||
                    (supp.Description.ToLower().Contains("taca 1")) ||
                    (supp.Description.ToLower().Contains("bakke 1")) ||
                    (supp.Description.ToLower().Contains("safata 1")) ||
                    (supp.Description.ToLower().Contains("vassoio 1")) ||
                    (supp.Description.ToLower().Contains("bac 1")))
                    supp.Type = SupplyType.r_pickupRoller;
            }
        }
    }
}
