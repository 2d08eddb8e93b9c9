/*
 * Reads counters, supplies and firmware for one mono multifunction model by adding model rules on
 * top of the shared Samsung logic. The constructor stores the device, and every override then
 * reads from it or writes to it. Capability flags are fixed values. Firmware and the black toner
 * part number come from SNMP, and supply types are reclassified after the base list loads.
 * Counters start from the shared default engine; when the device's counters.json page returns a
 * body with content, its printed and copied totals replace the default ones.
 */
using System;
using System.Linq;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungSLM4070FR : SamsungStatistics
    {
        /// <summary>
        /// Every later call acts on the device stored here, and the counters URL is built from its
        /// resolved address.
        /// </summary>
        public SamsungSLM4070FR(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        /// <summary>
        /// This flag and the four in the methods below are constants for this model, so no query is
        /// sent to the device for them.
        /// </summary>
        public override void GetIsColor()
        {
            device.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override string GetFirmwareVersion()
        {
            // The SNMP reply is turned into text as received, with no trimming or parsing.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.2.0", device).ToString();
        }

        public override void LoadSuppliesList()
        {
            // The base list has to load first, because the loop below only changes supplies it has
            // already created.
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                // Only black toner gets a part number, and each matching supply costs one SNMP
                // request.
                if (supply.ColorantValue.ToLower() == "black" && supply.Type == SupplyType.Toner)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", device).ToString();
                }

                // This check runs before the Other check below, so a transfer roller that arrived
                // as Other ends as Tr, not TRL.
                if (supply.Description.ToLower().Contains("transfer roller"))
                {
                    supply.Type = SupplyType.Tr;
                }

                // Any supply still typed Other after the checks above is moved to TRL.
                if (supply.Type == SupplyType.Other)
                {
                    supply.Type = SupplyType.TRL;
                }
            }
        }

        /// <summary>
        /// The default engine fills the list first, so a failed or empty JSON request still leaves
        /// counters in place.
        /// </summary>
        public override void LoadCountersList()
        {            
            //Samsung default counters (general and billing)
            new Engines.SamsungDefaultEngine(device).LoadCountersList();

            //Specifics

            var jsonResponse = "";
            try
            {
                // The page is fetched over plain HTTP from the resolved address. Any exception
                // here or below is caught and only logged, and the counters stay as they were at
                // that point.
                HttpInspector httpInspector = new HttpInspector("http://" + device.IpAddressResolved + "/sws/app/information/counters/counters.json");
                jsonResponse = httpInspector.RequestHTML();

                // A body of only white space means the page gave no counters, so the default
                // engine's counters are kept unchanged.
                if (jsonResponse != null && jsonResponse.Trim().Length == 0)
                {
                    AgentSDK.Log.Trace("Number of JSON items is 0. Using Samsung default.");
                    return;
                }

                //Removing Samsung default counters
                Counter tmpCounter;
                // ToList iterates over a copy, so removing from CountersList inside the loop does
                // not disturb the enumeration.
                foreach (Counter counter in device.CountersList.ToList())
                {
                    if (counter.Type == CounterType.PrintedImpressions || counter.Type == CounterType.CopiedImpressions)
                        device.CountersList.Remove(counter);
                }

                // Each JSON counter is mono only, because Mono copies Total. Example: a value of
                // 5120 gives Total 5120 and Mono 5120.
                tmpCounter = new Counter(CounterType.PrintedImpressions);

                int printed = GetValueFromJsonResponse("GXI_BILLING_PRINT_TOTAL_IMP_CNT", jsonResponse);
                tmpCounter.Total = printed;
                tmpCounter.Mono = tmpCounter.Total;
                Statistic.AddCounter(device, tmpCounter);


                tmpCounter = new Counter(CounterType.CopiedImpressions);
                int copied = GetValueFromJsonResponse("GXI_BILLING_COPY_TOTAL_IMP_CNT", jsonResponse);
                tmpCounter.Total = copied;
                tmpCounter.Mono = tmpCounter.Total;
                Statistic.AddCounter(device, tmpCounter);
            }
            catch (Exception ex)
            {
                AgentSDK.Log.Trace("Failed to load counters via JSON: " + ex.Message);
            }
        }

        /// <summary>
        /// Finds the tag, then the first colon after it, and reads up to the next comma. Example:
        /// "TAG": 3051, yields the text " 3051", which becomes 3051 once spaces are removed.
        /// </summary>
        private int GetValueFromJsonResponse(string tagName, string jsonResponse)
        {
            try
            {
                int start = jsonResponse.IndexOf(tagName);
                // If the tag is absent, start is -1 and this IndexOf throws, so the catch returns
                // 0. A null response also ends in 0.
                start = jsonResponse.IndexOf(":", start) + 1;
                // With no comma after the value, end is -1, Substring throws, and the result is 0.
                int end = jsonResponse.IndexOf(",", start);
                return Convert.ToInt32(jsonResponse.Substring(start, end - start).Replace(" ", ""));
            }
            catch
            {
                return 0;
            }
        }
    }
}
