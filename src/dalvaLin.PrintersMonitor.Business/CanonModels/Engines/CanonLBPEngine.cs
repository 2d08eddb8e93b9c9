/*
 * Loads page counters from two parallel SNMP tables walked by index: one holds counter labels and
 * the other their values. LoadCountersList first adds a PageCount from the base class's
 * OidGeneral. Then, for each value entry, it turns the label at the same index into a CounterType
 * and files the value as Color or Mono. Both tables are kept in fields, so LoadCountersList must
 * fill them before GetTypeCounter or GetCounterFromList runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines
{
    public class CanonLBPEngine : CanonStatistics
    {
        /// <summary>
        /// [OID .1.3.6.1.4.1.1602.1.11.2.1.1.2.x]	=> Type of Meter xxx
        /// </summary>
        private Dictionary<string, string> _typeCounterList;
        /// <summary>
        /// [OID .1.3.6.1.4.1.1602.1.11.2.1.1.3.x]	=> Quantity of Meters
        /// </summary>
        private Dictionary<string, string> _valueCounterList;
        /// <summary>
        /// Both prefixes end with a dot so an index can be appended directly, as in _oidType + "1".
        /// </summary>
        private readonly string _oidType = ".1.3.6.1.4.1.1602.1.11.2.1.1.2.";
        private readonly string _oidValue = ".1.3.6.1.4.1.1602.1.11.2.1.1.3.";

        public CanonLBPEngine(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Canon 4 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            this._typeCounterList = LoadOidListGet(printerDevice, this._oidType);
            this._valueCounterList = LoadOidListGet(printerDevice, this._oidValue);

            var mainCounter = new Counter(CounterType.PageCount)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            Statistic.AddCounter(printerDevice, mainCounter);

            // i tracks the table index of the current entry and starts at 1, as LoadOidListGet
            // does. The loop uses _valueCounterList only for its count.
            int i = 1;
            foreach (var item in this._valueCounterList)
            {
                Counter counter = new Counter(this.GetTypeCounter(i));

                // A type whose name contains "color", in any case, gets the value as Color, and
                // any other type gets it as Mono. Total is then that one non-zero part.
                if (counter.Type.ToString().ToLower().Contains("color"))
                {
                    counter.Color = this.GetCounterFromList(i);
                }
                else
                {
                    counter.Mono = this.GetCounterFromList(i);
                }
                counter.Total = counter.Mono + counter.Color;

                Statistic.AddCounter(printerDevice, counter);
                i++;
            }
        }

        /// <summary>
        /// Returns the OID with a leading dot. A leading dot makes the first split segment empty,
        /// so the text is kept; otherwise a dot is prefixed.
        /// </summary>
        private static string CheckDot(string currentOid)
        {
            string[] oidsPart = currentOid.Split('.');
            if (oidsPart[0] == string.Empty)
            {
                return currentOid;
            }
            else if (oidsPart[0] != ".")
            {
                currentOid = "." + currentOid;
            }
            return currentOid;
        }

        /// <summary>
        /// Finds the label stored under the exact key prefix + index and parses its formatted text
        /// as a CounterType name. With no match the result is default(CounterType), and a label
        /// that names no enum member makes Enum.Parse throw ArgumentException.
        /// </summary>
        private CounterType GetTypeCounter(int value)
        {
            CounterType finalValue = default(CounterType);
            foreach (var item in this._typeCounterList)
            {
                string itemToCompare = this._oidType + value.ToString();
                if (item.Key == itemToCompare)
                {
                    string typeValue = FormatValue(item);
                    finalValue = (CounterType)Enum.Parse(typeof(CounterType), typeValue);
                }
            }
            return finalValue;
        }

        /// <summary>
        /// Walks indexes 1, 2, 3 ... of the table and stores each response under its full OID plus
        /// index. The walk ends at the first null or empty response, so a gap in the indexes hides
        /// all later entries.
        /// </summary>
        private Dictionary<string, string> LoadOidListGet(PrinterDevice printerDevice, string oid)
        {
            Dictionary<string, string> returnList = new Dictionary<string, string>();

            string oidToCheck = oid;
            object response = SnmpHelper.GetResponse(oidToCheck + "1", this.printerDevice);

            oidToCheck = CheckDot(oidToCheck);
            int i = 1;
            while (oidToCheck.Contains(oid))
            {
                if (response == null || (string)response == string.Empty)
                {
                    break;
                }
                returnList.Add(oidToCheck + i, response.ToString());
                response = SnmpHelper.GetResponse(oidToCheck + ++i, this.printerDevice);
            }

            return returnList;
        }
        /// <summary>
        /// Turns a label into an enum-style name: spaces, slashes and dashes become underscores,
        /// and parentheses and plus signs are dropped. For example, "Total (Black/Large)" becomes
        /// "Total_Black_Large".
        /// </summary>
        private static string FormatValue(KeyValuePair<string, string> item)
        {
            return item.Value.Replace(" ", "_").Replace("/", "_").Replace("-", "_").Replace("(", string.Empty).Replace(")", string.Empty).Replace("+", string.Empty);
        }

        /// <summary>
        /// Returns the value of the first key that contains the value OID plus the index, converted
        /// to int, or 0 when no key matches.
        /// </summary>
        private int GetCounterFromList(int value)
        {
            int finalValue = 0;
            const string oidToCompare = "1.3.6.1.4.1.1602.1.11.2.1.1.3.";

            foreach (var item in this._valueCounterList)
            {
                if (item.Key.Contains(oidToCompare + value.ToString()))
                {
                    finalValue = Convert.ToInt32(item.Value.ToString());
                    break;
                }
            }
            return finalValue;
        }
    }
}
