/*
 * Builds the supply list by walking the standard Printer-MIB supplies table. GetIds first collects
 * the row indexes; then, for each index, LoadSuppliesList reads type, colorant, unit, capacity and
 * level, and prefers a vendor percentage when one is in range. Capacity and level are scaled the
 * same way for unit 13. Counters come from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP4001 : RicohStatistics
    {
        public RicohMP4001(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // GetIds finishes its whole SNMP walk before this loop starts, so rows are read in the
            // order the walk returned them.
            foreach (int id in GetIds())
            {
                Supply supply = new Supply();

                #region DefaultValues
                supply.Description = GetDescription(id, out string serial);
                supply.SerialNumber = serial;
                // The control ID is the description OID plus the row index, which is the same OID
                // that GetDescription reads.
                supply.ClientControlID = $"{OidDescriptionInitial}{id}";
                #endregion

                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + id, printerDevice);
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + id, printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + id, printerDevice);
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + id, printerDevice);
                // GetColor must run after ColorantIndex is set, and GetMaxCapacity and GetLevel
                // after Unit, because each decides from those fields.
                supply.ColorantValue = GetColor(supply);
                supply.MaxCapacity = GetMaxCapacity(supply, id);
                supply.Level = GetLevel(supply, id);

                int aux = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + id, printerDevice);
                // A vendor value from 1 to 100 is taken as a percentage and replaces the level
                // read above. For example, MaxCapacity 309 and a value of 50 give (309 * 50) / 100
                // = 154 after integer division. Zero, negative values and values above 100 fall
                // back to CalcStatusSupply.
                if (aux > 0 && aux <= 100)
                {
                    supply.StatusRemain = aux;
                    supply.Level = (supply.MaxCapacity * supply.StatusRemain) / 100;
                }
                else
                {
                    supply.CalcStatusSupply();
                }

                Statistic.AddSupply(printerDevice, supply);
            }
        }
        private int[] GetIds()
        {
            System.Collections.Generic.Queue<int> ids = new System.Collections.Generic.Queue<int>();
            string oidRoot = ".1.3.6.1.2.1.43.11.1.1.2.1.";
            // Starting from index 0 makes the first GetNext land on the first real row. The loop
            // ends once GetNext moves the OID past this column's prefix.
            string oid = $"{oidRoot}0";
            while (oid.StartsWith(oidRoot))
            {
                try
                {
                    var a = SnmpHelper.GetNextResponse(ref oid, printerDevice);

                    if (a != null)
                    {
                        // The row index is the last arc of the returned OID, so
                        // .1.3.6.1.2.1.43.11.1.1.2.1.3 yields 3.
                        int registryNumber = int.Parse(oid.Substring(oid.LastIndexOf('.') + 1));
                        ids.Enqueue(registryNumber);
                    }

                }
                catch (Exception e)
                {
                    // Errors are logged and end the walk, keeping the indexes found so far.
                    AgentSDK.Log.Debug("Exception: " + e.Message);
                    break;
                }
            }
            return ids.ToArray();
        }
        private string GetDescription(int id, out string serial)
        {
            string description = SnmpHelper.GetResponse(OidDescriptionInitial + id, printerDevice).ToString();
            description = description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
            string serialValue = ";sn";
            // The serial marker is matched case-insensitively: Toner;SN123 splits into description
            // Toner and serial 123. Without the marker, the serial is empty.
            if (description.ToLower().Contains(serialValue))
            {
                serial = description.Substring(description.ToLower().IndexOf(serialValue) + serialValue.Length);
                description = description.Remove(description.ToLower().IndexOf(serialValue));
            }
            else
            {
                serial = string.Empty;
            }
            return description;
        }
        private string GetColor(Supply supply)
        {
            switch (supply.ColorantIndex)
            {
                case 1:
                    return "black";
                case 2:
                    return "yellow";
                case 3:
                    return "magenta";
                case 4:
                    return "cyan";
                default:
                    return "NoApply";
            }
        }

        private int GetMaxCapacity(Supply supply, int id)
        {
            int total = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + id, printerDevice);

            // Unit 13 values are multiplied by 3.09 and truncated, so 100 becomes 309. Unit 19
            // yields -2 in place of the device capacity, and other units pass through unchanged.
            if (supply.Unit == 13 /* grams */)
            {
                total = (int)(total * 3.09f);
            }
            else if (supply.Unit == 19 /* percent */)
            {
                total = -2;
            }
            return total;
        }

        private int GetLevel(Supply supply, int id)
        {
            int level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + id, printerDevice);
            // Level uses the same 3.09 factor for unit 13, so 50 out of 100 becomes 154 out of
            // 309; percent units are left as read.
            if (supply.Unit == 13 /* grams */)
            {
                level = (int)(level * 3.09f);
            }
            return level;
        }
    }
}
