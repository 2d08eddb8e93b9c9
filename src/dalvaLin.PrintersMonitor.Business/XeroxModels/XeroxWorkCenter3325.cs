/*
 * Handles a mono multifunction model whose firmware and toner part number come from dedicated SNMP
 * reads rather than from the system description. Supplies and counters start from the
 * XeroxStatistics base loaders. Toner entries then get row 1 values, the input counter keeps only
 * its total, and a printer-count asset counter is appended.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxWorkCenter3325 : XeroxStatistics
{
    public XeroxWorkCenter3325(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Firmware comes from a vendor OID and is returned unparsed; any failure gives an
            // empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.1.7.0", printerDevice).ToString()!;
        }
        catch
        {
            return "";
        }
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            // Every toner entry gets the part number and capacity of supply row 1. The part number
            // comes from that row's description, read over SNMP, not from supply.Description.
            if (supply.Type == SupplyType.Toner)
            {
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
            }
        }
    }

    /// <summary>
    /// Takes the text from "PN" up to the first ";" and drops its first three characters. Example:
    /// "Black Toner PN 106R02310;..." gives "PN 106R02310", then "106R02310". If either marker is
    /// missing, or ";" comes before "PN", Substring gets a negative argument and throws, and the
    /// catch returns an empty string.
    /// </summary>
    private string GetPartNumber(string oid)
        {
        try
        {
            var value = SnmpHelper.GetResponse(oid, printerDevice).ToString()!;
            var startIndex = value.IndexOf("PN");
            var count = value.IndexOf(";") - startIndex;
            return value.Substring(startIndex, count).Remove(0, 3);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        foreach (var counter in printerDevice.CountersList)
        {
            // The input counter keeps only its total.
            if (counter.Type == CounterType.MachineInput)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }
        }

        // Agregar contadores
        var counter15 = new Counter(CounterType.AssetTotalPrinterCount)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.7.20.23", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter15);
    }
}
