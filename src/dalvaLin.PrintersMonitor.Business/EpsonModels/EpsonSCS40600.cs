/*
 * Fills a PrinterDevice with a serial number, firmware text, one counter and five supplies, all
 * read over SNMP through SnmpHelper. The constructor stores the device in the inherited
 * printerDevice field, and the other reads use it. Each supply is built, filled and passed to
 * Statistic.AddSupply before the next row is read. Colour names come from GetColorValue, applied
 * to the colourant index each row reports. The capability flag methods are not overridden here, so
 * the base class's versions apply.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// Reads an SC-S40600. Supply levels come from the standard Printer MIB tables and are
    /// converted to percentages.
    /// </summary>
    public class EpsonSCS40600 : EpsonStatistics
    {
        public EpsonSCS40600(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        public override string GetSerialNumber()
        {
            // Neither this read nor the firmware read below catches anything, so any exception
            // from GetResponse or ToString reaches the caller instead of becoming an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }
        public override string GetFirmwareVersion()
        {
            // Firmware is a single Printer MIB value, not two vendor values joined by a space as
            // in the M2170 and SC-T3100 readers.
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // Only one counter is produced, and it is read from OidGeneral. Its value is stored as
            // Total only.
            var counter = new Counter(Monitor.Business.Counters.CounterType.DepartmentMonochromePrintCounter);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

        }

  
        public override void LoadSuppliesList()
        {
            // The five supplies share one pattern: level, max capacity, and colourant index at row
            // .1 to .5. StatusRemain is Level * 100 / max, using integer division. For example,
            // level 350 with max 700 gives 50.
            var epsonBlack = new Supply(SupplyType.InkCartridge);
            // Each block reads four columns for its row: .6 as Description, .9 as Level, .8 as the
            // maximum and .3 as the colourant index.
            epsonBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            // Level keeps the raw device value and only StatusRemain is scaled. The division
            // truncates, so level 1 of max 3 gives 33, and a level above its maximum, such as 800
            // of 700, gives 114.
            epsonBlack.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
            // maxResultOid is shared by all five blocks but reassigned before each check, so one
            // row's maximum never feeds another row's percentage.
            var maxResultOid = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
            // StatusRemain is only set when the max is positive. A max of 0 or a negative Printer
            // MIB value such as -2 or -3 leaves it unset.
            if (maxResultOid > 0) epsonBlack.StatusRemain = (epsonBlack.Level * 100) / maxResultOid;
            epsonBlack.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1.1", printerDevice);
            // The label follows the index the device reports, not the row, so this block gets
            // "Black" only when the device reports index 1.
            epsonBlack.ColorantValue = GetColorValue(epsonBlack.ColorantIndex);
            // MaxCapacity is set to the SupplyRemain constant whatever maximum was read, because
            // the read maximum only feeds the percentage.
            epsonBlack.MaxCapacity = (int)SupplyMax.SupplyRemain;
            // Supplies are added as soon as each is built, so if a read for a later row throws,
            // the earlier supplies have already been passed to Statistic.AddSupply.
            Statistic.AddSupply(printerDevice, epsonBlack);

            // The variable names for rows .2 to .4 follow the order cyan, magenta, yellow, but
            // their labels still come from the reported index.
            var epsonCyan = new Supply(SupplyType.InkCartridge);
            epsonCyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            epsonCyan.Level = SnmpHelper.GetResponseInt32("1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
            maxResultOid = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
            if (maxResultOid > 0) epsonCyan.StatusRemain = (epsonCyan.Level * 100) / maxResultOid;
            epsonCyan.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1.2", printerDevice);
            epsonCyan.ColorantValue = GetColorValue(epsonCyan.ColorantIndex);
            epsonCyan.MaxCapacity = (int)SupplyMax.SupplyRemain;
            Statistic.AddSupply(printerDevice, epsonCyan);

            var epsonMagenta = new Supply(SupplyType.InkCartridge);
            epsonMagenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            epsonMagenta.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
            maxResultOid = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
            if (maxResultOid > 0) epsonMagenta.StatusRemain = (epsonMagenta.Level * 100) / maxResultOid;
            epsonMagenta.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1.3", printerDevice);
            epsonMagenta.ColorantValue = GetColorValue(epsonMagenta.ColorantIndex);
            epsonMagenta.MaxCapacity = (int)SupplyMax.SupplyRemain;
            Statistic.AddSupply(printerDevice, epsonMagenta);

            var epsonYellow = new Supply(SupplyType.InkCartridge);
            epsonYellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            epsonYellow.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice);
            maxResultOid = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
            if (maxResultOid > 0) epsonYellow.StatusRemain = (epsonYellow.Level * 100) / maxResultOid;
            epsonYellow.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1.4", printerDevice);
            epsonYellow.ColorantValue = GetColorValue(epsonYellow.ColorantIndex);
            epsonYellow.MaxCapacity = (int)SupplyMax.SupplyRemain;
            Statistic.AddSupply(printerDevice, epsonYellow);

            // Row .5 is the only DrumCartridge. It also goes through GetColorValue, so it gets
            // "NoApply" unless the device reports an index from 1 to 4.
            var epsonCilinder = new Supply(SupplyType.DrumCartridge);
            epsonCilinder.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
            epsonCilinder.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice);
            maxResultOid = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
            if (maxResultOid > 0) epsonCilinder.StatusRemain = (epsonCilinder.Level * 100) / maxResultOid;
            epsonCilinder.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1.5", printerDevice);
            epsonCilinder.ColorantValue = GetColorValue(epsonCilinder.ColorantIndex);
            epsonCilinder.MaxCapacity = (int)SupplyMax.SupplyRemain;
            Statistic.AddSupply(printerDevice, epsonCilinder);

        }

        /// <summary>
        /// Maps colourant indexes 1 to 4 to colour names. Any other index, including the drum's,
        /// maps to "NoApply". The "magenta" value is lowercase, unlike the others.
        /// </summary>
        public string GetColorValue(int colorantIndex)
        {
            // Every branch below assigns, so this empty start value is never returned. For
            // example, index 0 or 5 reaches the final branch.
            string colorValue = string.Empty;

            if (colorantIndex == 1)
            {
                colorValue = "Black";
            }
            else if (colorantIndex == 2)
            {
                colorValue = "Cyan";
            }
            else if (colorantIndex == 3)
            {
                colorValue = "magenta";
            }
            else if (colorantIndex == 4)
            {
                colorValue = "Yellow";
            }
            else
            {
                colorValue = "NoApply";
            }

            return colorValue;
        }

    }
}
