/*
 * Reads an Epson L6160 over SNMP and fills the shared PrinterDevice. The serial number comes from
 * the base implementation, with a Printer MIB fallback. Five supplies are read from fixed vendor
 * OID rows: four ink bottles at rows 1 to 4 and a waste ink tray at row 5, whose description comes
 * from the device. Counters start from the default Epson engine. Its TotalColor counter is renamed
 * to TotalBlackAndColor and its TotalPages counter is removed, then a new TotalPages counter built
 * from vendor OIDs is appended. The capability flags are all set to true.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL6160 : EpsonStatistics
    {
        #region Constructors

        public EpsonL6160(PrinterDevice printerDevice)
        {
            // Only stores the device; no SNMP request is made until a method is called.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Constructors

        #region Public Methods

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override string GetSerialNumber()
        {
            // The standard Printer MIB serial OID is queried only when the base implementation
            // returns exactly an empty string.
            var key = base.GetSerialNumber();
            if (key.Equals(string.Empty))
            {
                key = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }

            return key;
        }

        public override void LoadSuppliesList()
        {
            var supply = new Supply(SupplyType.Ink_Cartridge);
            // StatusRemain and Level read the same row with two separate requests; MaxCapacity is
            // fixed at -2 for every supply here.
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", printerDevice);
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", printerDevice);
            supply.MaxCapacity = -2;
            supply.ColorantValue = "Black";
            supply.Description = "Black Ink Bottle";

            Statistic.AddSupply(printerDevice, supply);

            var supply1 = new Supply(SupplyType.Ink_Cartridge);
            supply1.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            supply1.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            supply1.MaxCapacity = -2;
            supply1.ColorantValue = "Cyan";
            supply1.Description = "Cyan Ink Bottle";

            Statistic.AddSupply(printerDevice, supply1);

            var supply2 = new Supply(SupplyType.Ink_Cartridge);
            supply2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3", printerDevice);
            supply2.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3", printerDevice);
            supply2.MaxCapacity = -2;
            supply2.ColorantValue = "Magenta";
            supply2.Description = "Magenta Ink Bottle";

            Statistic.AddSupply(printerDevice, supply2);

            var supply3 = new Supply(SupplyType.Ink_Cartridge);
            supply3.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4", printerDevice);
            supply3.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4", printerDevice);
            supply3.MaxCapacity = -2;
            supply3.ColorantValue = "Yellow";
            supply3.Description = "Yellow Ink Bottle";

            Statistic.AddSupply(printerDevice, supply3);

            // Row 5 is the waste ink tray; "NoApply" marks it as having no colour, and its
            // description is taken from the device rather than set here.
            var supply4 = new Supply(SupplyType.WasteInk_Tray);
            supply4.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            supply4.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            supply4.MaxCapacity = -2;
            supply4.ColorantValue = "NoApply";
            supply4.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString();
            Statistic.AddSupply(printerDevice, supply4);
        }

        public override void LoadCountersList()
        {
            var engine = new Engines.EpsonDefaultEngine(printerDevice);
            engine.LoadCountersList();

            // Iterates a copy because counters are removed inside the loop. The rename runs before
            // the TotalPages check, so a renamed counter is kept and only counters that were
            // already TotalPages are removed.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.TotalColor))
                {
                    counter.Type = CounterType.TotalBlackAndColor;
                }

                if (counter.Type.Equals(CounterType.TotalPages))
                {
                    printerDevice.CountersList.Remove(counter);
                }
            }

            // The replacement TotalPages counter derives mono by subtraction, so 5000 total with
            // 2000 colour gives 3000 mono.
            var standardCounter = new Counter(CounterType.TotalPages);
            standardCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            standardCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
            standardCounter.Mono = standardCounter.Total - standardCounter.Color;
            Statistic.AddCounter(printerDevice, standardCounter);
        }

        #endregion Public Methods
    }
}
