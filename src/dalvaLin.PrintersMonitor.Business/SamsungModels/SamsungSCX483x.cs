/*
 * Builds every counter for this model from the device's counters.json page, fetched through
 * HttpInspector on the configured HTTP port. Print, copy and duplex counters combine simplex and
 * duplex keys, and add colour counts when the device is flagged as colour. The page count is read
 * from SNMP after the web counters. Supplies come from the base class unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungSCX483x : SamsungStatistics
    {
        public SamsungSCX483x(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Base counters are never loaded here, so if the request fails or returns empty content,
        /// this method adds no counter at all.
        /// </summary>
        public override void LoadCountersList()
        {
            string content = null;

            try
            {
                var wc = new HttpInspector("http://" + printerDevice.IpAddressResolved + ":" + printerDevice.HttpCredential.Port.ToString() + "/sws/app/information/counters/counters.json");

                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {wc.ToString()}");
                content = wc.RequestHTML();
            }
            catch
            {
                // A request error is rethrown, and no counter is added.
                throw;
            }

            if (!string.IsNullOrEmpty(content))
            {
                content = content.Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);

                Counter counter = new Counter(CounterType.ScanMono)
                {
                    Total = Get(content, "GXI_BILLING_SEND_TO_TOTAL_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                // Print mono is the sum of simplex and duplex black-and-white prints. For example,
                // 500 and 40 give 540.
                counter = new Counter(CounterType.PrintMono)
                {
                    Mono = Get(content, "GXI_BILLING_SIMPLEX_BW_PRINT_CNT") + Get(content, "GXI_BILLING_DUPLEX_BW_PRINT_CNT")
                };
                // With IsColor set, colour simplex and duplex prints are added to Total. For
                // example, 540 + 60 = 600. Otherwise Total equals Mono.
                if (printerDevice.IsColor)
                {
                    counter.Color = Get(content, "GXI_BILLING_SIMPLEX_COLOR_PRINT_CNT") + Get(content, "GXI_BILLING_DUPLEX_COLOR_PRINT_CNT");
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.CopyMono)
                {
                    Mono = Get(content, "GXI_BILLING_SIMPLEX_BW_COPY_CNT") + Get(content, "GXI_BILLING_DUPLEX_BW_COPY_CNT")
                };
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

                // Mono and Total read the same fax key, so the two always match.
                counter = new Counter(CounterType.FaxMono)
                {
                    Mono = Get(content, "GXI_BILLING_FAX_TOTAL_IMP_CNT"),
                    Total = Get(content, "GXI_BILLING_FAX_TOTAL_IMP_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.DuplexMono)
                {
                    Mono = Get(content, "GXI_BILLING_DUPLEX_BW_TOTAL_CNT")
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

                // Total and Mono come from different keys: Total is every report impression, and
                // Mono only the simplex black-and-white reports.
                counter = new Counter(CounterType.ReportMono)
                {
                    Total = Get(content, "GXI_BILLING_REPORT_TOTAL_IMP_CNT"),
                    Mono = Get(content, "GXI_BILLING_SIMPLEX_BW_REPORT_CNT")
                };
                Statistic.AddCounter(printerDevice, counter);

                // The SNMP page count is added last, and only when the web page returned content.
                counter = new Counter(CounterType.PageCount)
                {
                    Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
                };
                Statistic.AddCounter(printerDevice, counter);
            }
        }

        /// <summary>
        /// Finds the first occurrence of index and keeps text up to the next comma, or else the
        /// closing brace. It strips colons and parses an Int32. Leftover non-digit characters or an
        /// overflowing value give 0, as does any exception.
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

        [Obsolete("Substituida por JalvaTec.nBilling.nInventory.MonitorRules.Devices.SamsungModelsRules.SamsumgSCX483x.Get(string, string)")]
        protected Int32 GetInJson(string json, string index)
        {
            try
            {
                if ((json != null) && (json.Contains(index)))
                {
                    string ret = json.Substring(json.IndexOf(index) + index.Length);

                    if (ret.Contains(","))
                        ret = ret.Remove(ret.IndexOf(','));
                    else if (ret.Contains("}"))
                        ret = ret.Remove(ret.IndexOf("}"));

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

        /// <summary>
        /// Uses the base class's supply list with no adjustments.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
