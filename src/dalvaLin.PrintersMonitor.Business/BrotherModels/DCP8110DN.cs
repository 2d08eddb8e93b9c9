/*
 * Sets this model's flags as a mono copier with fax, scanning and duplex. Counters come from the
 * inherited loader, with every scan counter's Mono cleared. Supplies come from the HL5340D reader
 * bound to the same PrinterDevice, and entries containing "toner/ink" or " unit" are then removed
 * in place.
 */
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class DCP8110DN : BrotherStatistics
{
    public DCP8110DN(PrinterDevice printerDevice)
    {
        Printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        Printer.IsCopier = true;
    }
    
    public override void GetIsFax()
    {
        Printer.IsFax = true;
    }
    
    public override void GetIsColor()
    {
        Printer.IsColor = false;
    }
    
    public override void GetIsDuplex()
    {
        Printer.IsDuplex = true;
    }
    
    public override void GetIsScan()
    {
        Printer.IsScan = true;
    }
    
    public override void LoadCountersList()
    {
        base.LoadCountersList();

        /* Retirando o CounterType que traz o contador de scaneamentos, até entendermos o por quê de ele estar trazendo a contagem de "Páginas Impressas" */
        foreach (var counter in Printer.CountersList)
        {
            // Unlike DCP8085DN, this loop has no break, so every TotalScannedMono entry has its
            // Mono set to 0.
            if (counter.Type == CounterType.TotalScannedMono)
                counter.Mono = 0;
        }
    }
    
    public override void LoadSuppliesList()
    {
        AgentSDK.Log.Debug($"{Printer.Model} using HL5340D's supplies loader");
        var hl5340dStats = new HL5340D(Printer);
        hl5340dStats.LoadSuppliesList();

        // The loop walks a ToList snapshot so that Printer.SuppliesList can change in place. Both
        // tests run for every entry, so Remove is called once for each test an entry matches.
        foreach (var supply in Printer.SuppliesList.ToList())
        {
            if (supply.Description.ToLower().IndexOf("toner/ink") > -1)
                Printer.SuppliesList.Remove(supply);

            if (supply.Description.ToLower().Contains(" unit"))
                Printer.SuppliesList.Remove(supply);
        }
    }
}
