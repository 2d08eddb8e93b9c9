/*
 * Adjusts the inherited Okidata supply and counter loading for one model and reports it as a
 * copier with duplex and scan support. Both Load overrides call the base method first and then
 * rework what it left on PrinterDevice. Supplies are retyped or given a fixed capacity.
 * PageCountTotal loses its mono and colour split, and new page counters are then built from SNMP
 * reads and added through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

public class C931
    : OkidataStatistics
{
    /// <summary>
    /// The device is assigned before logging because the message reads Model through the
    /// PrinterDevice property.
    /// </summary>
    public C931(PrinterDevice printerDevice)
    {
        this.PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {PrinterDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply item in PrinterDevice.SuppliesList)
        {
            // The match ignores case, so any supply whose description contains belt becomes
            // OtherPart, whatever type the base assigned.
            if (item.Description.ToLower().Contains("belt"))
                item.Type = SupplyType.OtherPart;
            // This check runs after the retyping in the same pass, so it sees the updated type. An
            // EmptyCapsule entry gets the fixed capacity -2 in place of any value the base set.
            if (item.Type == SupplyType.EmptyCapsule)
                item.MaxCapacity = -2;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();
        // Any PageCountTotal counter left by the base keeps its Total, but its mono and colour
        // figures are cleared to zero.
        foreach (Counter item in PrinterDevice.CountersList)
            if (item.Type == CounterType.PageCountTotal)
                item.Mono = item.Color = 0;
        // Each colour sums a simplex read and a duplex read, so PageCount matches
        // PageCount_Simplex plus PageCount_Duplex when nothing prints between reads: 400 simplex
        // and 100 duplex mono give 500.
        Counter _counter = new(CounterType.PageCount);
        _counter.Mono = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", PrinterDevice))
            + (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", PrinterDevice));
        _counter.Color = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", PrinterDevice))
            + (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", PrinterDevice));
        _counter.Total = _counter.Mono + _counter.Color;
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PageCountPrinted);
        _counter.Mono = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", PrinterDevice));
        _counter.Color = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", PrinterDevice));
        // Unlike the other counters here, this Total comes from its own read instead of Mono plus
        // Color, so it need not equal their sum.
        _counter.Total = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1", PrinterDevice));
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PageCount_Simplex);
        _counter.Mono = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", PrinterDevice));
        _counter.Color = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", PrinterDevice));
        _counter.Total = _counter.Mono + _counter.Color;
        Statistic.AddCounter(PrinterDevice, _counter);
        _counter = new(CounterType.PageCount_Duplex);
        _counter.Mono = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", PrinterDevice));
        _counter.Color = (SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", PrinterDevice));
        _counter.Total = _counter.Mono + _counter.Color;
        Statistic.AddCounter(PrinterDevice, _counter);
    }

    /// <summary>
    /// These three flags are set to true unconditionally, without querying the device.
    /// </summary>
    public override void GetIsCopier()
    {
        PrinterDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        PrinterDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        PrinterDevice.IsScan = true;
    }
}
