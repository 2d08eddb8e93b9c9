/*
 * Builds the supply list for one model entirely from per-supply SNMP rows instead of the inherited
 * loader, and patches one copy counter after the inherited counter load. Supply row indices are
 * found first by walking one column. For each index, the description, serial number, type,
 * colorant, unit, capacity and level are read, and the supply is added through
 * Statistic.AddSupply. Capacity and level are rescaled for one unit code, so the unit has to be
 * read before them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxD125 : XeroxStatistics
    {
        public XeroxD125(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Walks one column with GetNext and keeps each row's last OID segment once, in discovery
        /// order. A dot is prepended before each request, and the loop continues only while next
        /// starts with the undotted prefix. So a call that leaves next unchanged, or one that moves
        /// past the column, ends the loop; exceptions are swallowed.
        /// </summary>
        private Int32[] GetIds()
        {
            Queue<Int32> queue = new();
            string prefix = "1.3.6.1.2.1.43.11.1.1.2.1.";
            string next = prefix + "0"; ;

            while (next.StartsWith(prefix))
            {
                next = next.Insert(0, ".");
                try
                {
                    if (SnmpHelper.GetNextResponse(ref next, printerDevice) is not null)
                    {
                        // The id is the text after the final dot; for example, an OID ending
                        // ".2.1.7" gives 7.
                        int id = Int32.Parse(next.Substring(next.LastIndexOf('.') + 1));
                        if (!queue.Contains(id))
                            queue.Enqueue(id);
                    }
                }
                catch
                {
                }
            }

            return [.. queue];
        }

        /// <summary>
        /// Reads the description for a row and replaces a few specific characters with accented
        /// letters, so any literal '?' in the device text also becomes 'ç'.
        /// </summary>
        private string GetDescription(int id) => SnmpHelper.GetResponse(OidDescriptionInitial + id.ToString(), printerDevice).ToString().Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

        private Int32 GetLevel(Supply supply, int id)
        {
            Int32 level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + id.ToString(), printerDevice);

            // For unit code 13 the raw value is multiplied by 3.09 and truncated toward zero: 100
            // becomes 309 and 7 becomes 21. supply.Unit must already be set.
            if (supply.Unit == 13)
                level = (int)(level * 3.09);

            return level;
        }

        private Int32 GetMaxCapacity(Supply supply, int id)
        {
            Int32 capacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + id.ToString(), printerDevice);

            // Uses the same scaling as GetLevel, so level and capacity stay comparable.
            if (supply.Unit == 13)
                capacity = (int)(capacity * 3.09);

            return capacity;
        }

        private string GetColor(Supply supply)
        {
            // Only colorant index 1 is named; every other index, including 0, gives "NoApply".
            if (supply.ColorantIndex == 1) return "Black";

            return "NoApply";
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first Copiesmade counter from the base load is changed: Total and Mono both
            // get the same reading, Color keeps its loaded value, and the method returns at once.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.Copiesmade)
                {
                    counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.39", printerDevice);
                    return;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // The inherited supply loader is not called; the list is built only from the ids found
            // here.
            foreach (Int32 id in GetIds())
            {
                Supply supply = new Supply();

                supply.ClientControlID = OidDescriptionInitial + id.ToString();
                supply.Description = GetDescription(id);

                string sn = ";sn";
                // Text after the case-insensitive ";sn" marker becomes the serial number and is
                // cut from the description; for example, "Toner;SN123" gives description "Toner"
                // and serial "123".
                if (supply.Description.ToLower().Contains(sn))
                {
                    int index = supply.Description.ToLower().IndexOf(sn);
                    string serial = supply.Description.Substring(index + sn.Length);

                    supply.SerialNumber = serial;
                    supply.Description = supply.Description.Remove(index);
                }

                // The type is cast straight from the integer reading, so codes that no enum member
                // names still produce a SupplyType value.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + id.ToString(), printerDevice);
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + id.ToString(), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + id.ToString(), printerDevice);
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + id.ToString(), printerDevice);
                // Unit and ColorantIndex are read above because GetColor, GetMaxCapacity and
                // GetLevel read them from the supply. CalcStatusSupply runs last, after both level
                // and capacity are set.
                supply.ColorantValue = GetColor(supply);
                supply.MaxCapacity = GetMaxCapacity(supply, id);
                supply.Level = GetLevel(supply, id);
                supply.CalcStatusSupply();

                Statistic.AddSupply(printerDevice, supply);
            }
        }
    }
}
