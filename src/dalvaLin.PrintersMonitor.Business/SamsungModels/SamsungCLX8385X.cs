/*
 * Builds the CLX-8385X counters from two sources. An SNMP read gives the printer-engine total, and
 * the device's billing-counters web page supplies everything else. HtmlHelper keeps state between
 * calls: GetValueAtRigthOf returns whether a label was found and leaves its number in ValueBuffer.
 * Each read of ValueBuffer must therefore follow a successful lookup. Each counter is filled and
 * handed to Statistic.AddCounter before the variable is reused for the next one. Supplies come
 * from the base class unchanged.
 */
using HtmlAgilityPack;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLX8385X : SamsungStatistics
    {
        #region Methods

        public SamsungCLX8385X(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Loads

        public override void LoadCountersList()
        {
            Counter counter;

            #region Bypass

            // This counter is added before any HTTP work. It is therefore recorded even when the
            // page cannot be downloaded.
            counter = new Counter(CounterType.PrinterEngine)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            Statistic.AddCounter(printerDevice, counter);

            // {0} is replaced with the device's resolved IP address when the page is requested.
            var pageOid = "http://{0}/Information/billing_counters.htm";

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {pageOid}");

            // Failures from downloading or parsing are rethrown unchanged to the caller. The
            // engine counter above has already been added by then.
            try
            {
                HtmlHelper htmlHelper = new HtmlHelper();

                // When Download returns false, none of the web-based counters below are added.
                if (htmlHelper.Download(string.Format(pageOid, printerDevice.IpAddressResolved)))
                {
                    counter = new Counter(CounterType.BlackAndWhite);

                    // Color is derived as Total minus Mono, and only when the black label is
                    // found. For example, 1000 total and 700 black give 300 color. If
                    // "totalimpressions" is missing, the subtraction uses the counter's initial
                    // Total.
                    if (htmlHelper.GetValueAtRigthOf("totalimpressions"))
                        counter.Total = htmlHelper.ValueBuffer;

                    if (htmlHelper.GetValueAtRigthOf("blackimpressions"))
                    {
                        counter.Mono = htmlHelper.ValueBuffer;
                        counter.Color = counter.Total - counter.Mono;
                    }
                    
                    Statistic.AddCounter(printerDevice, counter);

                    counter = new Counter(CounterType.Copies);

                    // A label that is missing leaves that part at the counter's initial value. The
                    // Total line below still sums both parts.
                    if (htmlHelper.GetValueAtRigthOf("blackcopiedimpressions"))
                        counter.Mono = htmlHelper.ValueBuffer;
                    
                    if (htmlHelper.GetValueAtRigthOf("colorcopiedimpressions"))
                        counter.Color = htmlHelper.ValueBuffer;

                    counter.Total = counter.Mono + counter.Color;
                    
                    Statistic.AddCounter(printerDevice, counter);

                    counter = new Counter(CounterType.ScansSent);

                    // ADF and platen scans are summed. The += only adds correctly after the first
                    // assignment; if "dadfscan" is missing, platen scans add to the initial Total.
                    if (htmlHelper.GetValueAtRigthOf("dadfscan"))
                        counter.Total = htmlHelper.ValueBuffer;

                    if (htmlHelper.GetValueAtRigthOf("platenscan"))
                        counter.Total += htmlHelper.ValueBuffer;

                    Statistic.AddCounter(printerDevice, counter);

                    counter = new Counter(CounterType.FacsimileSent);

                    if (htmlHelper.GetValueAtRigthOf("faximagessent"))
                        counter.Total = htmlHelper.ValueBuffer;
                    
                    Statistic.AddCounter(printerDevice, counter);

                    counter = new Counter(CounterType.FacsimileReceived);

                    if (htmlHelper.GetValueAtRigthOf("faximagesreceived"))
                        counter.Total = htmlHelper.ValueBuffer;
                    
                    Statistic.AddCounter(printerDevice, counter);

                    counter = new Counter(CounterType.BlackAndWhite2SidedImpressions);

                    // The page gives sheets, and each sheet counts as two impressions, so 150
                    // sheets become 300.
                    if (htmlHelper.GetValueAtRigthOf("2sidedsheets"))
                        counter.Total = htmlHelper.ValueBuffer * 2;
                    
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            catch
            { throw; }

           
            #endregion
        }

        /// <summary>
        /// Supplies for this model need no adjustment and come straight from the base class.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        #endregion

        #endregion

    }

}
