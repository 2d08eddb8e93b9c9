/*
 * Reads usage counters from one device over SNMP and records each through Statistic.AddCounter,
 * then fills in missing supply part numbers. The constructor must run first, because it sets the
 * inherited printerDevice that every SNMP read and AddCounter call uses. LoadCountersList creates
 * a fresh Counter for each reading and fills Total from one OID or from the sum of two. For most
 * kinds it then copies Total into Mono. Color is never set, and the fax and scan counters leave
 * Mono untouched.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFS1118MFP : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that both Load methods read, and logs its
        /// manufacturer, model and resolved address at debug level.
        /// </summary>
        public KyoceraFS1118MFP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Copied takes its total from the inherited OidGeneral rather than a literal OID. With
            // no colour split, the whole total is booked as mono.
            Counter counter = new(CounterType.Copied);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // Each reading reassigns counter to a new instance, so it starts from the
            // constructor's values instead of carrying over the previous reading's Total or Mono.
            counter = new(CounterType.PrinterCopied);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.FaxPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.ListPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            #region ***** FAX *****
            // The fax and scan counters below fill only Total, so Mono and Color keep whatever the
            // Counter constructor gives them.
            counter = new(CounterType.FaxTransmitted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
            #endregion ***** FAX *****

            #region ***** SCAN *****

            counter = new(CounterType.Scanned);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            #region _| ADF |_

            // Two OIDs are summed into one total; for example, 30 from the first read and 12 from
            // the second give Total 42.
            counter = new(CounterType.ScanJobsPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            #endregion _| ADF |_

            #region _| FLATBED |_

            // The flatbed counters read entries of the same table at indices 1 to 7 and then 9,
            // and each mirrors its Total into Mono.
            counter = new(CounterType.PagesByClientCopying);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesByClientCopyingPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesByClientPrinting);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesByClientPrintingPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesSent);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesSentPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.SentPrintedFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.FirstGenerationCopied);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);
            #endregion _| FLATBED |_

            #endregion

        }

        /// <summary>
        /// Runs the base loading first, then walks printerDevice.SuppliesList. Any supply whose
        /// lower-cased Description contains "tk" and whose PartNumber is null or empty gets its
        /// Description as the part number, while an existing part number is kept. For example,
        /// "TK-1115" lowercases to "tk-1115", matches, and becomes the PartNumber in its original
        /// case.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if ((supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber)))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
