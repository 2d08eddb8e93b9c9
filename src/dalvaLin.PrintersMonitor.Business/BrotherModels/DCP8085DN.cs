/*
 * Sets this model's flags as a mono copier with fax, scanning and duplex. Counters come from the
 * inherited loader, after which the scan counter's Mono is cleared. Supplies are read by running
 * an HL5340D reader on the same PrinterDevice, and entries whose description contains " unit" are
 * then dropped.
 */
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class DCP8085DN : BrotherStatistics
{
    public DCP8085DN(PrinterDevice printerDevice)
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
            // Only the first TotalScannedMono counter is changed, and only its Mono; its Total and
            // Color keep their values.
            if (counter.Type == CounterType.TotalScannedMono)
            {
                counter.Mono = 0;
                break;
            }
        }
    }
    
    public override void LoadSuppliesList()
    {
        AgentSDK.Log.Debug($"{Printer.Model} using HL5340D's supplies loader");
        // The HL5340D instance shares this Printer, so its loader fills Printer.SuppliesList
        // directly.
        var hl5340dStats = new HL5340D(Printer);
        hl5340dStats.LoadSuppliesList();
        
        /*Ignorando os suprimentos que tiverem unit no nome*/
        List<Supply> updatedSuppliesList = new List<Supply>(Printer.SuppliesList);
        // Entries are removed from one copy while another copy is enumerated, because removing
        // from the list being enumerated would throw. The match needs the leading space, so "Drum
        // Unit" is removed while a description starting with "unit" stays.
        var supplyList = Printer.SuppliesList.ToList();
        foreach (Supply supply in supplyList)
        {
            if (supply.Description.ToLower().Contains(" unit"))
                updatedSuppliesList.Remove(supply);
        }

        //Fazendo o reset da coleção de toners
        Printer.SuppliesList = updatedSuppliesList;
    }
}
