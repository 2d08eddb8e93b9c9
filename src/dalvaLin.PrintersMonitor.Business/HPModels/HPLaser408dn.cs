/*
 * Describes another laser printer model in the same way as the other HP classes. It sets fixed
 * capability flags, builds a firmware string from three SNMP values, retypes and tags supply
 * entries after the base class loads them, and delegates counters to SamsungDefaultEngine. All
 * methods act on the printerDevice set in the constructor. LoadSuppliesList relies on
 * base.LoadSuppliesList having filled printerDevice.SuppliesList.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaser408dn : HPStatistics
{
    #region ctor

    public HPLaser408dn(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region public methods

    /// <summary>
    /// These flags are constants for this model; each method only writes its value onto
    /// printerDevice and sends no query.
    /// </summary>
    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = false;
    }

    public override void GetIsFax()
    {
        this.printerDevice.IsFax = false;
    }

    public override void GetIsColor()
    {
        this.printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        this.printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            var version1 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.1", this.printerDevice).ToString().Trim();
            var version2 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", this.printerDevice).ToString();
            var version3 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", this.printerDevice).ToString();

            // Each value keeps the text after its last "dn", matched case-insensitively. For
            // "Model 408dn 1.02" this yields "1.02". With no "dn", LastIndexOf returns -1, the
            // start becomes 1, and only the first character is dropped.
            version1 = version1[(version1.ToLower().LastIndexOf("dn") + 2)..].Trim();
            version2 = version2[(version2.ToLower().LastIndexOf("dn") + 2)..].Trim();
            version3 = version3[(version3.ToLower().LastIndexOf("dn") + 2)..].Trim();

            // The three parts are joined with ¬. A failed read of any one of them makes the whole
            // result an empty string through the catch.
            return version1 + "¬" + version2 + "¬" + version3;
        }
        catch
        {
            return string.Empty; ;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        // The checks are separate ifs, not else-if. An entry whose description holds both
        // "transfer roller" and "tray 2" becomes Fuser at the first check and is then no longer
        // Transfer, so the second check skips it.
        foreach (var item in this.printerDevice.SuppliesList)
        {
            if (item.Description.ToLower().Contains("transfer roller") && item.Type == SupplyType.Transfer)
            {
                item.Type = SupplyType.Fuser;
            }
            if (item.Description.ToLower().Contains("tray 2") && item.Type == SupplyType.Transfer)
            {
                item.Type = SupplyType.Tray1Kit;
            }
            if (item.Description.ToLower().Contains("black toner") && item.Type == SupplyType.TonerK)
            {
                // The serial number keeps the trimmed text after the first '-', while the part
                // number is stored as read. These reads are not wrapped in try, so a failure
                // reaches the caller.
                item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                item.SerialNumber = item.SerialNumber[(item.SerialNumber.ToLower().IndexOf("-") + 1)..].Trim();
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.1.0", this.printerDevice).ToString();
            }
            if (item.Description.ToLower().Contains("black imaging") && item.Type == SupplyType.Drum)
            {
                // The drum serial gets the same '-' trimming, but it is read from a different
                // table index than the toner serial.
                item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
                item.SerialNumber = item.SerialNumber[(item.SerialNumber.ToLower().IndexOf("-") + 1)..].Trim();
            }
        }
    }

    public override void LoadCountersList()
    {
        // Counters come from SamsungDefaultEngine on the same device object, as in HPLaser107w.
        new SamsungDefaultEngine(this.printerDevice).LoadCountersList();
    }

    #endregion
}
