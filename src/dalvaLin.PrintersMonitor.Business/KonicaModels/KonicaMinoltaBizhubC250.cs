/*
 * Builds this model's counter list by reading SNMP values one at a time from the stored device,
 * parsing each as an int and, for most counters, keeping only positive readings. Several readings
 * are summed into a Total, and some of the same readings are summed again into Color, so Mono
 * falls out as the difference. LoadCountersList gathers everything in a local list and assigns it
 * to the device's CountersList at the end. Supplies come from the base class unchanged, and the
 * constructor stores the device every read uses.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubC250 : KonicaStatistics
    {
        public KonicaMinoltaBizhubC250(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Reading => " + printerDevice.Manufacturer + ", " + printerDevice.Model + ", " + printerDevice.IpAddressResolved);

        }
        /// <summary>
        /// Each read is GetResponse(...).ToString() passed to int.TryParse. A reading that fails to
        /// parse, or is zero or negative, leaves the counter field as it was. TryParse sets value
        /// to 0 on failure, so value holds either the last parsed reading or 0.
        /// </summary>
        public override void LoadCountersList()
        {
            var counters = new List<Counter>();
            var counter = new Counter(CounterType.Total);
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, this.printerDevice).ToString(), out int value))
                if (value > 0)
                    counter.Total = value;
            // The Total counter is added even when the OidGeneral reading was missing or not
            // positive.
            counters.Add(counter);

            var faxTotal = new Counter(CounterType.Fax);
            var faxMono = new Counter(CounterType.FaxMono);
            // PrintPages sums four readings into Total and the last three of them again into
            // Color, so Mono equals the first. Example: readings 1000, 200, 50 and 30 give Total
            // 1280, Color 280 and Mono 1000.
            counter = new Counter(CounterType.PrintPages);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total += value;

            // This assignment sits outside the positive check, so faxTotal takes the second
            // reading as parsed, zero or negative included, or 0 if the read failed; faxMono below
            // takes the fourth reading the same way.
            faxTotal.Total = value;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total += value;

            faxMono.Total = value;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color += value;

            // A reading skipped by its positive check drops out of Total and Color alike, so the
            // difference still leaves just the first reading in Mono.
            counter.Mono = counter.Total - counter.Color;

            if (counter.Total > 0)
                counters.Add(counter);

            var copyPageCounter = new Counter(CounterType.CopyPage);
            var copyAliveSheetCounter = new Counter(CounterType.CopySheet);
            var copyDuplexCounter = new Counter(CounterType.CopyDuplex);
            // PrintSheets follows the PrintPages pattern with the other row of readings.
            // copyPageCounter takes the second reading only when it is positive, while
            // copyAliveSheetCounter and copyDuplexCounter take the third and fourth as parsed.
            counter = new Counter(CounterType.PrintSheets);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;


            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                {
                    counter.Total += value;
                    copyPageCounter.Total = value;
                }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total += value;

            copyAliveSheetCounter.Total = value;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total += value;

            copyDuplexCounter.Total = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color = value;

            // These two reads add to Color without a positive check, unlike their Total
            // counterparts, so a negative reading lowers Color and raises the derived Mono by the
            // same amount.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", this.printerDevice).ToString(), out value))
                counter.Color += value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", this.printerDevice).ToString(), out value))
                counter.Color += value;

            counter.Mono = counter.Total - counter.Color;

            if (counter.Total > 0)
                counters.Add(counter);

            // Total and Mono are both set from this one reading.
            counter = new Counter(CounterType.ScannedTiffs);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                {
                    counter.Total = counter.Mono = value;
                }
            if (counter.Total > 0)
                counters.Add(counter);

            // Total, Mono and Color come from three separate reads rather than being derived. The
            // counter is kept only when Total is positive, whatever Mono and Color hold.
            counter = new Counter(CounterType.Faxes);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Mono = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color = value;

            if (counter.Total > 0)
                counters.Add(counter);

            // The counter is added from inside the positive branch, so a missing or zero reading
            // adds nothing.
            counter = new Counter(CounterType.CopyUnknow);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                {
                    counter.Total = value;
                    counters.Add(counter);
                }

            // CopyPages and CopySheets take Total as Mono plus Color and are added without any
            // check, even when both of their reads are missing.
            counter = new Counter(CounterType.CopyPages);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Mono = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color = value;

            counter.Total = counter.Mono + counter.Color;
            counters.Add(counter);

            counter = new Counter(CounterType.CopySheets);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Mono = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Color = value;

            counter.Total = counter.Mono + counter.Color;
            counters.Add(counter);

            counter = new Counter(CounterType.ScannedSheets);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                counters.Add(counter);

            counter = new Counter(CounterType.ScannedPages);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", this.printerDevice).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                counters.Add(counter);

            // Assigning replaces the device's list rather than appending to it, so any counters it
            // held before are dropped.
            this.printerDevice.CountersList = counters;

        }
        /// <summary>
        /// Supplies are left exactly as the base class loads them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
