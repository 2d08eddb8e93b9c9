/*
 * Uses the same two-table walk as the other label/value engine, but stores each indexed value only
 * as a counter Total, with Mono and Color set to 0. LoadCountersList fills both table fields
 * through LoadOidListGet and adds a PageCount from the base class's OidGeneral. It then pairs each
 * value index with the label at the same index to pick the CounterType.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines
{
    public class CanonLBPNewEngine : CanonStatistics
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
        /// The trailing dots let an index be appended directly to build the keys.
        /// </summary>
        private readonly string _oidType = ".1.3.6.1.4.1.1602.1.11.2.1.1.2.";
        private readonly string _oidValue = ".1.3.6.1.4.1.1602.1.11.2.1.1.3.";

        public CanonLBPNewEngine(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Canon 5 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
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

            // The index starts at 1 to match the keys LoadOidListGet builds, and each value entry
            // advances it by one.
            int i = 1;
            foreach (var item in this._valueCounterList)
            {
                Counter counter = new Counter(this.GetTypeCounter(i));
                // The whole value goes to Total whatever the type's name, and Mono and Color are
                // cleared explicitly.
                counter.Total = this.GetCounterFromList(i);
                counter.Mono = 0;
                counter.Color = 0;

                Statistic.AddCounter(printerDevice, counter);
                i++;
            }
        }

        /// <summary>
        /// Returns the OID with a leading dot: an empty first split segment means the dot is
        /// already there, otherwise one is prefixed.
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
        /// Parses the label under the exact key prefix + index as a CounterType name. It yields
        /// default(CounterType) when no key matches, and Enum.Parse throws ArgumentException for a
        /// label that names no member.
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
        /// Requests indexes 1, 2, 3 ... and stores each response under its full OID plus index. It
        /// stops at the first null or empty response, so entries after a gap are not read.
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
        /// Spaces, slashes and dashes become underscores, and parentheses and plus signs are
        /// removed, so "Total (Black/Large)" becomes "Total_Black_Large".
        /// </summary>
        private static string FormatValue(KeyValuePair<string, string> item)
        {
            return item.Value.Replace(" ", "_").Replace("/", "_").Replace("-", "_").Replace("(", string.Empty).Replace(")", string.Empty).Replace("+", string.Empty);
        }

        /// <summary>
        /// The first key containing the value OID plus the index supplies the int result, and 0 is
        /// returned when none matches.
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
