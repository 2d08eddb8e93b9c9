/*
 * Describes a mono copier model with duplex, fax and scan. Its counters start from the base class.
 * Two scan counters, one for the document feeder and one for the platen, are then added from the
 * device's counters.json page, fetched through HttpInspector on the configured HTTP port. Supplies
 * from the base class are normalised the same way for each entry: negative remaining values are
 * pinned, and buffer units, black transfer rollers and feed rollers are given fixed types and
 * colorants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;

using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungSCX472x : SamsungStatistics
    {
        #region IHardwareInformation
        public SamsungSCX472x(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        #endregion

        #region IPrinterStatistics
        public override void LoadCountersList()
        {
            // Base counters are added first. The web page only adds two scan counters on top of
            // them.
            base.LoadCountersList();

            string content = null; ;

            try
            {
                // The URL uses the device's configured HTTP port rather than the default port.
                var wc = new HttpInspector("http://" + printerDevice.IpAddressResolved + ":" + printerDevice.HttpCredential.Port.ToString() + "/sws/app/information/counters/counters.json");

                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {wc.ToString()}");
                content = wc.RequestHTML();

            }
            catch
            {
                // Request errors are rethrown, so the base counters are already recorded but
                // neither scan counter is added.
                throw;
            }

            if (!string.IsNullOrEmpty(content))
            {
                // Whitespace is stripped so each key is followed directly by its value, as Get
                // expects.
                content = content.Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);

                // Feeder scans and platen scans become two separate counters. When a key is
                // missing, Get returns 0 and the counter is still added with Total 0.
                Counter scanPageCounter = new Counter(CounterType.ScanDadf)
                {
                    Total = Get(content, "GXI_BILLING_DADF_SCAN_PAGE_CNT"),
                };
                Statistic.AddCounter(printerDevice, scanPageCounter);

                Counter copyCounter = new Counter(CounterType.ScanPlaten)
                {
                    Total = Get(content, "GXI_BILLING_PLATEN_SCAN_PAGE_CNT"),
                };
                Statistic.AddCounter(printerDevice, copyCounter);
            }
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            /*Ajustes em nivel de suprimentos refletindo no código legado */

            foreach (var supp in printerDevice.SuppliesList)
            {
                //se type VERY_FEW update remain for -2
                if (supp.StatusRemain < 0)
                {
                    // Every negative remaining value becomes -2 in both StatusRemain and Level.
                    supp.StatusRemain = -2;
                    supp.Level = -2;
                }

                //corrigindo o mapemento de supprimentos, refletindo o código legado
                if (supp.Type == SupplyType.r_bufferUnit)
                {
                    supp.ColorantValue = "NoApply";
                }
                // Both ColorantValue and Description are lowercased here, so a supply missing
                // either one cannot pass this step.
                if (supp.ColorantValue.ToLower().Contains("black") && supp.Description.ToLower().Contains("transfer roller"))
                {
                    supp.ColorantValue = "NoApply";
                    supp.Type = SupplyType.o_transferRollerUnit;
                }
                //Limpar resíduos do tonner preenchidos com valores de FeedRoller (Legado)
                if (supp.Type == SupplyType.r_feedRoller)
                {
                    // Feed rollers are always reported as pickup rollers with no colorant.
                    supp.Type = SupplyType.r_pickupRoller;
                    supp.ColorantValue = "NoApply";
                }
            }
        }

        /// <summary>
        /// Reads from the first match of index up to the next comma, or else the closing brace, and
        /// removes colons before parsing. For "X:7}" with index "X" the steps are ":7", then "7",
        /// then 7. A failed parse returns 0.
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
        #endregion
    }
}
