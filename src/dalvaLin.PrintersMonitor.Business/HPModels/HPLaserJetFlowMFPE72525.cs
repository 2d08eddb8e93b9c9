/*
 * Describes a monochrome model with fixed copier, fax, duplex and scan capabilities. Its firmware
 * is two SNMP values passed through the inherited HexToString, trimmed and joined. After the
 * inherited supply load, supplies are recognised by Portuguese phrases in their description; each
 * match reads its part number from a fixed SNMP index through GetPartNumber and may be retyped.
 * Counters start from HPDefaultModel, lose the first FrontPanelCopies entry, and gain eight more
 * read from a single OID each.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaserJetFlowMFPE72525 : HPStatistics
{
    public HPLaserJetFlowMFPE72525(PrinterDevice printerDevice)
    {
        Device = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");        
    }

    public override void GetIsCopier()
    {
        Device.IsCopier = true;
    }

    public override void GetIsFax()
    {
        Device.IsFax = true;
    }

    public override void GetIsColor()
    {
        Device.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        Device.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        Device.IsScan = true;
    }

    /// <summary>
    /// Each response goes through HexToString before its first two characters are dropped. The
    /// halves are joined with "¬", and any exception returns an empty string.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device))
                                .ToString().Remove(0, 2) +
                "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device))
                                .ToString().Remove(0, 2);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The checks are independent ifs, not else-ifs, so a description matching several phrases
        // gets every matching lookup in order, and the last one sets PartNumber and Type. Each
        // match costs one more SNMP read. The part number comes from the description at the listed
        // index, not from this supply's own text.
        foreach (var supply in Device.SuppliesList)
        {
            if (supply.Description.ToLower().Contains("cartucho preto"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");
            }

            if (supply.Description.ToLower().Contains("tambor preto"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.2");
            }

            if (supply.Description.ToLower().Contains("revelador preto"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.3");
            }

            if (supply.Description.ToLower().Contains("transferir roletes"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.4");
                supply.Type = SupplyType.TransferRoller;
            }

            if (supply.Description.ToLower().Contains("unid col toner"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.6");
                supply.Type = SupplyType.TonerCollectorBottle;
            }

            if (supply.Description.ToLower().Contains("rolete coletor"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.7");
                supply.Type = SupplyType.Pickup_Roller;
            }

            if (supply.Description.ToLower().Contains("rolete separador"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.8");
                supply.Type = SupplyType.Pickup_Roller;
            }

            if (supply.Description.ToLower().Contains("kit de roletes da bandeja 1"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.12");
            }

            if (supply.Description.ToLower().Contains("kit do cilindro da bandeja 2"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.13");
            }

            if (supply.Description.ToLower().Contains("kit de roletes da bandeja 3"))
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.14");
            }

            // The fuser kit is only retyped; its part number stays as the base load left it.
            if (supply.Description.ToLower().Contains("kit do fusor"))
            {
                supply.Type = SupplyType.FuserKit;
            }

            // None of the retypes above produce Toner, so only supplies the base load typed as
            // Toner get the colorant "Black".
            if (supply.Type == SupplyType.Toner)
            {
                supply.ColorantValue = "Black";
            }            
        }
    }

    public override void LoadCountersList()
    {
        var engineHpDefaultModel = new HPDefaultModel(Device);
        engineHpDefaultModel.LoadCountersList();

        // Iterating a ToList copy lets Remove change Device.CountersList without breaking the
        // loop. The break stops after the first match, so any later FrontPanelCopies entries stay.
        foreach (var counter in Device.CountersList.ToList())
        {
            if (counter.Type == CounterType.FrontPanelCopies)
            {
                Device.CountersList.Remove(counter);
                break;
            }
        }

        // Each counter below sets only Total, read once from the .4.1.8.5.1.N.0 OID with N being
        // 2, 3, 11, 25, 26, 27, 101 or 258. There is no Mono value and no retry, so zero or
        // negative readings are stored as returned.
        var counter1 = new Counter(CounterType.Total);
        counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", Device);
        Statistic.AddCounter(Device, counter1);

        var counter2 = new Counter(CounterType.Copy);
        counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", Device);
        Statistic.AddCounter(Device, counter2);

        var counter3 = new Counter(CounterType.Staples_A4);
        counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.11.0", Device);
        Statistic.AddCounter(Device, counter3);

        var counter4 = new Counter(CounterType.Scan);
        counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", Device);
        Statistic.AddCounter(Device, counter4);

        var counter6 = new Counter(CounterType.SendFax);
        counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", Device);
        Statistic.AddCounter(Device, counter6);

        var counter7 = new Counter(CounterType.Copy_Simplex_Duplex);
        counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", Device);
        Statistic.AddCounter(Device, counter7);

        var counter8 = new Counter(CounterType.Copy_Url);
        counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", Device);
        Statistic.AddCounter(Device, counter8);

        var counter9 = new Counter(CounterType.Device_Counters);
        counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.258.0", Device);
        Statistic.AddCounter(Device, counter9);
    }
    
    /// <summary>
    /// Returns the text from the last "hp" (case-insensitive) onward, minus its first three
    /// characters. For example, "Kit HP 3WT89A" gives "3WT89A". If "hp" is absent, an empty
    /// string is returned.
    /// </summary>
    private string GetPartNumber(string oid)
    {
        var descr = SnmpHelper.GetResponse(oid, Device).ToString();
        var n = descr.ToLower().LastIndexOf("hp");
        if (n < 0)
        {
            return string.Empty;
        }
        var l = descr.Length - n;
        var pn = descr.Substring(n, l).Trim();
        // The text from n starts with "hp", so this branch runs whenever "hp" was found.
        // Substring(3) also drops the character after it: "Kit HP-3WT89A" gives "3WT89A", but "Kit
        // HP3WT89A" gives "WT89A".
        if (pn.ToLower().Contains("hp"))
        {
            pn = pn.Substring(3);
        }

        return pn;
    }
}
