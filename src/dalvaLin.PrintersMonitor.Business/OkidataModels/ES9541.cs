/*
 * Collects counters and supply readings for one printer over SNMP and records them on the
 * PrinterDevice given to the constructor, through Statistic.AddCounter and Statistic.AddSupply.
 * LoadCountersList sums groups of vendor OID readings into print, copy and tray counters, and
 * stores single readings as usage and scan counters. LoadSuppliesList works in four passes: it
 * finds supplies by reading descriptions at growing indexes, then fills colorant index, colorant
 * value, and capacity and level for each entry. The later passes pair SuppliesList position i with
 * OID suffix i+1, so they depend on the first pass having added entries in index order.
 */
using dalvaLin.Monitor.Business;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

/// <summary>
/// Reads counters and supplies for the ES9541 over SNMP, writing results into the device held in
/// printerDevice.
/// </summary>
public class ES9541 : OkidataStatistics
{
    #region CTOR's

    /// <summary>
    /// Keeps the device for every later read and logs which device is being read; no SNMP request
    /// is made here.
    /// </summary>
    public ES9541(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion


    #region Methods

    /// <summary>
    /// Nothing here catches exceptions, so if a read throws, the method stops and later counters
    /// are not added. Each counter is a new instance, so reassigning ctMain never changes one
    /// already passed to AddCounter.
    /// </summary>
    public override void LoadCountersList()
    {  
        Counter ctMain = new Counter(CounterType.CE);
        ctMain.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);
 
        ctMain = new Counter(CounterType.PRINT);

        // Colour adds the .3.1 and .2.1 readings and mono adds the .5.1 and .4.1 readings. For
        // example, 100 + 20 gives Color 120, and with Mono 300 the Total is 420.
        ctMain.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice);
        ctMain.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", printerDevice);
        ctMain.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice);
        ctMain.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", printerDevice);
        ctMain.Total = ctMain.Mono + ctMain.Color;
        Statistic.AddCounter(printerDevice, ctMain);
 
        ctMain = new Counter(CounterType.COPY);
        ctMain.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", printerDevice);
        ctMain.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", printerDevice);
        ctMain.Total = ctMain.Mono + ctMain.Color;
        Statistic.AddCounter(printerDevice, ctMain);

        #region Additional Counters

        // The tray counters reuse readings from PRINT: tray 1 takes .4.1 for mono and .2.1 plus
        // .33.1 and .35.1 for colour, so one device reading can appear in several counters.
        ctMain = new Counter(CounterType.C_TRAY1);
        ctMain.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", printerDevice);
        ctMain.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.33.1", printerDevice);
        ctMain.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.35.1", printerDevice);
        ctMain.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", printerDevice);
        ctMain.Total = ctMain.Mono + ctMain.Color;
        Statistic.AddCounter(printerDevice, ctMain);

        // Tray 2 takes the other reading of each PRINT pair: .5.1 for mono and .3.1 plus .34.1 and
        // .36.1 for colour.
        ctMain = new Counter(CounterType.C_TRAY2);
        // C_TRAY2 colour uses ...170.1.3.1 (index 1), like the other reads here.
        ctMain.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice);
        ctMain.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.34.1", printerDevice);
        ctMain.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.36.1", printerDevice);
        ctMain.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice);
        ctMain.Total = ctMain.Mono + ctMain.Color;
        Statistic.AddCounter(printerDevice, ctMain);

        // The usage counters store one reading each as Total only; .33.1 to .36.1 are the same
        // values already added into the tray colour sums.
        ctMain = new Counter(CounterType.COLOR_PRINTER_USAGE);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.33.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.COLOR_COPIER_USAGE);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.34.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.COLOR_RECEIVED_FAX_USAGE);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.35.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.COLOR_FAX_USAGE);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.36.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.MONO_PRINTER_USAGE);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.37.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.MONO_COPIER_USAGE);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.38.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        // The scan counters read from the .180 and .190 branches, one reading per counter, with no
        // colour or mono split.
        ctMain = new Counter(CounterType.FLATBED_SCANS_ON_COPIER);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.180.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.ADF_SCANS_ON_COPIER);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.180.2", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.FLATBED_SCANS_ON_FAX);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.190.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.ADF_SCANS_ON_FAX);
        ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.190.2", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);
        #endregion
    }

    public override void LoadSuppliesList()
    {
        #region Get Description
        // Discovery starts at suffix 1 and stops at the first read that throws or at an empty
        // description, so a gap in the table ends the list.
        int index = 1;

        while (true)
        {
            Supply supply = new Supply();
            try
            {
                var SpDesc = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), printerDevice);
                
                // String and OctetString replies are both accepted; in both cases '?' and '‡'
                // become 'ç' and 'Æ' becomes 'ã'.
                if (SpDesc is System.String)
                {
                    supply.Description = SpDesc.ToString();
                    supply.Description = supply.Description.Replace("?","ç").Replace("‡","ç").Replace("Æ","ã");
                }
                else if (SpDesc is OctetString)
                {
                    if ((OctetString)SpDesc != null)
                    {
                        supply.Description = HexToString(SpDesc);
                    }
                    supply.Description = supply.Description.Replace("?","ç").Replace("‡","ç").Replace("Æ","ã");
                }
            }
            catch
            {
                break;
            }
            // Only non-empty descriptions are added; the empty one that ends the loop is dropped.
            if (supply.Description.Length == 0)
                break;
            Statistic.AddSupply(printerDevice, supply);
            index++;
        }
        #endregion

        #region Get Colorant Index
        string OidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            // If the colorant read throws, ColorantIndex becomes 0 and ClientControlID stays
            // unset, because its assignment comes after the read.
            try
            {
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorantIndex + System.Convert.ToString(i + 1), printerDevice);
                supply.ClientControlID = OidDescriptionInitial + System.Convert.ToString(i + 1);
            }
            catch
            {
                supply.ColorantIndex = 0;
            }
        }
        #endregion

        #region Get Colorant Value
        string OidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            try
            {
                // A ColorantIndex of 0, including the fallback above, skips the request and gives
                // "NoApply"; a failed lookup gives the same value.
                supply.ColorantValue = supply.ColorantIndex == 0 ? "NoApply" : SnmpHelper.GetResponse(OidColorantValue + supply.ColorantIndex.ToString(), printerDevice).ToString();
            }
            catch
            {
                supply.ColorantValue = "NoApply";
            }
        }
        #endregion

        #region Get Supplies

        string oidMaxCapacity = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
        string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";

        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            // Unit starts at 7 with the vendor capacity. When that capacity is 0 or less, or the
            // type is not INK, capacity is read from the other OID and unit becomes 19.
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + System.Convert.ToString(i + 1), printerDevice);
            supply.Unit = 7;
            supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + System.Convert.ToString(i + 1), printerDevice);
            if (supply.MaxCapacity <= 0 || supply.Type != SupplyType.INK)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + System.Convert.ToString(i + 1), printerDevice);
                supply.Unit = 19;
            }
            // The raw level is remapped as follows: values below -3 other than -100 become -2 (for
            // example -5 becomes -2), -3 becomes -100, and -1, -2, -100 and values of 0 or more
            // stay as they are.
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + System.Convert.ToString(i + 1), printerDevice);
            // This Razon is invalid, is only for the OKI printers
            if (supply.Level < -3 && supply.Level != -100)
            {
                supply.Level = -2;
            }
            else if (supply.Level == -3)
            {
                supply.Level = -100;
            }

            // Unit is set to 19 here whatever the branch above chose, so only the re-read below
            // can switch it back to 7.
            supply.Unit = 19;

            // A level of 0 or less is read again and remapped the same way, and unit 7 follows
            // only if the new value is 0 or more. For example, reading 0 twice gives unit 7 and
            // CalcStatusSupply, while reading -2 twice keeps unit 19.
            if (supply.Level <= 0)
            {
                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + System.Convert.ToString(i + 1), printerDevice);
                if (supply.Level < -3 && supply.Level != -100)
                {
                    supply.Level = -2;
                }
                else if (supply.Level == -3)
                {
                    supply.Level = -100;
                }

                if (supply.Level >= 0)
                {
                    supply.Unit = 7;
                }
            }
            if (supply.Unit != 19)
            {
                supply.CalcStatusSupply();
            }
            else
            {
                // With unit 19, a level of 100 or less is copied into StatusRemain as it is (45
                // stays 45, -100 stays -100); above 100, CalcStatusSupply decides instead.
                if (supply.Level > 100)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    supply.StatusRemain = supply.Level;
                }
            }
            // This runs over the whole list on every outer pass and turns every OTHER type into
            // WASTEK. The capacity test above has already seen the current entry's raw type.
            foreach (Supply sp in printerDevice.SuppliesList)
            {
                if (sp.Type == SupplyType.OTHER)
                {
                    sp.Type = SupplyType.WASTEK;
                }
            }
        }
        #endregion
    }
    #endregion
}
