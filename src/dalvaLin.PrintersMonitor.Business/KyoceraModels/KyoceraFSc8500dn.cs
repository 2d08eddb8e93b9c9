/*
 * Reads this model's page counters itself over SNMP instead of using the base counter loader, and
 * keeps the base supply loading apart from part numbers. LoadCountersList builds one Counter per
 * CounterType in a fixed order. Each value comes from SnmpHelper.GetResponseInt32 for a given OID
 * on the device, and each counter is handed to Statistic.AddCounter as soon as it is filled.
 * GetSpecificScans runs between the copy counters and the impression table. LoadSuppliesList lets
 * the base class fill the supply list and then sets the part number of every "tk" supply to its
 * full description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFSc8500dn : KyoceraStatistics
    {
        /// <summary>
        /// Keeps the device for the later SNMP reads and logs which device is being read.
        /// </summary>
        public KyoceraFSc8500dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The base LoadCountersList is not called, so every counter this device reports comes from
        /// the reads below.
        /// </summary>
        public override void LoadCountersList()
        {
            Monitor.Business.Counters.Counter c;

            // Total
            c = new Monitor.Business.Counters.Counter(CounterType.TotalImpressions);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // GeneralBlackCopies
            c = new Monitor.Business.Counters.Counter(CounterType.GeneralBlackCopies);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            // Only one value is read for this counter, so Mono is set to the same number as Total.
            c.Mono = c.Total;
            Statistic.AddCounter(printerDevice, c);

            // ColorImpressions
            c = new Monitor.Business.Counters.Counter(CounterType.ColorImpressions);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printerDevice);
            // Total is the sum of the two reads, so 1200 mono and 300 color give 1500.
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            // GeneralColorCopies
            c = new Monitor.Business.Counters.Counter(CounterType.GeneralColorCopies);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            // Like the black copies, this counter has one read, and its value is also stored as
            // Mono.
            c.Mono = c.Total;
            Statistic.AddCounter(printerDevice, c);

            // Scan counters are collected at this point, after the copy counters and before the
            // impression table reads.
            GetSpecificScans();

            // Impressions
            c = new Monitor.Business.Counters.Counter(CounterType.Impressions);
            // From here the OIDs form a table. The column before the last two parts is .6 for
            // Total, .7 for Mono and .8 for Color, and the final part picks the row, 1 for this
            // counter and 2 to 12 for the blocks that follow.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            c.Mono = c.Total;
            // Mono ends up holding the .7 column value, and Color comes from .8. Total stays as
            // the .6 value and is not recomputed from the two.
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Impressions_Network
            c = new Monitor.Business.Counters.Counter(CounterType.Impressions_Network);
            // Same pattern as above, with row 2 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Impressions_Copier
            c = new Monitor.Business.Counters.Counter(CounterType.Impressions_Copier);
            // Row 3 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Impressions_FAX_Print
            c = new Monitor.Business.Counters.Counter(CounterType.Impressions_FAX_Print);
            // Row 4 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Impressions_FAX
            c = new Monitor.Business.Counters.Counter(CounterType.Impressions_FAX);
            // Row 5 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Impressions_Coverage
            c = new Monitor.Business.Counters.Counter(CounterType.Impressions_Coverage);
            // Row 6 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // BusinessCardCopies
            c = new Monitor.Business.Counters.Counter(CounterType.BusinessCardCopies);
            // Row 7 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // EmailIImpressions
            c = new Monitor.Business.Counters.Counter(CounterType.EmailIImpressions);
            // Row 8 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // FaxBroadcastPrints
            c = new Monitor.Business.Counters.Counter(CounterType.FaxBroadcastPrints);
            // Row 9 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // PrintEmailIImpressions
            c = new Monitor.Business.Counters.Counter(CounterType.PrintEmailIImpressions);
            // Row 10 of the table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // CreditCard
            c = new Monitor.Business.Counters.Counter(CounterType.CreditCard);
            // This counter combines two table rows, 11 and 12. The Total reads 40 and 10 give 50,
            // and Mono and Color are summed across the same two rows below.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            c.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            // The row 12 Mono and Color values are added to the row 11 values read just above, so
            // this must run after those assignments.
            c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
            Statistic.AddCounter(printerDevice, c);
        }

        /// <summary>
        /// This runs after the base supply load because it edits the list the base class fills.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // Unlike the sibling model, the part number is replaced even when it is already
                // set, and the whole description is used without trimming any character.
                if (item.Description.ToLower().Contains("tk"))
                {
                    item.PartNumber = item.Description;
                }
            }
        }


    }
}
