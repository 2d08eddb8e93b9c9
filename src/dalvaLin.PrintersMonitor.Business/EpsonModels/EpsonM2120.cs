/*
 * Fills a PrinterDevice with fixed capability flags: mono, with copier, duplex, fax and scan.
 * Firmware is joined from two SNMP readings, and the serial number is passed through the inherited
 * ClearSerialNumber. Supplies come from the base class with one entry patched, and counters come
 * from EpsonDefaultEngine plus an AllImpressions counter. The constructor stores the device in the
 * inherited printerDevice field that all other methods use.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Numerics;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonM2120 : EpsonStatistics
    {
        public EpsonM2120(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => printerDevice.IsCopier = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsColor() => printerDevice.IsColor = false;
        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            // Joins two readings with a space. There is no try, so an SNMP failure goes to the
            // caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
        }
        public override string GetSerialNumber()
        {
            var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
            return ClearSerialNumber(serialNumber);
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Matching is case-insensitive through ToLower, so "Black Ink Bottle" matches. A
                // supply with a null Description throws here, and the break means only the first
                // match is patched.
                if (supply.Description.ToLower().Contains("black ink bottle"))
                {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    // Level is replaced with a different reading, while StatusRemain keeps
                    // whatever the base set.
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                    supply.MaxCapacity = -2;
                    supply.ColorantValue = "Black";
                    break;
                }
            }
        }
        public override void LoadCountersList()
        {
            // Carrega o engine padrão!
            new EpsonDefaultEngine(printerDevice).LoadCountersList();

            // Troca o tipo do contador para que ele seja o contador total e não contador total do scanner!
            foreach (var ctr in printerDevice.CountersList)
            {
                // Only the first CopierImpressions counter is retyped; later ones keep their type.
                if (ctr.Type == CounterType.CopierImpressions)
                {
                    ctr.Type = CounterType.PrintedImpressions;
                    break;
                }
            }

            // Rastreia todos os contadores!
            var ctrF = new Counter(CounterType.AllImpressions);
            ctrF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            ctrF.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
            // For example, Total 2000 with Color 0 gives Mono 2000.
            ctrF.Mono = ctrF.Total - ctrF.Color;
            Statistic.AddCounter(printerDevice, ctrF);
        }
    }
}
