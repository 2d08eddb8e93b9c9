/*
 * Reads a Ricoh 4503's firmware strings and usage counters over SNMP, and reports a fixed set of
 * capabilities for it. The constructor stores the device that every later query targets.
 * LoadCountersList builds one Counter per category from vendor OIDs and fills in whichever of
 * total, mono or color the device does not report. It then passes each counter to
 * Statistic.AddCounter for that device. The capability overrides set their flags directly and
 * never query the printer.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class Ricoh4503 : RicohStatistics
    {
        public Ricoh4503(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Get a Firmware of Device
        /// </summary>
        /// <returns></returns>
        public override string GetFirmwareVersion()
        {
            // The two firmware values come from separate vendor OIDs, and ToString is called on
            // whatever object the helper returns for each.
            string nib = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", PrinterDevice).ToString();
            string boot = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", PrinterDevice).ToString();
            // The parts are joined with '¬' so they can be split apart later: "A" and "B" give
            // "A¬B". No "System:" or "NIB:" labels are added, unlike the MP2000 and MP8001
            // classes.
            return nib + "¬" + boot;
        }

        /// <summary>
        /// Generate the list of counters in the printer
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter;

            counter = new Counter(CounterType.TotalAll);
            // OidGeneral from the base class is stored as the overall total, and color is derived
            // by subtraction: a total of 1000 with mono 700 gives color 300.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", PrinterDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Scanned);
            // For scans the device reports color and mono separately, so the total is their sum:
            // 150 color plus 350 mono gives 500.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Printed);
            // Printed counts follow the same pattern as scans, with color and mono read and the
            // total summed.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Copied);
            // Copies work like TotalAll, with total and mono read and color derived as their
            // difference.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", PrinterDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Scanned2File);
            // The remaining categories read only a Total. Mono and Color keep whatever the Counter
            // constructor gives them.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPagesFromUsageAB);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.74", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Scanned2FilePagesFromUsageAB);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.46", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPagesFromUIScript);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPages_A4Equivalent);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.85", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPages_2HoleFinisher);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.86", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPages_4HoleFinisher);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.87", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);
        }

        /// <summary>
        /// Every capability flag on this model is set to true without any SNMP query, so these
        /// values never change with the device's answers.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

    }
}
