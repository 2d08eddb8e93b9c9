/*
 * Reads a Xerox device's usage counters over SNMP and records them on the device through
 * Statistic.AddCounter. LoadCountersList first calls GetSubUnit, which walks the standard
 * host-resources device-description table and turns units whose description mentions copy,
 * scanning or fax into index strings. Those strings are placed into OIDs of the form
 * .1.3.6.1.4.1.253.8.53.13.2.1.6.{unit}.20.{n}, where the unit selects the service and n selects
 * the counter. For some model names, extra color-level counters from an IColorLevelBehavior chosen
 * by GetColorLevelListCounters are appended. Every read goes through the inherited printerDevice
 * field set in the constructor.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

public class XeroxVersaLinkEngine : XeroxStatistics
{
    /// <summary>
    /// Column of hrDeviceDescr in the Host Resources MIB; GetSubUnit walks it to find unit indexes.
    /// </summary>
    public const string OID_DESCRIPTION = "1.3.6.1.2.1.25.3.2.1.3";

    /// <summary>
    /// Class constructor.
    /// </summary>
    public XeroxVersaLinkEngine(PrinterDevice printerDevice)
    {
        // Every SNMP read and every AddCounter call uses this inherited field, so it must be set
        // before any Load method runs.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Engine: Xerox 4 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
    }

    #region Methods
    /// <summary>
    /// Load a list containing all the counters of the printer.
    /// Verification if Unit[2], or [4] and [3], exists for differentiated sum.
    /// Calculation counter for each type.
    /// </summary>
    public override void LoadCountersList()
    {

        var unitValues = new string[6];
        // System-wide counters are always read under unit "1"; only the copy, fax and scanning
        // units come from discovery.
        var generalUnit = "1";
        string scannerUnit = string.Empty;
        string faxUnit = string.Empty;
        string faxScannerUnit = string.Empty;
        string otherUnit = string.Empty;

        // GetSubUnit returns five slots and fills index 0 with the copy unit, 1 fax, 2 internet
        // fax, 3 scanning and 4 other fax; slots stay empty when nothing matched.
        unitValues = GetSubUnit(OID_DESCRIPTION);
            
        // The catch only logs, so counters are still read with whichever units were set, and
        // blocks for empty units are skipped.
        try
        {
            generalUnit = "1";
            // Slots default to empty, so a unit is set only when a match was found and the
            // conditional blocks below run only for units that exist.
            if (unitValues[0] != null && unitValues[0].Length > 0)
            {
                scannerUnit = unitValues[0];
            }

            if (unitValues[1] != null && unitValues[1].Length > 0)
            {
                faxUnit = unitValues[1];
            }

            if (unitValues[2] != null && unitValues[2].Length > 0)
            {
                faxScannerUnit = unitValues[2];
            }

            if (unitValues[3] != null && unitValues[3].Length > 0)
            {
                otherUnit = unitValues[3];
            }

            if (unitValues[4] != null && unitValues[4].Length > 0)
            {
                // Other
            }
        }
        catch (Exception ex)
        {
            Statistic.ShowErrorMessage($"An error occurred while trying to get values from {OID_DESCRIPTION}", $"Exception: {ex}");
        }

        //Total
        var tempCounters = new Counter(CounterType.PlatenGeneral);
        // Only a total is available from the base-class OID, so mono and color are forced to zero.
        tempCounters.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        tempCounters.Mono = tempCounters.Color = 0; Statistic.AddCounter(printerDevice, tempCounters);

        //Printer
        tempCounters = new Counter(CounterType.PlatenPrint);
        tempCounters.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.7", printerDevice);
        tempCounters.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.29", printerDevice);
        tempCounters.Total = tempCounters.Mono + tempCounters.Color; Statistic.AddCounter(printerDevice, tempCounters);
        //Printer with duplex
        if (scannerUnit.Length > 0) {
            // Duplex printing is read only when scannerUnit holds the unit found in slot 0, using
            // that unit's counters 3 and 25.
            tempCounters = new Counter(CounterType.PlatenDupPrint);
            tempCounters.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{scannerUnit}.20.3", printerDevice);
            tempCounters.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{scannerUnit}.20.25", printerDevice);
            tempCounters.Total = tempCounters.Mono + tempCounters.Color; Statistic.AddCounter(printerDevice, tempCounters);
        }

        //Copy
        tempCounters = new Counter(CounterType.EngineCopy);
        // Copy counts combine two sources: the scanner unit's counters 5 and 27 when it exists,
        // plus the general unit's 9 and 31 added with +=; for example, mono 100 plus 20 gives 120.
        if (scannerUnit.Length > 0){
            tempCounters.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{scannerUnit}.20.5", printerDevice);
            tempCounters.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{scannerUnit}.20.27", printerDevice);

        }
        tempCounters.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.9", printerDevice);
        tempCounters.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.31", printerDevice);
        tempCounters.Total = tempCounters.Mono + tempCounters.Color; Statistic.AddCounter(printerDevice, tempCounters);
        //Fax
        tempCounters = new Counter(CounterType.EngineFax);
        tempCounters.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.44", printerDevice);
        tempCounters.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.43", printerDevice);
        tempCounters.Total = tempCounters.Mono + tempCounters.Color; Statistic.AddCounter(printerDevice, tempCounters);
        //Fax Incoming
        if (scannerUnit.Length > 0){
            // Incoming fax exists only with a scanner unit, using its counters 6 and 28.
            tempCounters = new Counter(CounterType.EngineFaxRx);
            tempCounters.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{scannerUnit}.20.6", printerDevice);
            tempCounters.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{scannerUnit}.20.28", printerDevice);
            tempCounters.Total = tempCounters.Mono + tempCounters.Color; Statistic.AddCounter(printerDevice, tempCounters);
        }
        //Fax send
        tempCounters = new Counter(CounterType.EngineFaxTx);
        tempCounters.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.10", printerDevice);
        tempCounters.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{generalUnit}.20.32", printerDevice);
        tempCounters.Total = tempCounters.Mono + tempCounters.Color; Statistic.AddCounter(printerDevice, tempCounters);

        //Scanned
        tempCounters = new Counter(CounterType.EngineScans);
        // Scans are read from a literal unit 1, not from generalUnit. Only the total is kept and
        // mono and color are zeroed.
        tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", printerDevice);
        tempCounters.Color = tempCounters.Mono = 0; Statistic.AddCounter(printerDevice, tempCounters);

        if (faxScannerUnit.Length > 0){
            // Only Total is assigned here; Mono and Color keep whatever the Counter constructor
            // gives.
            tempCounters = new Counter(CounterType.EngineScanSent);
            tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{faxScannerUnit}.20.17", printerDevice);
            Statistic.AddCounter(printerDevice, tempCounters);
        }

        //Transfer
        if ((faxUnit.Length > 0) || (faxScannerUnit.Length > 0)){
            // The transfer total sums counter 13 over the fax and internet-fax units and over
            // units 138, 139 and 104; a fixed unit already found by discovery is not read again,
            // and an unanswered read contributes only what GetResponseInt32 yields for it.
            tempCounters = new Counter(CounterType.unknown);
            // Example: with faxUnit "138" and no internet-fax unit, unit 138 is read once here,
            // the fixed 138 read below is skipped, and 139 and 104 are added, for three reads in
            // all.
            if (faxUnit.Length > 0)
                tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{faxUnit}.20.13", printerDevice);
            if (faxScannerUnit.Length > 0)
                tempCounters.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{faxScannerUnit}.20.13", printerDevice);
            if (faxUnit != "138" && faxScannerUnit != "138")
                tempCounters.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13", printerDevice);
            if (faxUnit != "139" && faxScannerUnit != "139")
                tempCounters.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13", printerDevice);
            if (faxUnit != "104" && faxScannerUnit != "104")
                tempCounters.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, tempCounters);
        }

        //Other - Duplex
        if (otherUnit.Length > 0)
        {
            // Counters 21 and 66 come from otherUnit, which holds the scanning unit from slot 3.
            // The three counters after them read the fixed unit 102 whatever otherUnit is, but
            // only when otherUnit is set.
            tempCounters = new Counter(CounterType.CounterPlatenImpDuplex);
            tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{otherUnit}.20.21", printerDevice);
            tempCounters.Color = tempCounters.Mono = 0; Statistic.AddCounter(printerDevice, tempCounters);

            tempCounters = new Counter(CounterType.CounterPlatenImpSrc);
            tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{otherUnit}.20.66", printerDevice);
            tempCounters.Color = tempCounters.Mono = 0; Statistic.AddCounter(printerDevice, tempCounters);

            tempCounters = new Counter(CounterType.CounterPlatenImpSrcDuplex);
            tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", printerDevice);
            tempCounters.Color = tempCounters.Mono = 0; Statistic.AddCounter(printerDevice, tempCounters);

            tempCounters = new Counter(CounterType.CounterPlatenImpSrcDuplexReceive);
            tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", printerDevice);
            tempCounters.Color = tempCounters.Mono = 0; Statistic.AddCounter(printerDevice, tempCounters);

            tempCounters = new Counter(CounterType.CounterPlatenImpSrcDuplexSend);
            tempCounters.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.23", printerDevice);
            tempCounters.Color = tempCounters.Mono = 0; Statistic.AddCounter(printerDevice, tempCounters);
        }   
        // Model names are compared in lowercase by substring, and only the first matching branch
        // runs. Its counters are appended to CountersList only when the list is non-empty and its
        // first counter's Total is above zero; otherwise nothing is added.
        List<Counter> colorlevelcounteres = new List<Counter>();

        if ((printerDevice.Model.ToLower().Contains("colorqube 8900") || printerDevice.Model.ToLower().Contains("colorqube 9201") || printerDevice.Model.ToLower().Contains("colorqube 9203")))
        {
            colorlevelcounteres = GetColorLevelListCounters(ColorLevelType.ColorQube8900Type);
            if (colorlevelcounteres.Count > 0 && colorlevelcounteres[0].Total > 0 )
            {
                printerDevice.CountersList.AddRange(colorlevelcounteres);
                return;
            }
        }
        else if (printerDevice.Model.ToLower().Contains("colorqube 8570dn"))
        {
                colorlevelcounteres = GetColorLevelListCounters(ColorLevelType.ColorQube8570Type);
                if (colorlevelcounteres.Count > 0 && colorlevelcounteres[0].Total > 0)
                {
                    printerDevice.CountersList.AddRange(colorlevelcounteres);
                    return;
                }
            
        }
        else if (printerDevice.Model.ToLower().Contains("phaser 8860"))
        {
            colorlevelcounteres = GetColorLevelListCounters(ColorLevelType.Phaser8860Type);
            if (colorlevelcounteres.Count > 0 && colorlevelcounteres[0].Total > 0)
            {
                printerDevice.CountersList.AddRange(colorlevelcounteres);
                return;
            }
        }
        else if (printerDevice.Model.ToLower().Contains("phaser 8560"))
        {
            // PhaserNormalType has no case of its own in GetColorLevelListCounters, so it reaches
            // the default XeroxPhaser8560DN behavior.
            colorlevelcounteres = GetColorLevelListCounters(ColorLevelType.PhaserNormalType);
            if (colorlevelcounteres.Count > 0 && colorlevelcounteres[0].Total > 0)
            {
                printerDevice.CountersList.AddRange(colorlevelcounteres);
                return;
            }
        }

    }


    public override void LoadSuppliesList()
    {
        // Supplies are handled entirely by the base class, with no model-specific changes.
        base.LoadSuppliesList();
    }

    #endregion Methods

    #region Private methods

    /// <summary>
    /// Maps a ColorLevelType to a new behavior bound to the same device and returns its counters.
    /// Any type other than the three named cases gets XeroxPhaser8560DN.
    /// </summary>
    private List<Counter> GetColorLevelListCounters(ColorLevelType type)
    {
        IColorLevelBehavior colorLevelBehavior = null;

        switch (type)
        {
            case ColorLevelType.ColorQube8570Type:
                colorLevelBehavior = new XeroxColorqube8570dn(printerDevice);
                break;

            case ColorLevelType.ColorQube8900Type:
                colorLevelBehavior = new XeroxColorQube8900S(printerDevice);
                break;

            case ColorLevelType.Phaser8860Type:
                colorLevelBehavior = new XeroxPhaser8860(printerDevice);
                break;

            default:
                colorLevelBehavior = new XeroxPhaser8560DN(printerDevice);
                break;
        }
        return colorLevelBehavior.GetColorLevelListCounters();
    }

    #endregion Private methods

    #region GetSubUnit

    /// <summary>
    /// Walks the table with repeated GET-NEXT calls. GetNextResponse replaces description by ref
    /// with the next OID each time. The walk stops when the returned OID no longer contains the
    /// starting OID minus its last component (here 1.3.6.1.2.1.25.3.2.1), or on any exception. Each
    /// index is then mapped to the text read at that OID.
    /// </summary>
    private string[] GetSubUnit(string description)
    {
        // Keeps the starting OID, because description is overwritten on every step.
        var index = description;
        var oidDescription = string.Empty;
        var unitValues = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        int indexUnity = 0;

        //Dictionary para gravar o valor e o Index
        var indexDescription = new Dictionary<int, string>();

        do
        {
            try
            {
                SnmpHelper.GetNextResponse(ref description, printerDevice);

                if (description.IndexOf(index.Substring(0, index.LastIndexOf("."))) == -1) { break; }

                // Takes the last OID component as the unit index: "1.3.6.1.2.1.25.3.2.1.3.5" loses
                // "1.3.6.1.2.1.25.3.2.1.3", leaving ".5", then the dot, giving 5. A non-numeric
                // tail throws and ends the walk.
                indexUnity = Convert.ToInt32(description.Replace(description.Substring(0, description.LastIndexOf(".")), "").Remove(0, 1));
            }
            catch { break; }

                // If the value read fails, description becomes null, which skips the Add below for
                // this step.
                try { if(indexUnity != 0)
                    {
                        // The GET below prepends its own dot, so a leading one is removed to avoid
                        // "..".
                        if (description[0] == '.') { description = description.Remove(0, 1); }
                        oidDescription = SnmpHelper.GetResponse($".{description}", printerDevice).ToString();
                    }}
                catch { description = null; }

                // Dictionary.Add throws on a repeated index, and that exception ends the loop.
                try { if(description != null) { indexDescription.Add(indexUnity, oidDescription); } }
                catch { break; }

        } while (true);

        // Matching is by lowercase substring in a fixed order: "copy", then "scann", then fax
        // without "internet", then fax with "internet". So "Scanner Copy" lands in slot 0 and
        // "Internet Fax" in slot 2. A later entry matching the same test overwrites its slot.
        foreach (KeyValuePair<int, string> u in indexDescription)
        {
            if (u.Value.ToLower().IndexOf("copy") > -1) { unitValues[0] = u.Key.ToString(); }
            else if (u.Value.ToLower().IndexOf("scann") > -1) { unitValues[3] = u.Key.ToString(); }
            else if (u.Value.ToLower().IndexOf("fax") > -1 && u.Value.ToLower().IndexOf("internet") == -1) { unitValues[1] = u.Key.ToString(); }
            else if (u.Value.ToLower().IndexOf("fax") > -1 && u.Value.ToLower().IndexOf("internet") > -1) { unitValues[2] = u.Key.ToString(); }
            else if (u.Value.ToLower().IndexOf("fax") > -1) { unitValues[4] = u.Key.ToString(); }
        }

        // Slots hold unit indexes as strings, such as "5", ready to be placed into counter OIDs.
        return unitValues;
    }
    #endregion
}
