/*
 * Offers two generic SNMP readers that turn the raw response into a string or an int. It also
 * holds a row type that sorts a Ricoh counter-table description into a counter category and a
 * colour. ReadNext passes the caller's OID by ref to the device's GetNextResponse, so any change
 * to it reaches the caller. Read targets the address and community held in the static IpShader and
 * CommunityShader properties, so these must be set before Read is called. Both readers return
 * default(T) when the SNMP call throws, and they pass any response through Define.
 */
using JalvaTec.Core.Net.Protocols.SNMP;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;
using System.Diagnostics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Enums;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Helpers
{
    public static class ReaderHelper
    {
        /// <summary>
        /// This is shared static state. Every Read call in the process uses these values, so
        /// setting them for one device affects all later Read calls until they change.
        /// </summary>
        public static string IpShader { get; set; }
        public static string CommunityShader { get; set; }

        public static T ReadNext<T>(ref string oid, Monitor.Business.PrinterDevice printerDevice)
        {
            AgentSDK.Log.Debug($"Helper: Ricoh 1 requested from {printerDevice.Identify()}");
            object result = null;

            try
            {
                result = SnmpHelper.GetNextResponse(ref oid, printerDevice);
            }
            catch
            {
                return default(T);
            }

            return Define<T>(result);
        }
        /// <summary>
        /// Only string and int are supported, and any other T throws UnknownTypeException. For int,
        /// the response's ToString text is parsed, so a non-numeric response throws from int.Parse,
        /// which sits outside the callers' try blocks.
        /// </summary>
        private static T Define<T>(object pass)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)pass.ToString();
            }

            if (typeof(T) == typeof(int))
                return (T)(object)int.Parse(pass.ToString());

            throw new UnknownTypeException($"{typeof(T)} is an unknown type");
        }
        public static T Read<T>(string oid)
        {
            object result = null;

            try
            {
                result = SnmpManager.GetResponse(oid, IpShader, CommunityShader);
            }
            catch
            {
                return default(T);
            }

            return Define<T>(result);
        }
    }

    [DebuggerDisplay("{Type}")]
    public class RicohCounterRow
    {        
        public int Id { get; set; }
        public int Total { get; set; }
        public string Description { get; set; }
        public string FixedDescription { get; set; }

        /// <summary>
        /// The checks run in order and the first match wins. They test the lowercased, trimmed
        /// FixedDescription, which must be non-null. For example, "Total Prints: Full Color" holds
        /// none of the earlier keys but does hold "total prints:", so it gives Total. A coverage
        /// row such as "Coverage 5% - 20%" holds both "5" and "20" and maps to
        /// FiveUntilTwentyPercentSize. A coverage row with neither number falls through to Unknown.
        /// </summary>
        public CounterType Type
        {
            get
            {
                string descriptionLocal = FixedDescription.ToLower().Trim();

                if (descriptionLocal.Contains("counter:fax"))
                    return CounterType.Fax;

                if (descriptionLocal.Contains("copier:"))
                    return CounterType.Copier;

                if (descriptionLocal.Contains("printer:"))
                    return CounterType.Print;

                if (descriptionLocal.Contains("total prints:"))
                    return CounterType.Total;

                if (descriptionLocal.Contains("large paper prints"))
                    return CounterType.HighCapacity;

                if (descriptionLocal.Contains("sides in duplex"))
                    return CounterType.DuplexOperation;

                if (descriptionLocal.Contains("counter:transmission:fax"))
                    return CounterType.FaxSent;

                if (descriptionLocal.Contains("counter:transmission") && descriptionLocal.Contains("scan"))
                    return CounterType.ScanControl;

                if (descriptionLocal.Contains("coverage"))
                {
                    if (descriptionLocal.Contains("5") && descriptionLocal.Contains("20"))
                        return CounterType.FiveUntilTwentyPercentSize;

                    if (descriptionLocal.Contains("5"))
                        return CounterType.FiveSizePercent;

                    if (descriptionLocal.Contains("20"))
                        return CounterType.TwentyPercentSize;
                }

                return CounterType.Unknown;
            }
        }

        public CounterColor CounterColor
        {
            get
            {
                // Spaces and hyphens are removed first, so "Black & White" becomes "black&white"
                // and "Full-Color" becomes "fullcolor". Single and two are tested before the plain
                // colour test, so "Two-Color" yields TwoColor rather than FullColor. Total applies
                // only when no colour word matched.
                string descriptionLocal = FixedDescription.ToLower().Replace(" ", string.Empty).Replace("-", string.Empty);

                if ((descriptionLocal.Contains("black") && descriptionLocal.Contains("white")) ||
                    descriptionLocal.Contains("b&w") ||
                    descriptionLocal.Contains("mono"))
                    return CounterColor.BlackWhite;

                if (descriptionLocal.Contains("single"))
                    return CounterColor.SingleColor;

                if (descriptionLocal.Contains("two"))
                    return CounterColor.TwoColor;

                if (descriptionLocal.Contains("fullcolor") || descriptionLocal.Contains("color"))
                    return CounterColor.FullColor;

                if (descriptionLocal.Contains("total"))
                    return CounterColor.Total;

                return CounterColor.Unknow;
            }
        }
    }
}
