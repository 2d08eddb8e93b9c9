/*
 * Describes one monochrome Epson model for the monitor. It sets fixed capability flags on the
 * shared PrinterDevice and fills in firmware, serial number, supplies and counters from SNMP reads
 * against that device. The constructor stores the device in the inherited printerDevice field, and
 * every other member reads or writes through that field. Supplies are built one at a time and
 * passed to Statistic.AddSupply. Counters start from the list EpsonDefaultEngine builds, which
 * this class then adjusts and extends with a print counter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonM2170 : EpsonStatistics
    {
        public EpsonM2170(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        /// <summary>
        /// The capability flags are constants for this model, not values queried from the device:
        /// GetIsColor sets false and the other four set true.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The two SNMP values are joined with one space. If either read or its ToString
                // throws, the catch returns an empty string rather than a partial version.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            // There is no try block here, so a failed SNMP read propagates to the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            var epsonSupply = new Supply(SupplyType.TonerBlack);
            epsonSupply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            epsonSupply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", printerDevice);
            // Level repeats the remaining value exactly as read, and MaxCapacity is the numeric
            // value of SupplyMax.SupplyRemain.
            epsonSupply.Level = epsonSupply.StatusRemain;
            epsonSupply.MaxCapacity = (int)SupplyMax.SupplyRemain;
            epsonSupply.ColorantValue = "Black";
            Statistic.AddSupply(PrinterDevice, epsonSupply);

            var epsonCilinder = new Supply(SupplyType.DrumCartridge);
            epsonCilinder.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2", printerDevice).ToString();
            epsonCilinder.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            epsonCilinder.Level = epsonCilinder.StatusRemain;
            epsonCilinder.MaxCapacity = (int)SupplyMax.SupplyRemain;
            epsonCilinder.ColorantValue = "NoApply";
            epsonCilinder.PartNumber = GetPartnumberFromDescription(epsonCilinder.Description);
            Statistic.AddSupply(printerDevice, epsonCilinder);
        }

        public override void LoadCountersList()
        {
            // The engine fills printerDevice.CountersList first. The loop below and the print counter depend
            // on that list already existing.
            new EpsonDefaultEngine(printerDevice).LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                // Only the first ScanCounter from the engine is retyped to ScanDosColorsCounter;
                // the break leaves any later ones unchanged.
                if (counter.Type == CounterType.ScanCounter)
                {
                    counter.Type = CounterType.ScanDosColorsCounter;
                    break;
                }
            }

            var print = new Counter(CounterType.PrintCounter);
            print.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            print.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
            // Mono is derived, not read: a Total of 1000 and a Color of 200 give a Mono of 800.
            print.Mono = print.Total - print.Color;

            Statistic.AddCounter(printerDevice, print);
        }

        /// <summary>
        /// Returns the text after the last space, trimmed. For "Unit X1" the last space is at index
        /// 4, Remove(0, 4) leaves " X1", and Trim gives "X1". With no space LastIndexOf gives -1
        /// and Remove throws; a null description also throws. Both cases end in the catch, which
        /// returns an empty string.
        /// </summary>
        private string? GetPartnumberFromDescription(string? description)
        {
            try
            {
                var indexOfLastblankSpace = description.LastIndexOf(" ");
                return description.Remove(0, indexOfLastblankSpace).Trim();
            }
            catch
            {
                return string.Empty;
            }

        }

    }
}
