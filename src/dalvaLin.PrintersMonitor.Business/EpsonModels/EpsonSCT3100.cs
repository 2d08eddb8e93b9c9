/*
 * Fills a PrinterDevice for a colour printer over SNMP. It sets fixed capability flags, reads
 * firmware and serial from vendor OIDs, takes counters from the base class and adjusts one, and
 * reads five supplies row by row from the Printer MIB. The constructor stores the device in the
 * inherited printerDevice field that the later calls use. Unlike the SC-S40600 reader, colour
 * names are fixed per row and no maximum is read, so levels are reported as raw values.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// Reads an SC-T3100, a colour printer with no copy, fax, duplex or scan capability. Counters
    /// come from the base class.
    /// </summary>
    public class EpsonSCT3100 : EpsonStatistics
    {
        public EpsonSCT3100(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        /// <summary>
        /// None of the capability methods queries the device. Each writes a constant chosen for
        /// this model.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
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
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // The two reads are joined by a space. If either read or its ToString throws, the
            // catch returns an empty string, never a partial result such as the first value alone.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            // This read has no catch, so a failure here reaches the caller, while firmware
            // failures become an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // The base class builds the counter list. Afterwards, only the first
            // DepartmentMonochromePrintCounter has its Mono and Color zeroed, and its Total is
            // kept.
            base.LoadCountersList();

            // If the base class produced no DepartmentMonochromePrintCounter, the loop changes
            // nothing.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.DepartmentMonochromePrintCounter)
                {
                    // After this, Total equals Mono plus Color only when it is zero. A Total of
                    // 900 stays 900 while both parts become 0.
                    counter.Mono = 0;
                    counter.Color = 0;
                    break;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // The black ink uses SupplyType.TonerBlack and the colour inks SupplyType.InkCartridge.
            // They are told apart by ColorantValue and their MIB row, .1 to .4.
            var epsonBlack = new Supply(SupplyType.TonerBlack);
            epsonBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            // StatusRemain is the raw level value, stored unchanged and not scaled against a
            // maximum.
            epsonBlack.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
            epsonBlack.Level = epsonBlack.StatusRemain;
            // No maximum is read anywhere in this method, so each supply gets the SupplyRemain
            // constant as MaxCapacity.
            epsonBlack.MaxCapacity = (int)SupplyMax.SupplyRemain;
            epsonBlack.ColorantValue = "Black";
            // Each supply is handed to Statistic.AddSupply as soon as it is built, so a throw on a
            // later row leaves the earlier ones already added.
            Statistic.AddSupply(printerDevice, epsonBlack);

            // Colours are assigned by row position: .2 magenta, .3 yellow and .4 cyan. The
            // colourant index is never read, so the label depends only on the row number.
            var epsonMagenta = new Supply(SupplyType.InkCartridge);
            epsonMagenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            epsonMagenta.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
            epsonMagenta.Level = epsonMagenta.StatusRemain;
            epsonMagenta.MaxCapacity = (int)SupplyMax.SupplyRemain;
            // "Magenta" is capitalised here, while the SC-S40600 reader's GetColorValue returns it
            // in lowercase.
            epsonMagenta.ColorantValue = "Magenta";
            Statistic.AddSupply(printerDevice, epsonMagenta);

            var epsonYellow = new Supply(SupplyType.InkCartridge);
            epsonYellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            epsonYellow.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
            epsonYellow.Level = epsonYellow.StatusRemain;
            epsonYellow.MaxCapacity = (int)SupplyMax.SupplyRemain;
            epsonYellow.ColorantValue = "Yellow";
            Statistic.AddSupply(printerDevice, epsonYellow);

            var epsonCyan = new Supply(SupplyType.InkCartridge);
            epsonCyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            epsonCyan.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice);
            epsonCyan.Level = epsonCyan.StatusRemain;
            epsonCyan.MaxCapacity = (int)SupplyMax.SupplyRemain;
            epsonCyan.ColorantValue = "Cyan";
            Statistic.AddSupply(printerDevice, epsonCyan);

            // Row .5 is reported as a Collector, with no colourant.
            var marke = new Supply(SupplyType.Collector);
            marke.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
            marke.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice);
            marke.Level = marke.StatusRemain;
            marke.MaxCapacity = (int)SupplyMax.SupplyRemain;
            // "NoApply" is the same label the other readers give supplies that have no colour.
            marke.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, marke);

        }
    }
}
