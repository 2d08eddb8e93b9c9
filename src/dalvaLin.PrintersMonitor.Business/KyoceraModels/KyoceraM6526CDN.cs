/*
 * Reads one printer's usage counters and supply data over SNMP and records them per device. The
 * constructor stores the PrinterDevice, and both loaders then pass it to every SnmpHelper query
 * and to Statistic.AddCounter. LoadCountersList builds one Counter per CounterType, fills Total,
 * Mono and Color from single OID values or from sums of them, and adds each counter as soon as it
 * is filled. Which per-supply counters it produces depends on whether one probe OID returns an
 * integer. LoadSuppliesList runs the base supplies logic first, then copies descriptions into part
 * numbers that are still empty.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Model-specific reader that pairs counter types with fixed SNMP OIDs and keeps the inherited
    /// supplies loading, adding only a part-number fill step on top of it.
    /// </summary>
    public class KyoceraM6526CDN : KyoceraStatistics
    {
        /// <summary>
        /// The device is stored before the log call because the message reads its manufacturer,
        /// model and resolved address through printerDevice.
        /// </summary>
        public KyoceraM6526CDN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Queries the device once per OID, in source order. Each block constructs a fresh Counter,
        /// so no Total, Mono or Color value carries over from the previous block before
        /// Statistic.AddCounter receives it.
        /// </summary>
        public override void LoadCountersList()
        {

            // The Meters counter sets only Total, taken from OidGeneral rather than a literal OID,
            // and leaves Mono and Color untouched.
            Counter c = new Counter(CounterType.Meters);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, c);

            // Color is the sum of two separate OIDs (suffix .3 plus suffix .2), so changing either
            // OID changes the colour figure.
            c = new Counter(CounterType.Printed);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", this.printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.printerDevice);
            // The Printed total is derived here rather than read from the device. For example,
            // Mono 100 with colour readings 20 and 5 gives Color 25 and Total 125.
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(this.printerDevice, c);

            c = new Counter(CounterType.Scans);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", this.printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", this.printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", this.printerDevice);
            // Unlike Printed, the Scans total comes from its own OID, so it is not forced to equal
            // Mono plus Color and may differ from their sum.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, c);

            c = new Counter(CounterType.CopyPrinted);
            // The chained assignment stores the same single reading in both Mono and Total, and
            // Color stays unset.
            c.Mono = c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, c);

            // The fax and received-page counters below each fill only Total from one OID.
            c = new Counter(CounterType.FaxSent);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, c);

            c = new Counter(CounterType.TotalPagesReceived);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, c);

            c = new Counter(CounterType.FaxPagesReceived);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, c);

            // This probe decides the supply layout. If the response text at index 11 of the .6
            // column parses as an int, twelve indexed entries are read, mapped Black, Yellow,
            // Magenta, Cyan, MaintenanceKit, WasteTonerBox, PaperFeedRoller, Fuser, TransferRoller
            // and WasteHolder for indices 1 to 10, with 11 and 12 summed into UsageTotalPages.
            // Otherwise the shorter layout in the else branch is used.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out int toner_k))
            {
                // In every supply block the same trailing index is read from three columns: .6
                // feeds Total, .7 feeds Mono and .8 feeds Color. Total is a separate reading, not
                // Mono plus Color.
                c = new Counter(CounterType.TotalPagesPerSupplyTypeBlack);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                // Yellow appears only in this branch. The fallback layout has no Yellow, Black or
                // PaperFeedRoller counter.
                c = new Counter(CounterType.TotalPagesPerSupplyTypeYellow);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeMagenta);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeCyan);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeMaintenanceKit);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeWasteTonerBox);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypePaperFeedRoller);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeFuser);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeTransferRoller);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeWasteHolder);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                // UsageTotalPages merges indices 11 and 12. Total, Mono and Color each become the
                // sum of the two entries in their own column, so Total readings of 4000 and 1500
                // give 5500.
                c = new Counter(CounterType.UsageTotalPages);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
                c.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);
                // The Mono and Color values that are stored are the .7 and .8 sums for indices 11
                // and 12 only. The earlier copy of Total into Mono is replaced before this point.
                c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
                c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);
            }
            else
            {
                // The fallback layout reuses the same .6/.7/.8 column scheme with shifted indices:
                // Magenta at 1, Cyan 2, MaintenanceKit 3, WasteTonerBox 4, Fuser 5, TransferRoller
                // 6 and WasteHolder 7. Here Mono and Color are set directly without first copying
                // Total.
                c = new Counter(CounterType.TotalPagesPerSupplyTypeMagenta);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeCyan);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeMaintenanceKit);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeWasteTonerBox);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeFuser);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeTransferRoller);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                c = new Counter(CounterType.TotalPagesPerSupplyTypeWasteHolder);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);

                // In this layout UsageTotalPages merges indices 8 and 9 instead of 11 and 12,
                // summing each column the same way as the other branch.
                c = new Counter(CounterType.UsageTotalPages);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
                c.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
                c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
                c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, c);
            }
        }

        /// <summary>
        /// Produces the supplies list through the base method, then completes it so that supplies
        /// whose description contains "tk" still carry a part number.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base call must come first, because the loop below works on the SuppliesList
            // entries as the base method leaves them.
            base.LoadSuppliesList();
            foreach (var s in this.printerDevice.SuppliesList)
            {
                // The match ignores case through ToLower, and only a null or empty PartNumber is
                // overwritten. For example, a description "Black TK toner" with no part number
                // gets PartNumber "Black TK toner", while an entry that already has a part number
                // keeps it.
                if (s.Description.ToLower().Contains("tk") && String.IsNullOrEmpty(s.PartNumber))
                    s.PartNumber = s.Description;
            }
        }
    }
}
