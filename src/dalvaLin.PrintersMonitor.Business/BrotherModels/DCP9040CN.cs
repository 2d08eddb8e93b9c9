/*
 * Describes a color multifunction model through fixed capability flags, supplies taken from the
 * HL5340D loader with full readings remapped, and a counters list assembled from SNMP without the
 * base loader. Counters come from three fixed groups followed by a probed table whose code column
 * selects the counter type for each row. The probe first finds how many rows answer, then reads
 * each row's code and value by the same index. Every counter is passed to Statistic.AddCounter as
 * soon as it is filled, and the variable is reused.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP9040CN : BrotherStatistics
    {
        public DCP9040CN(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => PrinterDevice.IsCopier = true;
        public override void GetIsFax() => PrinterDevice.IsFax = true;
        public override void GetIsColor() => PrinterDevice.IsColor = true;
        public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;
        public override void GetIsScan() => PrinterDevice.IsScan = true;

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{PrinterDevice.Model} using HL5340D's supplies loader");
            var impl = new HL5340D(PrinterDevice);
            // The HL5340D instance fills the shared PrinterDevice.SuppliesList, which is then
            // edited in place.
            impl.LoadSuppliesList();

            foreach (var item in PrinterDevice.SuppliesList)
            {
                // A StatusRemain of exactly 100 is replaced by -3; every other value, including
                // 99, passes through unchanged.
                if (item.StatusRemain == 100)
                {
                    item.StatusRemain = -3;
                }
            }

        }

        public override void LoadCountersList()
        {
            // Miscellaneous takes its Total from the base class's OidGeneral.
            var counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Miscellaneous);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            // ColorPage and MonoPage share one run of OIDs: ColorPage reads .4, .6, .5 for Total,
            // Mono, Color, and MonoPage below reads .1, .3, .2 in the same roles.
            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ColorPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MonoPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            // FaxPage's Total is the sum of the three reads ending .1, .2 and .3; e.g. replies 10,
            // 0 and 5 give 15.
            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", PrinterDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", PrinterDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            // iOid counts upward until the code OID at that index answers with an empty string.
            // Example: indices 1 to 3 answer and 4 is empty, so the loop ends with iOid = 4; if
            // index 1 is already empty, iOid ends at 1 and no rows are read.
            var iOid = 0; var value = 0;
            do
            {
                iOid += 1;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2.{iOid}", PrinterDevice).ToString()));

            // Rows run from 1 to iOid - 1, the ones that answered during the probe; each code is
            // read a second time here rather than kept from the probe.
            for (int i = 1; i < iOid; i++)
            {
                // Codes that do not parse as an int are skipped, so such a row adds no counter.
                if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2.{i}", PrinterDevice).ToString(), out value))
                {
                    // Each recognised code creates a new counter whose Total comes from the .3
                    // column at the same index i. Mono copies Total only when the device is not
                    // flagged color, and GetIsColor sets IsColor to true, so Mono stays unset
                    // whenever that setter ran first. Rows whose codes map to the same type each
                    // add their own counter.
                    switch (value)
                    {
                        // Code 999 maps to LargeFormatPrintColorPage.
                        case 999:
                            // Impresión de color
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.LargeFormatPrintColorPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Codes 26, 893 and 894 share CopyColorPage; if two of them appear on
                        // different rows, each row adds a separate CopyColorPage counter.
                        case 26:
                        case 893:
                        case 894:
                            //Copia de color
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyColorPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Code 898 maps to FaxColorPage.
                        case 898:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxColorPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Code 27 maps to LargeFormatPrintMonoPage.
                        case 27:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.LargeFormatPrintMonoPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Codes 25 and 910 map to CopyMonoPage.
                        case 25:
                        case 910:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMonoPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Code 46 maps to ReceiveColorPage.
                        case 46:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ReceiveColorPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Codes 45, 100 and 899 map to PrintPage.
                        case 45:
                        case 100:
                        case 899:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Code 890 maps to PrintColorPage; Total is built with += on the new
                        // counter, so it equals the read plus whatever Total the Counter
                        // constructor starts with.
                        case 890:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintColorPage);
                            counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Code 891 maps to ReceiveMonoPage, also built with += on a new counter.
                        case 891:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ReceiveMonoPage);
                            counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Codes 2 and 892 map to FaxMonoPage.
                        case 2:
                        case 892:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxMonoPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Codes 3 and 909 map to LargeFormatMonoPage.
                        case 3:
                        case 909:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.LargeFormatMonoPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Codes 1 and 895 map to CopyPage.
                        case 1:
                        case 895:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Code 903 maps to ScanPage.
                        case 903:
                            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanPage);
                            counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", PrinterDevice);
                            if (!PrinterDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(PrinterDevice, counter);
                            break;

                        // Any other parsed code is ignored and adds no counter.
                        default:
                            break;
                    }
                }
            }
        }
    }
}
