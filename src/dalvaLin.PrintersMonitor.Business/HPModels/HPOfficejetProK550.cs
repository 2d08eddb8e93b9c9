/*
 * Gathers page counters for one printer by combining an SNMP total with per-paper-size counts
 * taken from the device's usage.htm page, and leaves supplies to the base class. The SNMP total is
 * stored first, with its value copied into Mono. LoadCountersList then downloads the page through
 * HtmlHelper. For each size label it finds, it adds a counter whose Total and Mono both take the
 * helper's parsed value.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
    using FensaTra.SDK.Setup;
    using System;

    public class HPOfficejetProK550 : HPStatistics
    {
        /// <summary>
        /// Pairs a label searched for on the usage page with the counter type its value is filed
        /// under.
        /// </summary>
        public class ReferenceCounterPage
        {
            public string Reference { get; set; }
            public CounterType Type { get; set; }

            public ReferenceCounterPage(string reference, CounterType type)
            {
                this.Reference = reference;
                this.Type = type;
            }
        }

        /// <summary>
        /// Does no network work; all fetching happens in LoadCountersList.
        /// </summary>
        public HPOfficejetProK550(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            HtmlHelper htmlHelper = new HtmlHelper();
            bool isOk;

            string strURL = "http://" + this.printerDevice.IpAddressResolved + "/usage.htm";

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {strURL}");

            try
            {
                // Exceptions from Download are rethrown unchanged. A false return skips the
                // per-size counters but keeps the SNMP counter already added.
                isOk = htmlHelper.Download(strURL, true);
            }
            catch
            {
                throw;
            }

            if (isOk)
            {
                ReferenceCounterPage[] pages =
                {
                    new ReferenceCounterPage("a4", CounterType.A4),
                    new ReferenceCounterPage("letter", CounterType.Letter),
                    new ReferenceCounterPage("legal", CounterType.Legal),
                    new ReferenceCounterPage("othersizes", CounterType.Prints)
                };

                // ValueBuffer is read right after each successful GetValueAtRigthOf, since the
                // helper holds the latest match there; a label that is not found adds nothing. The
                // othersizes count is filed as CounterType.Prints.
                foreach (ReferenceCounterPage page in pages)
                {
                    if (htmlHelper.GetValueAtRigthOf(page.Reference))
                    {
                        counter = new Counter(page.Type);
                        counter.Total = htmlHelper.ValueBuffer;
                        counter.Mono = htmlHelper.ValueBuffer;

                        Statistic.AddCounter(this.printerDevice, counter);
                    }

                }

            }
        }

        public override void LoadSuppliesList()
        {
            // Supplies come entirely from the HPStatistics implementation.
            base.LoadSuppliesList();
        }
    }
}
