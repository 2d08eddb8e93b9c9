/*
 * Describes a third monochrome Epson model. Firmware, serial number and the base counter list are
 * delegated to one EpsonDefaultEngine, which is created in the constructor and shared for the life
 * of the object. Supplies are read directly over SNMP. Counters are adjusted after the engine
 * runs: each GeneralCounter is overwritten with a mono-only total, then a print counter and a fax
 * counter are added.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonM3180 : EpsonStatistics
    {
        /// <summary>
        /// This engine is created once with the same PrinterDevice, so its reads and this class's
        /// writes act on one device object.
        /// </summary>
        private readonly EpsonDefaultEngine _epsonDefaultEngine;

        public EpsonM3180(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _epsonDefaultEngine = new EpsonDefaultEngine(this.printerDevice);
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        /// <summary>
        /// Capability flags are fixed for this model rather than read from the device.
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
            // Whatever the engine returns or throws passes straight through to the caller.
            return _epsonDefaultEngine.GetFirmwareVersion();
        }

        public override string GetSerialNumber()
        {
            return _epsonDefaultEngine.GetSerialNumber();
        }

        public override void LoadSuppliesList()
        {
            var epsonSupply = new Supply(SupplyType.TonerBlack)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice),
                MaxCapacity = (int)SupplyMax.SupplyRemain,
                ColorantValue = "Black"
            };

            Statistic.AddSupply(printerDevice, epsonSupply);

            var epsonCilinder = new Supply(SupplyType.DrumCartridge)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice),
                MaxCapacity = (int)SupplyMax.SupplyRemain,
                ColorantValue = "NoApply"
            };

            try
            {
                // The part number is the third space-separated token, so "A B C D" gives "C".
                // Fewer than three tokens, or a null description, throws inside the try. The empty
                // catch then leaves PartNumber unset, and the drum is still added.
                var descriptionSplited = epsonCilinder.Description.Split(' ');
                epsonCilinder.PartNumber = descriptionSplited[2];
            }
            catch
            {
            }

            Statistic.AddSupply(printerDevice, epsonCilinder);
        }

        public override void LoadCountersList()
        {
            // The engine has to run first, because the loop below edits the counters it adds to
            // printerDevice.CountersList.
            _epsonDefaultEngine.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                // Every GeneralCounter is matched, since there is no break. Each one gets Total
                // from the device, Mono equal to Total and Color zero.
                if (counter.Type.Equals(CounterType.GeneralCounter))
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", printerDevice);
                    counter.Mono = counter.Total;
                    counter.Color = 0;
                }
            }

            // The variable named copy holds a PrintCounter. Its Total adds two reads, so 700 and
            // 50 give 750; Mono and Color are not assigned here.
            var copy = new Counter(CounterType.PrintCounter);
            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            copy.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, copy);

            var faxCounter = new Counter(CounterType.FaxCounter);
            faxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice);
            // Fax pages are counted as all mono: Mono equals Total, and Color is not assigned.
            faxCounter.Mono = faxCounter.Total;
            Statistic.AddCounter(printerDevice, faxCounter);
        }
    }
}
