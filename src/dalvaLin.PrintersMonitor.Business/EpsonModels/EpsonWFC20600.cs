/*
 * Collects statistics for one printer model from three sources: inherited EpsonStatistics loading,
 * an EpsonDefaultEngine for counters, and direct SNMP reads. Firmware joins two reads with a
 * space, and the serial number is one read. Supplies from the base load are matched by color words
 * in several languages. Black entries are removed and replaced by two black inks and a waste box
 * read directly. Cyan, magenta and yellow entries get part numbers cut from their descriptions.
 * Any HardcopyOriginalsScans counter from the engine is removed and rebuilt from two pairs of
 * reads.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using PrinterDevice = dalvaLin.Monitor.Business.PrinterDevice;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC20600 : EpsonStatistics
{
    public EpsonWFC20600(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        this.printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        this.printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        this.printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        var firmware = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", this.printerDevice).ToString();
        // The result is "<first> <second>", and the space is added even when either read is empty.
        firmware += " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", this.printerDevice).ToString();
        return firmware;
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", this.printerDevice).ToString();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The loop runs over a copy made by ToList, so removing entries from SuppliesList inside
        // it does not break the enumeration.
        foreach (var supply in this.printerDevice.SuppliesList.ToList())
        {
            // Each check lowercases the description first, so this is case-insensitive substring
            // matching. Any entry whose text contains one of these black words is dropped, and the
            // two black inks built below take its place.
            if (supply.Description.ToLower().Contains("black")
                || supply.Description.ToLower().Contains("preto")
                || supply.Description.ToLower().Contains("negro")
                || supply.Description.ToLower().Contains("negre")
                || supply.Description.ToLower().Contains("noir")
                || supply.Description.ToLower().Contains("czarny")
                || supply.Description.ToLower().Contains("svart")
                || supply.Description.ToLower().Contains("sort"))
            {
                this.printerDevice.SuppliesList.Remove(supply);
            }

            // Cyan, magenta and yellow entries stay in the list, each taking its part number from
            // the last word of its description and a MaxCapacity of -2.
            if (supply.Description.ToLower().Contains("cyan")
                || supply.Description.ToLower().Contains("cian")
                || supply.Description.ToLower().Contains("ciano")
                || supply.Description.ToLower().Contains("cyjan"))
            {
                supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                supply.MaxCapacity = -2;
            }

            if (supply.Description.ToLower().Contains("magenta"))
            {
                supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                supply.MaxCapacity = -2;
            }

            if (supply.Description.ToLower().Contains("yellow")
                || supply.Description.ToLower().Contains("amarillo")
                || supply.Description.ToLower().Contains("amarelo")
                || supply.Description.ToLower().Contains("groc")
                || supply.Description.ToLower().Contains("jaune")
                || supply.Description.ToLower().Contains("żółty")
                || supply.Description.ToLower().Contains("gul"))
            {
                supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                supply.MaxCapacity = -2;
            }
        }

        // The first black ink is built from a description read and a remaining-value read. Level
        // copies StatusRemain, and the [K1] tag sets it apart from the second black ink.
        // Convert.ToInt32 turns a null response into 0.
        var supplyFirstBlack = new Supply(SupplyType.Ink);
        supplyFirstBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
        supplyFirstBlack.Description += " [K1]";
        supplyFirstBlack.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.9.1.1", this.printerDevice));
        supplyFirstBlack.MaxCapacity = -2;
        supplyFirstBlack.ColorantValue = "Black";
        supplyFirstBlack.Level = supplyFirstBlack.StatusRemain;
        Statistic.AddSupply(this.printerDevice, supplyFirstBlack);

        // Same steps as the first black ink, from the next index of the same tables, tagged [K2].
        var supplySecondBlack = new Supply(SupplyType.Ink);
        supplySecondBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
        supplySecondBlack.Description += " [K2]";
        supplySecondBlack.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.9.1.2", this.printerDevice));
        supplySecondBlack.MaxCapacity = -2;
        supplySecondBlack.ColorantValue = "Black";
        supplySecondBlack.Level = supplySecondBlack.StatusRemain;
        Statistic.AddSupply(this.printerDevice, supplySecondBlack);

        // The waste box gets ColorantValue "NoApply" and a part number cut from its description,
        // in the same way as the colored inks.
        var supplyWaste = new Supply(SupplyType.WasteTonerBox);
        supplyWaste.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.6", this.printerDevice).ToString();
        supplyWaste.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.6", this.printerDevice));
        supplyWaste.MaxCapacity = -2;
        supplyWaste.ColorantValue = "NoApply";
        supplyWaste.PartNumber = GetPartnumberFromDescription(supplyWaste.Description);
        supplyWaste.Level = supplyWaste.StatusRemain;
        Statistic.AddSupply(this.printerDevice, supplyWaste);
    }

    public override void LoadCountersList()
    {
        new EpsonDefaultEngine(this.printerDevice).LoadCountersList();

        // Engine-provided HardcopyOriginalsScans counters are removed, looping over a copied list,
        // before the recomputed counter is added.
        foreach (var counter in this.printerDevice.CountersList.ToList())
        {
            if (counter.Type == CounterType.HardcopyOriginalsScans)
            {
                this.printerDevice.CountersList.Remove(counter);
            }
        }

        var counterScans = new Counter(CounterType.HardcopyOriginalsScans);
        // Total and Color each add two reads, and Mono is their difference. For example, totals
        // 300 + 200 = 500 and colors 80 + 20 = 100 give Mono 400.
        counterScans.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", this.printerDevice);
        counterScans.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", this.printerDevice);
        counterScans.Mono = counterScans.Total - counterScans.Color;

        Statistic.AddCounter(this.printerDevice, counterScans);
    }

    private string GetPartnumberFromDescription(string description)
    {
        try
        {
            // Keeps the text after the last space, so "Ink Cartridge X123" gives "X123". With no
            // space, LastIndexOf returns -1, Remove throws, and the catch returns an empty string;
            // a null description also ends there.
            var pos = description.LastIndexOf(" ");
            var pn = description.Remove(0, pos);
            return pn.TrimStart().TrimEnd();
        }
        catch
        {
            return String.Empty;
        }
    }
}
