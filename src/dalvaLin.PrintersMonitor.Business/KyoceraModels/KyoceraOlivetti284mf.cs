/*
 * Reads SNMP counters, supplies and firmware details for one Kyocera-family device and passes each
 * reading to Statistic against the same PrinterDevice. The constructor stores the device and
 * rewrites its Model and Manufacturer, so later logs and statistics carry the prefixed model name.
 * LoadCountersList builds a Meter counter from a general total plus per-function mono readings,
 * then adds fixed job counters. It then chooses one of two per-function table layouts by probing
 * index 11 of column 6. LoadSuppliesList reads the first two rows of the standard Printer MIB
 * supplies table, and the capability methods set fixed flags instead of querying the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Model-specific reader built on KyoceraStatistics; it works through the inherited
    /// printerDevice field and the inherited OidGeneral identifier.
    /// </summary>
    public class KyoceraOlivetti284mf : KyoceraStatistics
    {
        public KyoceraOlivetti284mf(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // Model is changed in place on the PrinterDevice passed in, so the caller also sees
            // the prefixed name once construction finishes.
            this.printerDevice.Model = "Olivetti " + this.printerDevice.Model;
            this.printerDevice.Manufacturer = "Kyocera";
            // Logged after the renaming, so the message shows the final manufacturer and model
            // together with the resolved address.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Every counter is read with SnmpHelper.GetResponseInt32 and handed to
        /// Statistic.AddCounter as soon as it is filled. A fresh Counter is created for each type,
        /// so fields set for one type never carry into the next.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Meter);

            // The Meter total comes from the inherited general identifier rather than from one of
            // the model-specific identifiers used below.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

            // For a non-colour device the whole total is counted as mono. The loop below is
            // skipped, so the check further down leaves Color at 0. For example, Total 1200 gives
            // Mono 1200 and Color 0.
            if (!this.printerDevice.IsColor)
            {
                counter.Mono = counter.Total;
            }

            // On a colour device every per-function mono reading at column 7, indices 1 to 9, is
            // added onto Mono, starting from zero. A non-colour device keeps Mono equal to Total.
            for (int i = 1; this.printerDevice.IsColor && i <= 9; i++)
            {
                counter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.{i}", this.printerDevice);
            }

            // Color is derived only when Total is at least the summed Mono; otherwise, on a colour
            // device, Mono is forced to 0 and Color keeps the Counter default. For example, Total
            // 1000 with summed Mono 700 gives Color 300.
            if (counter.Total >= counter.Mono)
            {
                counter.Color = counter.Total - counter.Mono;
            }
            else if (this.printerDevice.IsColor)
            {
                counter.Mono = 0;
            }

            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.Copy);
            // Copy, Print and CopyFromScan are treated as mono-only. Mono mirrors the single
            // reading and Color is never set.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.Print);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyFromScan);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.PageScanning);
            // PageScanning, CopyFromFax and PageFaxing only set Total, so their Mono and Color
            // keep the Counter defaults.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyFromFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.PageFaxing);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // The local isColor is a layout probe and is independent of printerDevice.IsColor. It
            // is true only when the response at column 6, index 11 converts to an integer. When it
            // does, the twelve-row layout below is used; otherwise the nine-row layout in the else
            // branch is used. The parsed number itself is not used afterwards.
            bool isColor = int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice).ToString(), out int statusOid_011);

            if (isColor)
            {
                // In this layout, row N of columns 6, 7 and 8 supplies Total, Mono and Color for
                // one counter type. The rows run from 1 (MonoAndColor) to 12, with rows 11 and 12
                // merged into Scanner.
                counter = new Counter(CounterType.MonoAndColor);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Reports);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                // Row 3 reads only column 6, so this counter's Mono copies its Total and its Color
                // keeps the default.
                counter = new Counter(CounterType.Mono);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
                counter.Mono = counter.Total;
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Print1Side);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Color);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Print2Sides);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                // Duplicate exists only in this layout. The nine-row layout has no MonoAndColor,
                // Reports or Duplicate counter.
                counter = new Counter(CounterType.Duplicate);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Fax);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.A3);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Print2SidesSequence);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                // Scanner adds rows 11 and 12 within each column. For example, Totals 40 and 15
                // give 55, Mono values 30 and 10 give 40, and Color values 10 and 5 give 15.
                counter = new Counter(CounterType.Scanner);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

            }
            else
            {
                // In the nine-row layout the types that remain shift up: row 1 is Mono, row 2 is
                // Print1Side, and so on to row 7 for Print2SidesSequence. Every counter here,
                // including the Mono and Color types, reads all three columns.
                counter = new Counter(CounterType.Mono);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Print1Side);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Color);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Print2Sides);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Fax);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.A3);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                counter = new Counter(CounterType.Print2SidesSequence);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);

                // Scanner here sums rows 8 and 9 per column, in the same way as rows 11 and 12 in
                // the other layout.
                counter = new Counter(CounterType.Scanner);
                counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);
                Statistic.AddCounter(this.printerDevice, counter);
            }
        }

        /// <summary>
        /// Reads rows 1 and 2 of the Printer MIB marker supplies table. Column 6 is the
        /// description, column 7 the unit, column 8 the maximum capacity and column 9 the current
        /// level. The result is one black toner entry and one maintenance kit entry.
        /// </summary>
        public override void LoadSuppliesList()
        {
            Supply supplyTonerBlack = new Supply(SupplyType.Toner);
            string description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();

            // An empty response, or one whose text contains "octetstring" in any letter case, is
            // treated as having no readable name. In that case the generic label "Toner" is used
            // instead.
            if (string.IsNullOrEmpty(description) || description.ToLower().Contains("octetstring"))
            {
                supplyTonerBlack.Description = "Toner";
            }
            else
            {
                supplyTonerBlack.Description = description;
            }

            supplyTonerBlack.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1.1", this.printerDevice);
            supplyTonerBlack.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", this.printerDevice);
            // Level and StatusRemain receive the same raw level reading, so both move together. No
            // percentage is computed from MaxCapacity here.
            supplyTonerBlack.Level = supplyTonerBlack.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", this.printerDevice);
            // The colorant is fixed to black rather than read from the device.
            supplyTonerBlack.ColorantValue = "Black";
            Statistic.AddSupply(this.printerDevice, supplyTonerBlack);

            Supply supplyFuserKit = new Supply(SupplyType.MaintenaceKit);
            // Unlike the toner, the maintenance kit description is stored exactly as returned,
            // with no fallback for empty or unreadable text.
            supplyFuserKit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
            supplyFuserKit.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1.2", this.printerDevice);
            supplyFuserKit.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", this.printerDevice);
            supplyFuserKit.Level = supplyFuserKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", this.printerDevice);
            Statistic.AddSupply(this.printerDevice, supplyFuserKit);
        }

        /// <summary>
        /// The capability methods below report fixed values for this model without any SNMP query.
        /// This one marks the device as a copier.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Always marks the device as fax-capable, whatever the device itself reports.
        /// </summary>
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            // After this runs, IsColor is false. If LoadCountersList runs later, its colour loop
            // is skipped and the Meter counter gets Mono equal to Total. The twelve-row or
            // nine-row choice is unaffected, because that choice depends only on the local probe.
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            // Duplex is reported as absent even though the counter tables include two-sided
            // counters.
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            // Scanning is reported as absent even though a Scanner counter may still be added by
            // LoadCountersList.
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// Joins the responses for indices 1 to 6 under the firmware identifier into one string,
        /// separated by "¬".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string firmwareOid = ".1.3.6.1.4.1.1347.42.5.4.1.5.";
            string firmware = "";

            for (int i = 1; i <= 6; i++)
            {
                // Each response is appended with a trailing separator, whatever its text. An empty
                // response therefore shows up as two adjacent separators, for example
                // "A¬¬C¬D¬E¬F".
                firmware += SnmpHelper.GetResponse($"{firmwareOid}{i}", this.printerDevice).ToString() + "¬";
            }

            // The loop always appends six separators, so there is always at least one character to
            // strip. Removing the final one turns "A¬B¬C¬D¬E¬F¬" into "A¬B¬C¬D¬E¬F".
            firmware = firmware.Remove(firmware.Length - 1, 1);

            return firmware;
        }
    }
}
