/*
 * Describes one monochrome model that reports fixed copier, duplex, fax and scan capabilities and
 * fills its supply and counter lists from SNMP reads against the Device set in the constructor.
 * Supplies start from the inherited list: entries are retyped, Toner gets a Black colorant, most
 * get a part number parsed from their description, and three extra entries are then read from
 * indexes 12 to 14. Counters come first from two shared engines. Seven more are then added, each
 * reading Total and Mono from paired OIDs and retrying Total from a second branch when it is not
 * positive.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaserJetFlowE82660 : HPStatistics
{
    public HPLaserJetFlowE82660(PrinterDevice printerDevice)
    {
        Device = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
    }

    /// <summary>
    /// Capability flags here are constants set without any device query.
    /// </summary>
    public override void GetIsCopier()
    {
        Device.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        Device.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        Device.IsColor = false;
    }

    public override void GetIsFax()
    {
        Device.IsFax = true;
    }

    public override void GetIsScan()
    {
        Device.IsScan = true;
    }

    /// <summary>
    /// Reads two values, drops the first two characters of each and joins them with "¬"; for
    /// example responses "xx5.1" and "xx2.4" give "5.1¬2.4". Any exception, including Remove on a
    /// response shorter than two characters, returns an empty string instead of a partial result.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device)
                                .ToString().Remove(0, 2) +
                "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device)
                                .ToString().Remove(0, 2);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The base call must run first because the loop below rewrites the entries it leaves in
        // Device.SuppliesList. The three supplies added after the loop are not touched by it.
        base.LoadSuppliesList();

        foreach (var supply in Device.SuppliesList)
        {
            // Each supply is retyped at most once per pass, because the switch matches its type as
            // read before the change. Types not listed keep their type, and Toner keeps its type
            // but gets the colorant "Black".
            switch (supply.Type)
            {
                case SupplyType.ResidualTonerCollectionUnit:
                    supply.Type = SupplyType.Fuser;
                    break;
                case SupplyType.TonerWasteCollectionUnit:
                    supply.Type = SupplyType.Transfer_Drum;
                    break;
                case SupplyType.FuserCleaningPad:
                    supply.Type = SupplyType.FuserKit;
                    break;
                case SupplyType.Staple:
                    supply.Type = SupplyType.Pickup_Roller;
                    break;
                case SupplyType.Toner:
                    supply.ColorantValue = "Black";
                    break;
            }

            // FuserKit entries, including those just retyped from FuserCleaningPad, keep their
            // existing part number, as do supplies whose description contains "none" in any letter
            // case. All others get one parsed by the inherited GetPartNumberFromDescription.
            if (supply.Type != SupplyType.FuserKit)
            {
                if (supply.Description.ToLower().Contains("none") == false)
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
            }
        }

        // Each extra supply takes its description and level from the two OIDs sharing the same
        // final index: 12 here, then 13 and 14 below. MaxCapacity -2 and colorant "NoApply" are
        // written as given. Only this first entry parses a part number; the index 13 and 14
        // entries leave PartNumber as constructed.
        var tonerK = new Supply(SupplyType.Pickup_Roller);
        tonerK.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", Device).ToString();
        tonerK.PartNumber = GetPartNumberFromDescription(tonerK.Description);
        // The chained assignment stores the same integer in both Level and StatusRemain.
        tonerK.Level = tonerK.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", Device);
        tonerK.MaxCapacity = -2;
        tonerK.ColorantValue = "NoApply";
        Statistic.AddSupply(Device, tonerK);

        var tonerC = new Supply(SupplyType.Pickup_Roller);
        tonerC.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", Device).ToString();
        tonerC.Level = tonerC.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", Device);
        tonerC.MaxCapacity = -2;
        tonerC.ColorantValue = "NoApply";
        Statistic.AddSupply(Device, tonerC);

        var tonerM = new Supply(SupplyType.Pickup_Roller);
        tonerM.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", Device).ToString();
        tonerM.Level = tonerM.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", Device);
        tonerM.MaxCapacity = -2;
        tonerM.ColorantValue = "NoApply";
        Statistic.AddSupply(Device, tonerM);
    }

    /// <summary>
    /// HPDefaultModel and then HPDuplexEngine load their counters before the model-specific ones
    /// below are added with Statistic.AddCounter.
    /// </summary>
    public override void LoadCountersList()
    {
        var engineHpDefaultModel = new HPDefaultModel(Device);
        engineHpDefaultModel.LoadCountersList();

        var engineDuplex = new HPDuplexEngine(Device);
        engineDuplex.LoadCountersList();

        // Every counter below follows one pattern with a shared sub-index N (2, 3, 10, 25, 26, 27,
        // 101). Total comes from the .38.13.N.0 OID and Mono from .38.1.N.0, and a zero or
        // negative Total is replaced by the .4.1.8.5.1.N.0 reading. For example, a first Total of
        // 0 and a fallback of 1500 stores 1500, while a fallback of 0 is stored as read. Mono has
        // no fallback.
        var counter1 = new Counter(CounterType.Total);
        counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", Device);
        counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", Device);
        if (counter1.Total <= 0)
        {
            counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", Device);
        }

        Statistic.AddCounter(Device, counter1);

        var counter2 = new Counter(CounterType.Copy);
        counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", Device);
        counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", Device);
        if (counter2.Total <= 0)
        {
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", Device);
        }

        Statistic.AddCounter(Device, counter2);

        var counter3 = new Counter(CounterType.Fax_Sent);
        counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", Device);
        counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", Device);
        if (counter3.Total <= 0)
        {
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", Device);
        }

        Statistic.AddCounter(Device, counter3);

        var counter4 = new Counter(CounterType.Scan);
        counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", Device);
        counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", Device);
        if (counter4.Total <= 0)
        {
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", Device);
        }

        Statistic.AddCounter(Device, counter4);

        var counter6 = new Counter(CounterType.SendFax);
        counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", Device);
        counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", Device);
        if (counter6.Total <= 0)
        {
            counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", Device);
        }

        Statistic.AddCounter(Device, counter6);

        var counter7 = new Counter(CounterType.Copy_Simplex_Duplex);
        counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.27.0", Device);
        counter7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", Device);
        if (counter7.Total <= 0)
        {
            counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", Device);
        }

        Statistic.AddCounter(Device, counter7);

        var counter8 = new Counter(CounterType.Copy_Url);
        counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", Device);
        // Mono uses the same sub-index (101) as Total.
        counter8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", Device);
        if (counter8.Total <= 0)
        {
            counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", Device);
        }

        Statistic.AddCounter(Device, counter8);
    }
}
