/*
 * Collects page, scan and paper-tray counters from one printer over SNMP and adds each one through
 * Statistic.AddCounter for the device given to the constructor. LoadCountersList first reads a
 * fixed set of counters. Most totals are computed as Mono plus Color, and the PageCount figures
 * are reused to derive the simplex counter. It then asks LoadOidList for a map of tray names to
 * table row indexes. That map comes from walking one table column with get-next requests, and each
 * recognised name picks a counter type whose value is read from another column at the same row.
 * The constructor must run first, since every read targets the PrinterDevice it stores.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

public class C911
    : OkidataStatistics
{
    /// <summary>
    /// The device is stored before logging because the message reads Model through the
    /// PrinterDevice property, which would still be unset if these two lines were swapped; every
    /// later SNMP read also targets this stored device.
    /// </summary>
    public C911(PrinterDevice printerDevice)
    {
        this.PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {PrinterDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Each block creates a fresh Counter, fills it from SNMP reads and adds it. Order matters only
    /// where the simplex block reuses the PageCount figures read just before it.
    /// </summary>
    public override void LoadCountersList()
    {
        Counter _generic = new(CounterType.PageCountTotal);
        _generic.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _generic);
        _generic = new(CounterType.PageCount);
        _generic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", PrinterDevice);
        _generic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", PrinterDevice);
        // The total is computed rather than read, so it always equals the two reads: 600 mono and
        // 400 colour give 1000.
        _generic.Total = (_generic.Mono + _generic.Color);
        Statistic.AddCounter(PrinterDevice, _generic);
        // This keeps the PageCount counter reachable after _generic is reassigned, so the simplex
        // block can subtract from the mono and colour values just read.
        Counter _pageCount = _generic;
        _generic = new(CounterType.PageCountPrinted_Simplex);
        _generic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.100", PrinterDevice);
        _generic.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.100", PrinterDevice);
        // The two colour reads are summed first, then subtracted from the PageCount colour and
        // doubled. With PageCount colour 1000 and reads of 150 and 50, this gives (1000 - 200) * 2
        // = 1600. If the sum exceeds the page count, the figure is negative.
        _generic.Color = (_pageCount.Color - _generic.Color) * 2;
        _generic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.100", PrinterDevice);
        _generic.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.100", PrinterDevice);
        // Mono follows the same arithmetic, using its own pair of reads and the PageCount mono
        // value.
        _generic.Mono = (_pageCount.Mono - _generic.Mono) * 2;
        _generic.Total = (_generic.Mono + _generic.Color);
        Statistic.AddCounter(PrinterDevice, _generic);
        // The remaining counters come from arc 1 of the 170 table rather than arc 100 of the 150
        // table, and each is read independently of the others.
        _generic = new(CounterType.PageCountPrinted);
        _generic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", PrinterDevice);
        _generic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", PrinterDevice);
        _generic.Total = (_generic.Mono + _generic.Color);
        Statistic.AddCounter(PrinterDevice, _generic);
        _generic = new(CounterType.PageCounter_Simplex);
        _generic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", PrinterDevice);
        _generic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", PrinterDevice);
        _generic.Total = (_generic.Mono + _generic.Color);
        Statistic.AddCounter(PrinterDevice, _generic);
        _generic = new(CounterType.PageCountPrinted_Duplex);
        _generic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", PrinterDevice);
        _generic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", PrinterDevice);
        _generic.Total = (_generic.Mono + _generic.Color);
        Statistic.AddCounter(PrinterDevice, _generic);
        // These three counters carry only a Total; Mono and Color are not set here.
        _generic = new(CounterType.PageCounter_Duplex);
        _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _generic);
        _generic = new(CounterType.PageCounter_PrintedImpression);
        _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _generic);
        _generic = new(CounterType.ScanCount);
        _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, _generic);

        // Names are upper-cased before matching, so Tray1 and TRAY1 select the same case. Any name
        // not listed is skipped and produces no counter.
        foreach (var _tray in LoadOidList(PrinterDevice))
        {
            switch (_tray.Key.ToUpper())
            {
                case "TRAY1":
                    _generic = new(CounterType.PaperCount_Tray1);
                    // This reads column 7 at the tray's row, so a tray named Tray2 at row 3 reads
                    // the OID ending in 100.2.1.1.7.3. Every case below follows the same pattern.
                    _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + _tray.Value, PrinterDevice);
                    Statistic.AddCounter(PrinterDevice, _generic);
                    break;
                case "TRAY2":
                    _generic = new(CounterType.PaperCount_Tray2);
                    _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + _tray.Value, PrinterDevice);
                    Statistic.AddCounter(PrinterDevice, _generic);
                    break;
                case "TRAY3":
                    _generic = new(CounterType.PaperCount_Tray3);
                    _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + _tray.Value, PrinterDevice);
                    Statistic.AddCounter(PrinterDevice, _generic);
                    break;
                case "TRAY4":
                    _generic = new(CounterType.PaperCount_Tray4);
                    _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + _tray.Value, PrinterDevice);
                    Statistic.AddCounter(PrinterDevice, _generic);
                    break;
                case "TRAY5":
                    _generic = new(CounterType.PaperCount_Tray5);
                    _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + _tray.Value, PrinterDevice);
                    Statistic.AddCounter(PrinterDevice, _generic);
                    break;
                case "ENVELOPEFEEDER":
                    _generic = new(CounterType.PaperCount_EnvelopeTray);
                    _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + _tray.Value, PrinterDevice);
                    Statistic.AddCounter(PrinterDevice, _generic);
                    break;
                case "MPTRAY":
                    _generic = new(CounterType.PaperCount_ManualInput);
                    _generic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + _tray.Value, PrinterDevice);
                    Statistic.AddCounter(PrinterDevice, _generic);
                    break;
            }
        }
    }

    /// <summary>
    /// Walks one table column with repeated get-next requests. GetNextResponse advances _oid by
    /// reference to the OID it answered. The loop ends once that OID no longer contains the column
    /// prefix or the returned value is null.
    /// </summary>
    private Dictionary<string, int> LoadOidList(PrinterDevice printerDevice)
    {
        Dictionary<string, int> _list = [];
        string _oid = ".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.2";
        object _value = SnmpHelper.GetNextResponse(ref _oid, PrinterDevice);
        while (_oid.Contains("1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.2"))
        {
            if (_value == null)
                break;
            // The row index is the last arc of the returned OID, so an OID ending in 100.2.1.1.2.4
            // gives 4.
            int _index = Convert.ToInt32(_oid.Substring(_oid.LastIndexOf('.') + 1));
            // When a name repeats, the first row found is kept. The key comparison is
            // case-sensitive, so names that differ only in case both stay and can each yield a
            // tray counter.
            if (!_list.ContainsKey(_value.ToString()))
                _list.Add(_value.ToString(), _index);
            _value = SnmpHelper.GetNextResponse(ref _oid, PrinterDevice);
        }
        // An empty map results when the first reply is null or already outside the column; no tray
        // counters are then added.
        return _list;
    }
}
