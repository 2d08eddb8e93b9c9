/*
 * Describes one laser printer model for the monitor. It sets fixed capability flags, parses a
 * firmware string out of an SNMP description text, adjusts supply entries after the base class has
 * loaded them, and delegates counters to SamsungDefaultEngine. Every method reads or writes the
 * printerDevice object assigned in the constructor, so that assignment has to happen before any
 * other call.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Text.RegularExpressions;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaser107w : HPStatistics
{
    #region ctor

    public HPLaser107w(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region public methods

    /// <summary>
    /// The capability flags are fixed for this model and not queried from the device; each Get
    /// method only writes its flag onto printerDevice.
    /// </summary>
    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        this.printerDevice.IsColor = false;
    }

    public override void GetIsFax()
    {
        this.printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        this.printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            string tempDescription = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", this.printerDevice).ToString();

            // Keeps the text between the first and last semicolon. For "A;B ;C", firstIndex is 2
            // and lastIndex is 4, giving "B " and then "B" after Trim. With one semicolon or none,
            // the length is negative, so Substring throws and the catch returns an empty string.
            int firstIndex = tempDescription.IndexOf(';') + 1;
            int lastIndex = tempDescription.LastIndexOf(';');

            string value = tempDescription.Substring(firstIndex, lastIndex - firstIndex).Trim();

            // Collapses each run of two or more spaces into a single space.
            Regex rgx = new Regex("[ ]{2,}", RegexOptions.None);
            value = rgx.Replace(value, " ");


            // Semicolons left in the middle part become ¬, the same separator HPLaser408dn puts
            // between its version parts.
            value = value.Replace(';', '¬');
            return value;
        }
        catch
        {
            // Any exception from the SNMP read or the parsing ends in an empty string rather than
            // propagating.
            return string.Empty; ;
        }
    }

    public override void LoadSuppliesList()
    {
        // The base call fills SuppliesList first; the loop then fixes those entries in place.
        base.LoadSuppliesList();
        foreach (var item in this.printerDevice.SuppliesList)
        {
            if (item.Type == SupplyType.TonerK)
            {
                // Takes the text after the first '-'. With no '-', IndexOf gives -1 and the start
                // is 0, so the whole string is kept. Unlike GetFirmwareVersion, a failure here is
                // not caught.
                string tempPartnumberToner = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                int firstIndex = tempPartnumberToner.IndexOf('-') + 1;

                tempPartnumberToner = tempPartnumberToner[firstIndex..];

                item.SerialNumber = tempPartnumberToner;
            }
            else if (item.Type == SupplyType.Transfer)
            {
                // A Transfer entry is retyped by its description, and "transfer" is tested before
                // "pick". An entry matching neither word stays Transfer.
                string tempDescription = item.Description.ToLower();
                if (tempDescription.Contains("transfer"))
                {
                    item.Type = SupplyType.Fuser;
                }
                else if (tempDescription.Contains("pick"))
                {
                    item.Type = SupplyType.Tray1Kit;
                }
            }
        }
    }

    public override void LoadCountersList()
    {
        // Counters are loaded by SamsungDefaultEngine working on this same device object.
        new SamsungDefaultEngine(this.printerDevice).LoadCountersList();
    }

    #endregion
}
