/*
 * Collects counters for one Samsung printer model from two sources. The page count comes from
 * SNMP. The other counters come from a counters.json page that is downloaded over plain HTTP from
 * the device and read with a simple string search. Supply loading is handed to the
 * SamsungSLM3325ND class, built around the same device. Every counter is recorded through
 * Statistic.AddCounter against the shared printerDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungML371X : SamsungStatistics
    {
        /// <summary>
        /// Keeps the device for all later SNMP and HTTP calls and logs which device is being read.
        /// </summary>
        public SamsungML371X(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Builds a SamsungSLM3325ND around this same device and lets it load the supplies, so that
        /// class's supply rules decide this model's supply list.
        /// </summary>
        public override void LoadSuppliesList()
        {
            //Utilizando o SLM3325ND como modelo base para obtenção dos enums dos suprimentos
            SamsungSLM3325ND samsumgSLM3325DND = new SamsungSLM3325ND(printerDevice);

            samsumgSLM3325DND.LoadSuppliesList();


        }

        public override void LoadCountersList()
        {
            // The SNMP page count is added before any HTTP request, so it is already recorded even
            // if the download below throws.
            Counter counter = new Counter(CounterType.PageCount)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //carregar pelo WEB counters
            WebClient wc = new WebClient();
            string content = null;
            try
            {
                string url = "http://" + printerDevice.IpAddressResolved + "/sws/app/information/counters/counters.json";
                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {url}");
                // A download error is rethrown unchanged. The finally block still disposes the
                // client, and no web counter is added.
                content = wc.DownloadString(url);
            }
            catch
            {
                throw;
            }
            finally { wc.Dispose(); }

            if (!string.IsNullOrEmpty(content))
            {
                // Removing every space, tab and line break puts each key right next to its value,
                // which the positional parsing in Get depends on.
                content = content.Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);

                counter = new Counter(CounterType.ReportMono)
                {
                    Total = Get(content, "GXI_BILLING_REPORT_TOTAL_IMP_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                // Mono and Total both read the same key, so a mono-only device reports equal
                // values.
                counter = new Counter(CounterType.PrintMono)
                {
                    Mono = Get(content, "GXI_BILLING_PRINT_TOTAL_IMP_CNT"),
                    Total = Get(content, "GXI_BILLING_PRINT_TOTAL_IMP_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.CopyMono)
                {
                    Mono = Get(content, "GXI_BILLING_COPY_TOTAL_IMP_CNT"),
                    Total = Get(content, "GXI_BILLING_COPY_TOTAL_IMP_CNT")
                };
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
                    Total = Get(content, "GXI_BILLING_DUPLEX_BW_TOTAL_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.FaxSent)
                {
                    Total = Get(content, "GXI_BILLING_EMBEDDED_FAX_SENT_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

            }
        }
        /// <summary>
        /// Finds the first occurrence of index anywhere in the text and reads what follows it up to
        /// the next comma, or else the next closing brace. It strips colons and parses the rest as
        /// an Int32. For example, "A:12,B:3}" with index "A" gives ":12", then "12", then 12.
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
                    // If anything other than digits is left, or the number is out of Int32 range,
                    // TryParse fails and leaves _val at 0, so 0 is returned.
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
    }
}
