/*
 * Reads an OfficeJet Pro 7730 over SNMP alone. The constructor only stores the device, the
 * capability flags are fixed to true, firmware comes from one HP OID, and counter loading is
 * handed to HPDefaultModel. LoadSuppliesList refines the toner cartridges that
 * base.LoadSuppliesList has already put in SuppliesList, so the base call has to run first; it
 * matches colour words in each description to a fixed Printer MIB supply row.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPOfficeJetPro7730 : HPStatistics
{
    /// <summary>
    /// No LEDM XML is fetched, so nothing is read from the printer until one of the overrides below
    /// makes its SNMP call.
    /// </summary>
    public HPOfficeJetPro7730(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Capabilities are hard-coded rather than queried, so each of these flags is set true whatever
    /// the device reports.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        // Any exception from the SNMP read is caught and returned as an empty firmware version.
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Only toner-cartridge supplies are read, each from a fixed row: cyan 1, magenta 2, yellow
        // 3, black 4.
        foreach (var item in printerDevice.SuppliesList.ToList())
        {
            // The continue also skips the Level and MaxCapacity overwrites at the end, so
            // non-toner supplies keep the values the base load gave them.
            if (item.Type != SupplyType.TonerCartridge) continue;

            // The colour checks are separate ifs, not else-ifs, so a description with two colour
            // words is read twice, and the later block sets the final values; black is checked
            // last.
            if (item.Description.ToLower().Contains("cyan"))
            {
                item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                item.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                // Integer percentage, only worked out for a positive MaxCapacity.
                if (item.MaxCapacity > 0)
                    item.StatusRemain = item.Level * 100 / item.MaxCapacity;
                item.PartNumber = GetPartNumberFromDescription(item.Description);
            }

            if (item.Description.ToLower().Contains("magenta"))
            {
                item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                item.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
                // With a zero or negative capacity, StatusRemain keeps its earlier value, and the
                // copy into Level below then reports that value as the level.
                if (item.MaxCapacity > 0)
                    item.StatusRemain = item.Level * 100 / item.MaxCapacity;
                item.PartNumber = GetPartNumberFromDescription(item.Description);
            }

            if (item.Description.ToLower().Contains("yellow"))
            {
                item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                item.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
                if (item.MaxCapacity > 0)
                    item.StatusRemain = item.Level * 100 / item.MaxCapacity;
                item.PartNumber = GetPartNumberFromDescription(item.Description);
            }

            if (item.Description.ToLower().Contains("black"))
            {
                item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                item.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice);
                if (item.MaxCapacity > 0)
                    item.StatusRemain = item.Level * 100 / item.MaxCapacity;
                item.PartNumber = GetPartNumberFromDescription(item.Description);
            }

            // Level is replaced by the percentage, so downstream consumers see percent, not raw
            // units.
            item.Level = item.StatusRemain;

            // This runs after the percentage, so the SNMP capacity is used only for StatusRemain.
            // A toner whose description names no colour still gets Level from its existing
            // StatusRemain and MaxCapacity -2.
            item.MaxCapacity = -2;
        }
    }

    public override void LoadCountersList()
    {
        //There is no counters load in this model.
        var engine = new HPDefaultModel(printerDevice);
        // All counters come from HPDefaultModel working on the same device; this model adds none
        // of its own.
        engine.LoadCountersList();
    }
}
