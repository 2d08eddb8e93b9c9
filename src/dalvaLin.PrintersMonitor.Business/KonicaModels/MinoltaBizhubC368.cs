/*
 * Reads one printer's details over SNMP through the device object stored by the constructor, which
 * every override then reads and writes. The capability overrides set flags on that device and read
 * nothing from it. The firmware string is built from twenty-four reads of two parallel columns.
 * Counters are the default engine's list plus one life counter, so the constructor must run before
 * any of these methods.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Device reader for this model: capability flags are fixed and only the life counter is added
    /// on top of the default engine.
    /// </summary>
    public class MinoltaBizhubC368 : KonicaStatistics
    {
        public MinoltaBizhubC368(PrinterDevice printerDevice)
        {
            // Must be assigned before the log line, which reads this field; a null device throws
            // there.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are fixed true and are not read from the device.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;


        /// <summary>
        /// Set unconditionally, so any unit handled by this class reports fax whatever the device
        /// itself supports.
        /// </summary>
        public override void GetIsFax() => printerDevice.IsFax = true;


        public override void GetIsColor() => printerDevice.IsColor = true;


        public override void GetIsDuplex() => printerDevice.IsDuplex = true;


        public override void GetIsScan() => printerDevice.IsScan = true;


        /// <summary>
        /// Twelve name/version pairs joined by ¬. Row 10's version has its spaces removed. Any
        /// failure returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Any exception thrown while reading or formatting any of the twenty-four values lands
            // in the catch below.
            try
            {
                // Each pair is the name column .2 followed by the version column .3 with the same
                // row suffix. The last pair has no trailing ¬, so splitting on ¬ gives twelve
                // entries.
                return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.2", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.3", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.4", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.5", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.6", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.7", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.7", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.8", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.8", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.9", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.9", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.10", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", printerDevice).ToString().Replace(" ", "")}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.11", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.11", printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.12", printerDevice).ToString()} {SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.12", printerDevice).ToString()}";
            }
            catch
            {
                // The string is one expression, so a failure part-way through returns nothing of
                // the rows already read, and callers cannot tell a read error from a device with
                // no firmware entries.
                return string.Empty;
            }
        }


        /// <summary>
        /// Keeps every counter from the default engine and adds a life counter with a colour/mono
        /// split.
        /// </summary>
        public override void LoadCountersList()
        {
            //Passo 1
            new KonicaDefaultEngine(printerDevice).LoadCountersList();

            //Passo 2
            var counter = new Counter(CounterType.LifeCounter);
            // The total comes from a scalar .0 instance, separate from the table whose cells are
            // summed for colour.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0", printerDevice);
            // Colour is the sum of five table cells. Mono is whatever remains of the total, for
            // example 5000 - 1800 = 3200.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            // The five colour cells come from rows 2, 3 and 4 of one column; they are only summed,
            // so their order does not matter.
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
            // Mono is not bounded, so colour cells that sum above the total give a negative value,
            // for example 1000 - 1200 = -200.
            counter.Mono = counter.Total - counter.Color;
            // Runs after the default engine has filled the list, and nothing the engine added is
            // removed first.
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
