/*
 * Reads one device's supply table over SNMP into printerDevice.SuppliesList and leaves page
 * counters to the base class. Supplies are gathered in passes. First come descriptions by index
 * from 1 until a read fails or is empty; then colorant index, colorant name, and capacity, type,
 * level and status. Each later pass addresses a supply as its list position plus one.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class OkidataC9850 : OkidataStatistics
    {
        /// <summary>
        /// Stores the device and logs it; querying starts in the Load methods.
        /// </summary>
        public OkidataC9850(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // Indices start at 1. The loop stops at the first read that throws or returns an empty
            // description, so a gap in the device's table ends the list.
            int index = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    var result = SnmpHelper.GetResponse($"{OidDescriptionInitial}{index}", printerDevice);
                    if (result is string)
                    {
                        supply.Description = result.ToString();
                        // "?" and "‡" become "ç" and "Æ" becomes "ã"; a literal question mark in a
                        // description is rewritten as well.
                        supply.Description = supply.Description
                            .Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");
                    }
                    else if (result is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (result as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
                            // Octet-string responses are converted through HexToString before the
                            // same rewrite.
                            supply.Description = HexToString(result);
                        }
                        supply.Description = supply.Description
                            .Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);
                index += 1;
            }

            //ColorantIndex
            string OID = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int index2 = 0; index2 < printerDevice.SuppliesList.Count; index2++)
            {
                Supply supply = printerDevice.SuppliesList[index2];
                try
                {
                    // A failed read stores 0, which the colorant-name pass treats as having no
                    // colorant.
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(OID + Convert.ToString(index2 + 1), printerDevice);
                }
                catch
                {
                    supply.ColorantIndex = 0;
                }
            }

            //ColorantValue
            OID = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int index2 = 0; index2 < printerDevice.SuppliesList.Count; index2++)
            {
                Supply supply = printerDevice.SuppliesList[index2];
                try
                {
                    // An index of 0 skips the lookup and stores "NoApply"; a failed lookup stores
                    // the same marker.
                    supply.ColorantValue = supply.ColorantIndex == 0 ? "NoApply" : SnmpHelper.GetResponse(OID + supply.ColorantIndex.ToString(), printerDevice).ToString();
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }

            // SUPPLY MAX CAPACITY, TYPE AND STATUSREMAIN 
            string OIDMAXCAPACITY = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string OIDREMAIN = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string OIDTYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                try
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(OIDMAXCAPACITY + Convert.ToString(i + 1), printerDevice);
                    // A capacity of 0 becomes -2, and a read failure becomes -999. Only -2 can
                    // take the direct status path below.
                    if (supply.MaxCapacity == 0)
                    {
                        supply.MaxCapacity = -2;
                    }
                }
                catch
                {
                    supply.MaxCapacity = -999;
                }

                try
                {
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OIDTYPE + Convert.ToString(i + 1), printerDevice);
                }
                catch
                {
                    // The type defaults to toner when it cannot be read.
                    supply.Type = SupplyType.toner;
                }

                try
                {
                    supply.Level = SnmpHelper.GetResponseInt32(OIDREMAIN + Convert.ToString(i + 1), printerDevice);
                }
                catch
                {
                    supply.Level = -999;
                }

                // Capacity -2 with a level of 100 or less copies the level as the status: level 80
                // gives 80. A failed level read (-999) also passes and is copied. Everything else
                // goes to CalcStatusSupply.
                if ((supply.MaxCapacity == -2) & (supply.Level <= 100))
                {
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.CalcStatusSupply();
                }
            }
        }

        public override void LoadCountersList()
        {
            // Counters for this model come wholly from the base implementation.
            base.LoadCountersList();
        }


    }
}
