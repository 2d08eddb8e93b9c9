/*
 * Reads a mono, print-only tank model entirely over SNMP. The capability flags are fixed, the
 * firmware is decoded from a hex response, and two supplies and three counters are each filled
 * from a single OID. No XML report is fetched, so every Load call sends fresh SNMP requests.
 */
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Single-function model: every supply and counter is read directly by SNMP here, without the
    /// base class.
    /// </summary>
    public class HPLaserJetTank2504dw : HPStatistics
    {
        public HPLaserJetTank2504dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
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
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The hex response is decoded to text and its first two characters are removed.
                // Any exception, including a decoded string shorter than two characters, returns
                // an empty version.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice)).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            var supplyBlackToner = new Supply(SupplyType.Cartridge);
            // A fixed label, not read from the device.
            supplyBlackToner.Description = "rechargeableToner";
            // StatusRemain and Level both take the same raw SNMP value, used as it is.
            supplyBlackToner.StatusRemain = supplyBlackToner.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
            // The part number is derived from the Printer MIB supply description at index 1, the
            // same index whose level is read above.
            supplyBlackToner.PartNumber = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString());
            supplyBlackToner.ColorantValue = "Black";
            supplyBlackToner.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, supplyBlackToner);

            var supplyImagingDrum = new Supply(SupplyType.OpcDrum);
            supplyImagingDrum.Description = "imageDrum";
            // The drum reads index 5 of the same supplies level column as the toner. Unlike the
            // toner, it gets no part number.
            supplyImagingDrum.StatusRemain = supplyImagingDrum.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice);
            supplyImagingDrum.ColorantValue = "Black";
            supplyImagingDrum.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, supplyImagingDrum);
        }

        public override void LoadCountersList()
        {
            // Total Pages
            var counter = new Counter(CounterType.AllPrinted);
            // Added whatever the read returns, zero included, unlike M521dn, which keeps
            // AllPrinted only when it is positive.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Impression
            counter = new Counter(CounterType.DefaultCounter1000);
            // On a monochrome device Total and Mono are the same value.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Duplex
            counter = new Counter(CounterType.Duplex);
            // Both Total and Mono are filled, whereas the XML-based duplex counters in the other
            // models set only Total.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
