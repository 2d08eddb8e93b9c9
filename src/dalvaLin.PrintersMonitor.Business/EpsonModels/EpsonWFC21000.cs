/*
 * Reports another multifunction inkjet model by delegating most of the reading to shared engines
 * and then adjusting their results on the common printerDevice. Supplies come from
 * EpsonDefaultEngineV2, with its black ink entries replaced by two explicitly read black parts.
 * Counters come from EpsonDefaultEngine, the non-V2 engine, plus one extra area five counter.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonWFC21000 : EpsonStatistics
    {
        public EpsonWFC21000(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Capability flags are fixed for this model; all five are set to true.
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
        /// Joins two vendor-specific readings with a space. A null reading interpolates as empty,
        /// so the result can be a lone space.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1",printerDevice)} {SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice)}";
        }
        /// <summary>
        /// Interpolating the response instead of calling ToString turns a null reading into an
        /// empty string rather than an exception.
        /// </summary>
        public override string GetSerialNumber()
        {
            return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice)}";
        }
        public override void LoadSuppliesList()
        {
            new EpsonDefaultEngineV2(printerDevice).LoadSuppliesList();

            // Removes every engine entry whose description contains "black ink" in any case. It
            // iterates a ToList snapshot so the live list can be edited.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                if (supply.Description.ToLower().Contains("black ink"))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }
            }

            // The replacement black parts come from rows 1 and 2 of the standard Printer MIB
            // supplies table and are tagged K1 and K2. They stay plain InkCartridge entries, and
            // Level copies the raw remaining value.
            var supplyBlackOnePart = new Supply(SupplyType.InkCartridge)
            {
                Description = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice)} [K1]",
                ColorantValue = "Black",
                MaxCapacity = -2,
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1",printerDevice)
            };
            supplyBlackOnePart.Level = supplyBlackOnePart.StatusRemain;
            Statistic.AddSupply(printerDevice, supplyBlackOnePart);

            var supplyBlackTwoPart = new Supply(SupplyType.InkCartridge)
            {
                Description = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice)} [K2]",
                ColorantValue = "Black",
                MaxCapacity = -2,
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice)
            };
            supplyBlackTwoPart.Level = supplyBlackTwoPart.StatusRemain;
            Statistic.AddSupply(printerDevice, supplyBlackTwoPart);
        }

        public override void LoadCountersList()
        {
            new EpsonDefaultEngine(printerDevice).LoadCountersList();

            // Total and Color each sum two readings from the vendor .1.4.2 branch, and Mono is
            // their difference; for example, Total 500 and Color 120 give Mono 380.
            var areaFiveCounter = new Counter(CounterType.areaFiveCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice)
            };

            areaFiveCounter.Mono = areaFiveCounter.Total - areaFiveCounter.Color;

            Statistic.AddCounter(printerDevice, areaFiveCounter);
        }
    }
}
