/*
 * Collects a fixed set of SNMP counters for a device handled through KonicaStatistics, one Counter
 * per CounterType. LoadCountersList builds each Counter, fills it from one or more OIDs under a
 * single vendor subtree, and passes it to Statistic.AddCounter with the same printerDevice. It
 * does not call base.LoadCountersList, so the counters listed here are the only ones this override
 * produces. Supplies are left to the inherited loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines
{
    public class KonicaDefaultEngine : KonicaStatistics
    {
        /// <summary>
        /// The device is stored in printerDevice before logging because the log line reads Model and
        /// IpAddressResolved from it.
        /// </summary>
        public KonicaDefaultEngine(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Engine: Konica 1 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads happen in a fixed order, and each counter goes to Statistic.AddCounter as soon as
        /// it is filled. No counter depends on another counter's values, so blocks can be reordered
        /// without changing any result.
        /// </summary>
        public override void LoadCountersList()
        {
            // The general counter reads the inherited OidGeneral and fills only Total.
            Counter countCopyPaper = new(CounterType.HorizontalTransmissionTotal);
            countCopyPaper.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, countCopyPaper);

            // Color is the sum of two OIDs (.5.2.2 and .5.4.2), Mono comes from .5.1.2, and Total
            // adds the two fields. For example, colour readings 40 and 10 with Mono 200 give Color
            // 50 and Total 250.
            Counter countCopyA4 = new(CounterType.CopyA4);
            countCopyA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            countCopyA4.Color = countCopyA4.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
            countCopyA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);

            countCopyA4.Total = countCopyA4.Mono + countCopyA4.Color;
            Statistic.AddCounter(printerDevice, countCopyA4);


            // The A3 counter sums three colour OIDs (.5.2.1, .5.3.1 and .5.4.1), where the A4
            // counter uses two. Readings of 5, 3 and 2 with Mono 90 give Color 10 and Total 100.
            Counter countCopyA3 = new(CounterType.CopyA3);
            countCopyA3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            countCopyA3.Color = countCopyA3.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
            countCopyA3.Color = countCopyA3.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
            countCopyA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);

            countCopyA3.Total = countCopyA3.Mono + countCopyA3.Color;
            Statistic.AddCounter(printerDevice, countCopyA3);

            // Only Total is set here: it is the sum of two OIDs from a different table (.3.1.9.1
            // and .3.1.10.1), and Color and Mono stay unset.
            Counter countFaxGeneral = new(CounterType.FaxGeneral);
            countFaxGeneral.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice);
            countFaxGeneral.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice);
            Statistic.AddCounter(printerDevice, countFaxGeneral);

            // Built like the A4 copy counter but from column .7 instead of .5: two colour OIDs,
            // one mono OID, and Total as the sum of Mono and Color.
            Counter countFaxGeneralX = new(CounterType.FaxGeneralX);
            countFaxGeneralX.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
            countFaxGeneralX.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2", printerDevice);
            countFaxGeneralX.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);

            countFaxGeneralX.Total = countFaxGeneralX.Mono + countFaxGeneralX.Color;
            Statistic.AddCounter(printerDevice, countFaxGeneralX);

            // Same shape as the counter above, with trailing index 1 instead of 2 on each OID.
            Counter countFaxGeneralXB = new(CounterType.FaxGeneralXB);
            countFaxGeneralXB.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice);
            countFaxGeneralXB.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1", printerDevice);
            countFaxGeneralXB.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);

            countFaxGeneralXB.Total = countFaxGeneralXB.Mono + countFaxGeneralXB.Color;
            Statistic.AddCounter(printerDevice, countFaxGeneralXB);

            // The print total is a single scalar OID ending in .0.
            Counter countPrintTotal = new(CounterType.PrintTotal);
            countPrintTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, countPrintTotal);

            // From here on, each counter takes its Total from a single OID and sets neither Color
            // nor Mono.
            Counter countScanToFile = new(CounterType.ScanToFile);
            countScanToFile.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToFile);

            Counter countScanToEmail = new(CounterType.ScanToEmail);
            countScanToEmail.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToEmail);

            // The remaining scan counters read table .4.1.5.1, each with a different last index.
            // The link between an index and its CounterType exists only in these literals, so the
            // OID and the counter type must be changed together.
            Counter countScanToFax = new(CounterType.ScanToFax);
            countScanToFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToFax);

            Counter countScanToUSB = new(CounterType.ScanToUSB);
            countScanToUSB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.8", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToUSB);

            Counter countScanToMAPI = new(CounterType.ScanToMAPI);
            countScanToMAPI.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToMAPI);

            Counter countScanToFTP = new(CounterType.ScanToFTP);
            countScanToFTP.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToFTP);

            Counter countScanToNetFile = new(CounterType.ScanToNetFile);
            countScanToNetFile.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToNetFile);

            Counter countScanToXPS = new(CounterType.ScanToXPS);
            countScanToXPS.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToXPS);

            Counter countScanToFaxm = new(CounterType.ScanToFaxm);
            countScanToFaxm.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToFaxm);

            Counter countScanToVirtualFax = new(CounterType.ScanToVirtualFax);
            countScanToVirtualFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToVirtualFax);

            Counter countScanToNetMap = new(CounterType.ScanToNetMap);
            countScanToNetMap.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToNetMap);

            Counter countScanToRecFile = new(CounterType.ScanToRecFile);
            countScanToRecFile.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.22", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToRecFile);

            Counter countScanToNetBox_1 = new(CounterType.ScanToNetBox_1);
            countScanToNetBox_1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.23", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToNetBox_1);

            Counter countScanToNetBox_2 = new(CounterType.ScanToNetBox_2);
            countScanToNetBox_2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.10", printerDevice);
            Statistic.AddCounter(printerDevice, countScanToNetBox_2);
        }
    }
}
