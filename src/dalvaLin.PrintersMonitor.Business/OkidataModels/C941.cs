/*
 * Reads page and paper-feeder counters over SNMP for one model and corrects the black
 * photoconductor figures after the inherited supply load. LoadCountersList builds every counter
 * itself, without calling the base version, and adds each one through Statistic.AddCounter. The
 * page counters pair simplex and duplex readings per colour, while each feeder counter holds a
 * single total. LoadSuppliesList lets the base fill PrinterDevice.SuppliesList, then overwrites
 * capacity, level and percentage for the matching entries.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

public class C941
    : OkidataStatistics
{
    /// <summary>
    /// The device is assigned before logging because the message reads Model through the
    /// PrinterDevice property, and every later read targets this device.
    /// </summary>
    public C941(PrinterDevice printerDevice)
    {
        this.PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {PrinterDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// base.LoadCountersList is not called, so for this model only the counters built here are
    /// added. PageCountTotal takes its Total from the inherited OidGeneral and gets no mono or
    /// colour split.
    /// </summary>
    public override void LoadCountersList()
    {
        Counter _counter = new(CounterType.PageCountTotal);
        _counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PageCount);
        // Each colour sums the same two OIDs that the simplex and duplex counters below read
        // separately: arcs 4 and 5 for mono, 2 and 3 for colour. Those OIDs are queried again
        // there, so the figures can differ by any pages printed in between.
        _counter.Mono = ((SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", PrinterDevice))
            + (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", PrinterDevice)));
        _counter.Color = ((SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", PrinterDevice))
            + (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", PrinterDevice)));
        _counter.Total = _counter.Mono + _counter.Color;
        Statistic.AddCounter(PrinterDevice, _counter);
        // Here the Total is computed as Mono plus Color rather than read separately, so it always
        // equals their sum.
        _counter = new(CounterType.PageCountPrinted);
        _counter.Mono = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", PrinterDevice));
        _counter.Color = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", PrinterDevice));
        _counter.Total = _counter.Mono + _counter.Color;
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PageCount_Simplex);
        _counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", PrinterDevice);
        _counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", PrinterDevice);
        // With 300 colour and 700 mono simplex pages, the Total is 1000; the duplex counter below
        // is built the same way.
        _counter.Total = _counter.Color + _counter.Mono;
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PageCount_Duplex);
        _counter.Mono = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", PrinterDevice));
        _counter.Color = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", PrinterDevice));
        _counter.Total = _counter.Color + _counter.Mono;
        Statistic.AddCounter(PrinterDevice, _counter);

        #region Paper Feeder

        // Each feeder counter carries only a Total from a single read. The column number after
        // 170.1 selects the feeder, and the final arc is 1, or 3 for a few counters. Drawer1
        // repeats the 34.1 read and Tray7 repeats the 42.1 read, so each pair reports the same
        // figure at the time of reading.
        _counter = new(CounterType.PaperCount_IncludedDrawer1);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.34.1", PrinterDevice); //Included Paper Drawer 1
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_Drawer1);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.34.1", PrinterDevice); //Included Paper Drawer 1
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_DuplexDrawer);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.42.1", PrinterDevice); //Duplex Drawer
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_IncludedDrawer2);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.36.1", PrinterDevice); //Included Paper Drawer 2
        Statistic.AddCounter(PrinterDevice, _counter);
        // Tray6 reads arc 3 of the column whose arc 1 feeds IncludedDrawer2 just above.
        _counter = new(CounterType.PaperCount_Tray6);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.36.3", PrinterDevice); //Optional Paper Drawer 2
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_Tray7);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.42.1", PrinterDevice); //Optional Duplex Drawer by brand
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_MPDrawer);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.33.1 ", PrinterDevice); //MP Drawer
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_EnvelopeDrawer);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.39.1", PrinterDevice); //Envelope Drawer
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_PhotoTray);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.41.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_FaceUpTray);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.43.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        // FaceUpTray9 uses arc 3 of the same column that FaceUpTray reads at arc 1; FormTray9 and
        // FormTray5 below pair up the same way.
        _counter = new(CounterType.PaperCount_FaceUpTray9);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.43.3", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        // The plain paper trays use columns 45, 37, 47 and 48, in the order they are added, and
        // none of them shares a column with another counter.
        _counter = new(CounterType.PaperCount_PlainPaperTray2);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.45.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_PlainPaperTray);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.37.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_PlainPaperTray3);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.47.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_PlainPaperTray4);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.48.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_FormTray5);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.49.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_FormTray9);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.49.3", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PaperCount_PerforateTray);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.50.3", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _counter);

        #endregion Paper Feeder
    }

    /// <summary>
    /// base.LoadSuppliesList runs first so the list is filled before the black photoconductor
    /// entries are adjusted; all other supplies keep the base values.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply item in PrinterDevice.SuppliesList)
        {
            // Only photoconductor supplies whose colorant contains black, ignoring case, are
            // changed.
            if (item.Type == SupplyType.PhotoConductor && item.ColorantValue.ToLower().Contains("black"))
            {
                // Both reads use a fixed row of the supplies table instead of an index taken from
                // the item, so every matching item receives the same capacity and level.
                var maxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", PrinterDevice);
                var level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", PrinterDevice);
                // StatusRemain uses integer percentage arithmetic. Level 7500 of 30000 gives 25,
                // and any fractional part is truncated. A capacity that is not positive, or a
                // negative level, leaves the base values in place.
                if (maxCapacity > 0 && level >= 0)
                {
                    // The fields are assigned before the division because StatusRemain is computed
                    // from item.Level and item.MaxCapacity, not from the locals. The guard above
                    // already rules out division by zero.
                    item.MaxCapacity = maxCapacity;
                    item.Level = level;
                    item.StatusRemain = ((item.Level * 100) / item.MaxCapacity);
                }
            }
        }
    }
}
