/*
 * Describes another monochrome Epson model. It sets constant capability flags and reads firmware,
 * serial number, a black toner supply and a drum supply over SNMP for the stored PrinterDevice.
 * Counters start from EpsonDefaultEngineV2's list. The engine's scan counter is then removed and
 * replaced by one read here. Print, copy and scan counters are each built from SNMP totals, and
 * Mono is derived from those totals.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonM3170 : EpsonStatistics
    {
        public EpsonM3170(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        /// <summary>
        /// Each capability setter writes a fixed value for this model; no device query is made.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Both values are read and joined with a space. Any exception from either read
                // gives an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            // Unlike the firmware read, a failure here is not caught and reaches the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            var epsonSupply = new Supply(SupplyType.TonerBlack);
            epsonSupply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            epsonSupply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
            // Level mirrors StatusRemain. MaxCapacity is the integer value of
            // SupplyMax.SupplyRemain, the same scale used for the drum below.
            epsonSupply.Level = epsonSupply.StatusRemain;
            epsonSupply.MaxCapacity = (int)SupplyMax.SupplyRemain;
            epsonSupply.ColorantValue = "Black";
            Statistic.AddSupply(printerDevice, epsonSupply);

            var epsonCilinder = new Supply(SupplyType.DrumCartridge);
            epsonCilinder.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.18.1.2", printerDevice).ToString();
            epsonCilinder.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            epsonCilinder.Level = epsonCilinder.StatusRemain;
            epsonCilinder.MaxCapacity = (int)SupplyMax.SupplyRemain;
            epsonCilinder.ColorantValue = "NoApply";
            // The part number is whatever follows the last space in the drum description. The
            // helper returns an empty string when there is no space or the description is null.
            epsonCilinder.PartNumber = GetPartnumberFromDescription(epsonCilinder.Description);
            Statistic.AddSupply(printerDevice, epsonCilinder);
        }

        public override void LoadCountersList()
        {
            new EpsonDefaultEngineV2(printerDevice).LoadCountersList();

            // The loop walks a copy because it removes from printerDevice.CountersList during iteration. Only
            // the first match is removed.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                // The removal runs before the new ScanDosColorsCounter is added at the end of this
                // method. That way the loop only ever sees counters the engine produced.
                if (counter.Type == CounterType.ScanDosColorsCounter)
                {
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            var print = new Counter(CounterType.PrintCounter);
            // Total and Color each add the reads at indices .1 and .2. For example, totals of 500
            // and 300 with colors of 100 and 50 give a Total of 800, a Color of 150 and a Mono of
            // 650.
            print.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
            print.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);
            print.Mono = print.Total - print.Color;

            Statistic.AddCounter(printerDevice, print);

            var copy = new Counter(CounterType.CopyCounter);
            // The copy counter uses the same rule: Mono is Total minus Color, both read from the
            // device.
            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2", printerDevice);
            copy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2", printerDevice);
            copy.Mono = copy.Total - copy.Color;

            Statistic.AddCounter(printerDevice, copy);

            var AD = new Counter(CounterType.ScanDosColorsCounter);
            // This counter takes the place of the engine's ScanDosColorsCounter removed above, so
            // the list ends up with this version.
            AD.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", printerDevice);
            AD.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", printerDevice);
            AD.Mono = AD.Total - AD.Color;

            Statistic.AddCounter(printerDevice, AD);
        }

        /// <summary>
        /// Same rule as in the other models: the text after the last space, trimmed at both ends. A
        /// failure from a missing space or a null description is caught and turned into an empty
        /// string.
        /// </summary>
        private string? GetPartnumberFromDescription(string? description)
        {
            try
            {
                var indexOfLastblankSpace = description.LastIndexOf(" ");
                return description.Remove(0, indexOfLastblankSpace).TrimStart().TrimEnd();
            }
            catch
            {
                return string.Empty;
            }

        }

    }
}
