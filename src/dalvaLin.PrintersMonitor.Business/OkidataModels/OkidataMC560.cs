/*
 * Reads an Okidata MC560's supplies over SNMP and fills the device's supply list, while counters
 * come from the base class. Supply descriptions are read by increasing row until a read fails or
 * comes back empty, and each supply found is added to the device. Later passes walk SuppliesList
 * by position and query row position plus one for colorant index, colorant value, capacity, type
 * and level. So they depend on the first pass having filled the list in row order, and on the
 * colorant index pass running before the colorant value pass. Each supply's remaining status is
 * then set either straight from its level or through CalcStatusSupply.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

public class OkidataMC560 : OkidataStatistics
{
    /// <summary>
    /// Stores the device for the load methods and logs which device is being read.
    /// </summary>
    public OkidataMC560(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }
    public override void LoadSuppliesList()
    {
        // Rows start at 1 because the counter is incremented before the first query, so the first
        // description OID ends in 1.
        int IdSuply = 0;
        while (true)
        {
            IdSuply++;
            var supply = new global::dalvaLin.Monitor.Business.Supplies.Supply();

            // Any failure of the query ends the scan, so a row that cannot be read is taken as the
            // end of the supplies.
            try
            {
                var response = SnmpHelper.GetResponse(OidDescriptionInitial + IdSuply.ToString(), printerDevice);

                // Replaces ?, ‡ and Æ in the text with ç, ç and ã. The OctetString branch applies
                // the same mapping after converting the hex value.
                if (response is string) { supply.Description = response.ToString(); supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã"); }
                else if (response is OctetString)
                {
                    if (response as OctetString != null)
                    {
                        supply.Description = HexToString(response);
                    }
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
            }
            catch { break; }

            // An empty description also ends the scan, and that supply is not added.
            if (supply.Description.Length == 0) { break; }
            Statistic.AddSupply(printerDevice, supply);
        }

        #region Colorant
        string strBaseOidEpsonColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
        {
            var supply = printerDevice.SuppliesList[index];
            // The row is the list position plus one. A failed read leaves ColorantIndex at 0,
            // which the next loop treats as not applicable.
            try { supply.ColorantIndex = global::dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(strBaseOidEpsonColorantIndex + (index + 1).ToString(), printerDevice); }
            catch { supply.ColorantIndex = 0; }
        }

        string strBaseOidEpsonColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
        {
            var supply = printerDevice.SuppliesList[index];

            try
            {
                // The value is looked up by the colorant index just read, not by the supply's
                // position. For example, index 3 queries the colorant OID ending .1.3.
                if (supply.ColorantIndex == 0) { supply.ColorantValue = "NoApply"; }
                else { supply.ColorantValue = SnmpHelper.GetResponse(strBaseOidEpsonColorantValue + supply.ColorantIndex.ToString(), printerDevice).ToString(); }
            }
            catch { supply.ColorantValue = "NoApply"; }
        }
        #endregion

        #region MaxCapacity e Type 
        string strBaseOidMaxCapacity = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
        string strBaseOidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        string strBaseOidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";

        for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
        {
            var supply = printerDevice.SuppliesList[index];

            try
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(strBaseOidMaxCapacity + Convert.ToString(index + 1), printerDevice);
                // A capacity of 0 becomes -2 and a failed read becomes -999. The -2 marker is
                // tested below, and other values go to CalcStatusSupply.
                if (supply.MaxCapacity == 0) { supply.MaxCapacity = -2; }
            }
            catch (Exception) { supply.MaxCapacity = -999; }            

            // The raw integer is cast to SupplyType, and on failure the type defaults to
            // TONER_CARTRIDGE.
            try { supply.Type = (global::dalvaLin.Monitor.Business.Supplies.SupplyType)global::dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(strBaseOidType + Convert.ToString(index + 1), printerDevice); }
            catch { supply.Type = global::dalvaLin.Monitor.Business.Supplies.SupplyType.TONER_CARTRIDGE; }            

            try { supply.Level = global::dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(strBaseOidLevel + Convert.ToString(index + 1), printerDevice); }
            catch { supply.Level = -999; }

            // With capacity -2 and a level of at most 100, the level is used directly as the
            // remaining amount. For example, a capacity read as 0 and a level of 45 give
            // StatusRemain 45. A failed level of -999 also passes this test and is copied
            // unchanged.
            if (supply.MaxCapacity == -2 && supply.Level <= 100)
            {
                supply.StatusRemain = supply.Level;
            }
            else
            {
                supply.CalcStatusSupply();
            }
        }

        #endregion    
        
    }
    /// <summary>
    /// Counters use the shared OkidataStatistics logic unchanged.
    /// </summary>
    public override void LoadCountersList()
    {
        base.LoadCountersList();
    }
}
