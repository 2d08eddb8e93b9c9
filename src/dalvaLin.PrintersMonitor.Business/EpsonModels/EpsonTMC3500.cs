/*
 * Reports a colour model whose supplies and counters start from what the base class loads, then
 * rewrites them. Supplies loaded as ink cartridges are retyped as toner and refreshed from fixed
 * rows of the Printer MIB supplies table by colour, and photoconductors from row 5. Counters take
 * a new lifetime total from an SNMP read and gain a duplex counter with the same total. The serial
 * number is not overridden and comes from the base class.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonTMC3500 : EpsonStatistics
{
    public EpsonTMC3500(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// These capability setters read nothing; each writes this model's fixed flag.
    /// </summary>
    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = false;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Firmware comes from a single vendor value; a failed read returns an empty string
            // instead of throwing.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.1.3.1.21.1.1.2.5", _printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The base class must fill SuppliesList first, because the loop only edits supplies
        // already in it.
        base.LoadSuppliesList();

        foreach (var s in _printerDevice.SuppliesList)
        {
            // Ink cartridges become toner cartridges with unknown capacity even when their
            // colourant matches none of the four cases below; those keep the base values
            // otherwise.
            if (s.Type == SupplyType.InkCartridge)
            {
                s.Type = SupplyType.TonerCartridge;
                s.MaxCapacity = -2;
                // Matching is done in lower case, so "BLACK" and "Black" both map to row 1; the
                // colourant is then written back in one fixed casing.
                if (s.ColorantValue.ToLower() == "black")
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString();
                    // Only Level is refreshed from the table; StatusRemain keeps whatever the base
                    // class set.
                    s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice);
                    s.ColorantValue = "Black";
                }
                else if (s.ColorantValue.ToLower() == "cyan")
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice).ToString();
                    s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice);
                    s.ColorantValue = "Cyan";
                }
                else if (s.ColorantValue.ToLower() == "magenta")
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice).ToString();
                    s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", _printerDevice);
                    s.ColorantValue = "Magenta";
                }
                else if (s.ColorantValue.ToLower() == "yellow")
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", _printerDevice).ToString();
                    s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", _printerDevice);
                    s.ColorantValue = "Yellow";
                }
            }
            else if (s.Type == SupplyType.PhotoConductor)
            {
                // Every photoconductor entry takes row 5, so two such entries would both get the
                // same values.
                s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString();
                s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
                s.MaxCapacity = -2;
            }
        }
    }

    public override void LoadCountersList()
    {
        // The base counters must exist before the loop can find the Lifetime counter to change.
        base.LoadCountersList();

        foreach (var counter in _printerDevice.CountersList)
        {
            if (counter.Type == CounterType.Lifetime)
            {
                // The base Total is replaced by a fresh OidGeneral read, and Mono is cleared.
                counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
                counter.Mono = 0;
                // The duplex counter copies that new total, so both report the same number; with
                // no Lifetime counter, no duplex counter is added.
                var counterDuplex = new Counter(CounterType.Duplex) { Total = counter.Total };
                Statistic.AddCounter(_printerDevice, counterDuplex);
                break;
            }
        }
    }
}
