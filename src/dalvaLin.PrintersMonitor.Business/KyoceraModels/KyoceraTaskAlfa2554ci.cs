/*
 * Fills one printer's record for a colour multifunction model by fixing its capability flags,
 * reading firmware and counter values over SNMP, and adjusting the supply and counter lists that
 * the base class builds. Every override works on the inherited device field that the constructor
 * sets. The supply and counter overrides call their base version first and then edit its results,
 * so they rely on device.SuppliesList and device.CountersList being filled before their loops run.
 */
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa2554ci : KyoceraStatistics
    {
        /// <summary>
        /// The inherited device field must be assigned here because every override below reads and
        /// writes through it; the debug line records which device is being read.
        /// </summary>
        public KyoceraTaskAlfa2554ci(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(
                $"Reading => {this.device.Manufacturer}, {this.device.Model}, {this.device.IpAddressResolved}");
        }

        /// <summary>
        /// These capability getters set their flags to true without any SNMP query, so this model's
        /// features are fixed in code rather than detected.
        /// </summary>
        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            string firmwareVersion;
            try
            {
                // Joins four SNMP replies, ending .5.1 to .5.4, with a ¬ between them and none at
                // the end; for example, replies A, B, C and D give A¬B¬C¬D.
                firmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", device).ToString() + "¬";
                firmwareVersion = firmwareVersion + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", device).ToString() +
                                  "¬";
                firmwareVersion = firmwareVersion + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", device).ToString() +
                                  "¬";
                firmwareVersion = firmwareVersion + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", device).ToString();
            }
            catch
            {
                // A failure in any of the four reads or conversions discards the pieces already
                // read and returns an empty string instead of a partial value.
                return string.Empty;
            }

            return firmwareVersion;
        }

        public override void LoadSuppliesList()
        {
            // The base call must come first because it fills device.SuppliesList, and the loop
            // below only edits those entries without adding any.
            base.LoadSuppliesList();

            // A toner cartridge whose colorant text contains a colour word takes its part number
            // from a fixed SNMP index: cyan 1, magenta 2, yellow 3, black 4. The match is
            // case-sensitive and the first matching colour wins; other supplies and unmatched
            // colorants keep their part number.
            foreach (var supply in device.SuppliesList)
                if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue.Contains("cyan"))
                    supply.PartNumber =
                        SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1",
                            device).ToString();
                else if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue.Contains("magenta"))
                    supply.PartNumber =
                        SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2",
                            device).ToString();
                else if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue.Contains("yellow"))
                    supply.PartNumber =
                        SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3",
                            device).ToString();
                else if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue.Contains("black"))
                    supply.PartNumber =
                        SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4",
                            device).ToString();
        }

        public override void LoadCountersList()
        {
            // Runs first so the removals and zeroing below act on the base counters, and the eight
            // counters appended afterwards are left alone.
            base.LoadCountersList();

            // Walking a ToList copy lets Remove change device.CountersList without disturbing the
            // enumeration. Every CopyMonoLargeEmpty counter is dropped, and Paper counters keep
            // their Total but have Mono and Color set to 0.
            foreach (var counter in device.CountersList.ToList())
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.CopyMonoLargeEmpty))
                    device.CountersList.Remove(counter);
                else if (counter.Type.Equals(Monitor.Business.Counters.CounterType.Paper))
                    counter.Mono = counter.Color = 0;

            // Each counter below costs one SNMP read that sets only its Total, and it is then
            // passed to Statistic.AddCounter for this device.
            var newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyTotalAllSizes);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", device);
            Statistic.AddCounter(device, newCounter);

            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Copy);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", device);
            Statistic.AddCounter(device, newCounter);

            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ColorPages);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", device);
            Statistic.AddCounter(device, newCounter);

            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MonoPages);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", device);
            Statistic.AddCounter(device, newCounter);

            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ColorPages2Sides);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", device);
            Statistic.AddCounter(device, newCounter);

            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ColorImpressions);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", device);
            Statistic.AddCounter(device, newCounter);

            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MonoImpressions);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", device);
            Statistic.AddCounter(device, newCounter);

            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ColorImpressions2Sides);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", device);
            Statistic.AddCounter(device, newCounter);
        }
    }
}
