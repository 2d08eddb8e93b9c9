/*
 * Reads counters for one Samsung model, taking printed, copied, report and duplex totals from the
 * device's counters.json page in place of the ones the base class loads. The base counters load
 * first and are copied aside before five counter types are removed. If the HTTP request throws,
 * the shared default engine reloads counters and its Scanned counter is dropped. If the body is
 * only white space, the saved list is put back. Otherwise four counters are built from JSON
 * values.
 */
using System;
using System.Collections.Generic;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungSLM4072FD : SamsungStatistics
    {
        /// <summary>
        /// Stores the device that the counter loading below reads and updates.
        /// </summary>
        public SamsungSLM4072FD(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Load base counters
            base.LoadCountersList();

            //Removing default counters to this model            
            var baseCounters = new List<Counter>(device.CountersList);
            // A copy is iterated so that removing from CountersList does not disturb the loop.
            // baseCounters is a separate list, so it keeps the removed counters for the restore
            // below.
            foreach (Counter counter in new List<Counter>(device.CountersList))
            {
                // Scanned is removed along with the four types rebuilt below, so the JSON path
                // ends with no Scanned counter.
                if (counter.Type == CounterType.PrintedImpressions || counter.Type == CounterType.CopiedImpressions || counter.Type == CounterType.ReportImpressions || counter.Type == CounterType.DuplexImpressions || counter.Type == CounterType.Scanned)
                {
                    device.CountersList.Remove(counter);
                }
            }

            //Specifics
            var jsonResponse = "";
            try
            {
                var httpInspector = new HttpInspector("http://" + device.IpAddressResolved + "/sws/app/information/counters/counters.json");
                jsonResponse = httpInspector.RequestHTML();
                AgentSDK.Log.Debug($"{device.Model} ({device.IpAddressResolved}) using parser web counters loader. Url: {httpInspector}");
            }
            catch
            {
                // On a failed request, the default engine adds its counters to a list that has
                // already lost the five removed types.
                new Engines.SamsungDefaultEngine(device).LoadCountersList();

                foreach (var counter in device.CountersList)
                {
                    if (counter.Type == CounterType.Scanned)
                    {
                        // Break ends the loop right after the removal, because enumerating a List
                        // after changing it throws; only the first Scanned counter goes.
                        device.CountersList.Remove(counter);
                        break;
                    }
                }

                return;
            }           

            // A body of only white space returns here, with the base counters as they were before
            // the removal above.
            if (jsonResponse != null && jsonResponse.Trim().Length == 0)
            {
                // Replaces the list object with the copy taken before the removal, which restores
                // every base counter.
                device.CountersList = baseCounters;
                return;
            }

            // Each counter takes one JSON value as both Total and Mono. A tag missing from the
            // page yields 0.
            var tmpCounter = new Counter(CounterType.DuplexImpressions);            
                int duplex = GetValueFromJsonResponse("GXI_BILLING_DUPLEX_BW_TOTAL_CNT", jsonResponse);
                tmpCounter.Total = duplex;
                tmpCounter.Mono = tmpCounter.Total;
                Statistic.AddCounter(device, tmpCounter);            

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

            tmpCounter = new Counter(CounterType.ReportImpressions);
            int report = GetValueFromJsonResponse("GXI_BILLING_REPORT_TOTAL_IMP_CNT", jsonResponse);
            tmpCounter.Total = report;
            tmpCounter.Mono = tmpCounter.Total;
            Statistic.AddCounter(device, tmpCounter);
        }

        /// <summary>
        /// Takes the text between the first colon after the tag and the next comma, removes spaces
        /// and converts it to int, or returns 0 on any exception.
        /// </summary>
        private int GetValueFromJsonResponse(string tagName, string jsonResponse)
        {
            try
            {
                int start = jsonResponse.IndexOf(tagName);
                start = jsonResponse.IndexOf(":", start) + 1;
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
