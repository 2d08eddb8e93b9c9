using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

using FensaTra.SDK.Setup;

using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkX642e : LexmarkStatistics, IModelWebProvider
{
    /// <summary>
    /// Implements Total, Monochrome and Color pages count for the model Lexmark X642e
    /// </summary>
    /// <param name="printerDevice">The printerDevice</param>
    public LexmarkX642e(PrinterDevice printerDevice)
        : base()
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Implements Total, Monochrome and Color pages count for the model Lexmark X642e, using the Lexmark X644e counters
    /// </summary>
    public override void LoadCountersList()
    {
        // Counters are read through the X644e model class for this device; this class queries
        // nothing itself.
        var lexmarkX644e = new LexmarkX644e(_printerDevice);
        lexmarkX644e.LoadCountersList();
    }

    /// <summary>
    /// Implements Supplies List for the model Lexmark X642e
    /// </summary>
    public override void LoadSuppliesList()
    {
        // Runs first so that SuppliesList is filled before the status values are written into it.
        base.LoadSuppliesList();

        NpapHelper npapHelper = new NpapHelper(_printerDevice.IpAddressResolved);

        List<int> suppliesStatus = npapHelper.GetAllSuppliesStatus();

        for(int i = 0; i < _printerDevice.SuppliesList.Count; i++)
        {
            // This pairs statuses with supplies by position, so it assumes the NPAP list has the
            // same order and at least as many entries as SuppliesList; a shorter list throws.
            _printerDevice.SuppliesList[i].StatusRemain = suppliesStatus[i];
        }
    }

    public string Link => $"http://{_printerDevice.IpAddressResolved}/cgi-bin/dynamic/config/reports/devicestatistics.html";


    /// <summary>
    /// Each label joins its row and column with "; ". USB Direct scans are counted as NetworkScan.
    /// </summary>
    public ModelWebCounter[] ModelWebCounters => new ModelWebCounter[]
    {
        new("Print; Printed Sheets",CounterType.Print,true,false),
        new("Copy; Printed Sheets",CounterType.Copy,true,false),
        new("Copy; Scan Usage",CounterType.CopyScan,true,false),
        new("Network; Scan Usage",CounterType.NetworkScan,true,false),
        new("USB Direct; Scan Usage",CounterType.NetworkScan,true,false),
        new("Fax; Scan Usage",CounterType.FaxScan,true,false),
        new("A4-Plain Paper; Media Sheets Printed",CounterType.Media,true,false),
    };

    private string IgnoreType(string message)
    {
        // Strings of one character or less come back unchanged; longer ones lose their first
        // character.
        if(message.Length > 1)
        {
            message = message.Remove(0, 1);
        }
        return message;
    }
}
