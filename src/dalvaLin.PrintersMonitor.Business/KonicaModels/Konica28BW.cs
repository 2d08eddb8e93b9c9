/*
 * Reads a fixed list of counters from a monochrome device over SNMP and passes each one to
 * Statistic.AddCounter as soon as it is read. Unlike BizhubC452, it does not assign CountersList
 * itself. Most OIDs match the ones BizhubC452 uses, but readings come from
 * SnmpHelper.GetResponseInt32 and are not filtered here, so which counters are kept is left to
 * AddCounter. Trays are read by fixed row position. The bool that AddCounter returns drives the
 * choice between the detailed scan counters and the TotalScans fallback.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Monochrome reader: every counter has Mono equal to Total. Color indexes are summed into
    /// Total but never split out.
    /// </summary>
    public class Konica28BW : KonicaStatistics
    {
        /// <summary>
        /// Writes the Manufacturer text onto the passed device object itself, so the caller's
        /// device is changed even if LoadCountersList is never called.
        /// </summary>
        public Konica28BW(PrinterDevice printerDevice)
        {
            // The manufacturer is set before assigning printerDevice so that the log line below and later
            // processing see it.
            printerDevice.Manufacturer = "Konica Minolta";
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Relies on the constructor having set printerDevice. Counters are handed over in the
        /// order they are read, and a second call hands them all to AddCounter again.
        /// </summary>
        public override void LoadCountersList()
        {
            // Copies sets only Total; Mono is not assigned, unlike LifeCount and Impressions
            // below.
            Counter counter = new(CounterType.Copies);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Indexes .1 to .4 of column .2 are summed with no positive check, so whatever
            // GetResponseInt32 returns for each index is added in. Mono then mirrors the sum:
            // readings of 900, 50, 0 and 0 give Total and Mono 950.
            counter = new Counter(CounterType.LifeCount);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // Impressions does the same on column .1.
            counter = new Counter(CounterType.Impressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Tray5);
            // Trays 5, 6 and 7 map to rows .3, .2 and .1 by position, the same fixed order
            // Konica20BW uses.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Tray6);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Tray7);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Scans reads .3.1.7.1, a different index from the .3.1.7.0 OID used for
            // ScannerIScanned. It is added regardless of the isScans fallback below.
            counter = new Counter(CounterType.Scans);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // AddCounter's result decides whether a detailed scan counter was recorded. If none
            // was, the overall scan count below is used so scans are not counted twice.
            bool isScans = false;
            // Each detailed scan counter is handed to AddCounter whatever was read. isScans
            // becomes true only when AddCounter returns true for at least one of them.
            counter = new Counter(CounterType.ScannerIScanned);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice);
            if (Statistic.AddCounter(printerDevice, counter))
                isScans = true;

            counter = new Counter(CounterType.ScannerJobEmail);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice);
            if (Statistic.AddCounter(printerDevice, counter))
                isScans = true;

            counter = new Counter(CounterType.ScannerJobLan);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice);
            if (Statistic.AddCounter(printerDevice, counter))
                isScans = true;

            if (!isScans)
            {
                counter = new Counter(CounterType.TotalScans);
                // Unlike the other reads, a failed or zero reply here adds nothing at all.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out var result_int))
                    if (result_int > 0)
                    {
                        counter.Total = result_int;
                        Statistic.AddCounter(printerDevice, counter);
                    }
            }

            // FaxSent reads the scalar at .2.1.3.0 and is separate from the FaxesSent counter read
            // from .3.1.8.1 further down.
            counter = new Counter(CounterType.FaxSent);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Both size counters read only index .1 of column .7, which BizhubC452 uses as its
            // monochrome part, and set Mono to match Total.
            counter = new Counter(CounterType.MonochromeCopiesBySize);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.CopiesBySize);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxesSent);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxesReceived);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
