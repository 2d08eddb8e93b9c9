/*
 * Reports fixed capabilities for one device model and adds model-specific SNMP readings on top of
 * what KatunStatistics collects. Each capability getter writes a constant flag onto the
 * PrinterDevice passed to the constructor. The supplies and counters loaders first let the base
 * class fill that device, then adjust or extend what it produced. Every SNMP read goes through
 * SnmpHelper with the same device, so the constructor has to run before any override is called.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel
{
    public class KatunAriviaC2130 : KatunStatistics
    {
        /// <summary>
        /// Stores the device first because the log line and every later override read from
        /// printerDevice.
        /// </summary>
        public KatunAriviaC2130(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Overriden methods

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads one vendor OID as text and replaces each "; " separator with "¬", so a reply of
        /// "A; B" comes back as "A¬B". Any exception from the read or the conversion is caught and
        /// turned into an empty string instead of reaching the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.31.10.0", printerDevice).ToString().Replace("; ", "¬");

            }
            catch
            {

                return string.Empty;
            }

        }

        public override void LoadSuppliesList()
        {
            // The base list has to be loaded first. The loop below only reclassifies supplies
            // already in printerDevice.SuppliesList and adds none of its own.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Matching uses the lower-cased description, so "Bias Roller" and "BIAS ROLLER"
                // both become a cleaner unit. "bias" is tested before "belt", so a description
                // containing both words ends up as CleanerUnit.
                var descr = supply.Description.ToLower();
                if (descr.Contains("bias"))
                    supply.Type = SupplyType.CleanerUnit;

                else if (descr.Contains("belt"))
                    supply.Type = SupplyType.TransferUnit;

                // Only supplies still typed as Toner after the step above get a colorant. The
                // first colour word found wins, in the order black, yellow, magenta, cyan. A toner
                // whose description has none of them keeps whatever ColorantValue it already had.
                if (supply.Type.Equals(SupplyType.Toner))
                {
                    if (descr.Contains("black"))
                        supply.ColorantValue = "Black";
                    else if (descr.Contains("yellow"))
                        supply.ColorantValue = "Yellow";
                    else if (descr.Contains("magenta"))
                        supply.ColorantValue = "Magenta";
                    else if (descr.Contains("cyan"))
                        supply.ColorantValue = "Cyan";
                }
            }
        }

        public override void LoadCountersList()
        {
            // Base counters are gathered first, and the three counters below are added after them.
            base.LoadCountersList();
            var countBlackPrints = new Counter(CounterType.CopyA4);
            // Color and Mono come from two separate OIDs and Total is their sum. For example,
            // Color 120 and Mono 300 give Total 420.
            countBlackPrints.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.7", printerDevice);
            countBlackPrints.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
            countBlackPrints.Total = countBlackPrints.Mono + countBlackPrints.Color;
            Statistic.AddCounter(printerDevice, countBlackPrints);

            var countColorPrints = new Counter(CounterType.CopyA3);
            countColorPrints.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.28", printerDevice);
            countColorPrints.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
            countColorPrints.Total = countColorPrints.Mono + countColorPrints.Color;
            Statistic.AddCounter(printerDevice, countColorPrints);

            // This counter gets only a Total from a single OID, and neither Color nor Mono is set.
            var countBlackA4A3 = new Counter(CounterType.ScanToFile);
            countBlackA4A3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
            Statistic.AddCounter(printerDevice, countBlackA4A3);
        }
        #endregion
    }
}
