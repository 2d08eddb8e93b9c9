/*
 * Reads one printer's counters over SNMP and hands each one to Statistic.AddCounter as soon as it
 * is read. The constructor stores the device, and every read in LoadCountersList targets that
 * device. LoadCountersList first records fixed counters, most of which copy Total into Mono. Next
 * it reads three counters, and whether AddCounter accepts any of them decides if the scan counter
 * is read at all. It ends by walking a ten-row table: one column gives a function code, and the
 * matching row of another column gives that function's count.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// This model reads many per-function and finishing counters directly from the device's counter
    /// tables.
    /// </summary>
    public class Minolta250 : KonicaStatistics
    {
        /// <summary>
        /// The base constructor runs first. The inherited printerDevice field is then assigned, and
        /// every SNMP read in LoadCountersList passes this same device.
        /// </summary>
        public Minolta250(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            // The log line reads properties of the device, so a null device throws here before any
            // counter can be loaded.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are passed to AddCounter one by one, so an exception partway through leaves the
        /// earlier counters already handed over.
        /// </summary>
        public override void LoadCountersList()
        {
            //Impressoes
            Counter Total = new Counter((CounterType)20);
            // OidGeneral is the base-class OID for the overall impression count.
            Total.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Total);

            //Paginas impressas (mono)
            Counter Printer2 = new((CounterType)1)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", this.printerDevice) +
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", this.printerDevice) +
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", this.printerDevice) +
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", this.printerDevice)
            };
            // Mono is set to the summed total. For example, rows reading 100, 50, 0 and 25 give a
            // Total and a Mono of 175.
            Printer2.Mono = Printer2.Total;
            Statistic.AddCounter(this.printerDevice, Printer2);

            //Paginas impressas (color)
            Printer2 = new((CounterType)2)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", this.printerDevice) +
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", this.printerDevice) +
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", this.printerDevice) +
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", this.printerDevice)
            };
            // The color sum reads the same four rows as the mono sum, ending in .1 instead of .2.
            // The result is again stored in both Total and Mono.
            Printer2.Mono = Printer2.Total;
            Statistic.AddCounter(this.printerDevice, Printer2);

            //Paginas impressas (grampos)
            Printer2 = new((CounterType)76)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1", this.printerDevice)
            };
            // This finishing counter and the ones below it are single reads rather than sums. Each
            // reads index 1 from a column in the .3.1 family.
            Printer2.Mono = Printer2.Total;
            Statistic.AddCounter(this.printerDevice, Printer2);

            //Paginas frente e Verso
            Printer2 = new((CounterType)72)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", this.printerDevice)
            };
            // The duplex and A3 counts read the same .2.2.1.7 column and differ only in the last
            // index.
            Printer2.Mono = Printer2.Total;
            Statistic.AddCounter(this.printerDevice, Printer2);

            //Paginas A3
            Printer2 = new((CounterType)65)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", this.printerDevice)
            };
            Printer2.Mono = Printer2.Total;
            Statistic.AddCounter(this.printerDevice, Printer2);

            //Paginas furos
            Printer2 = new((CounterType)79)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", this.printerDevice)
            };
            Printer2.Mono = Printer2.Total;
            Statistic.AddCounter(this.printerDevice, Printer2);

            //Paginas Vincos
            Printer2 = new((CounterType)81)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", this.printerDevice)
            };
            Printer2.Mono = Printer2.Total;
            Statistic.AddCounter(this.printerDevice, Printer2);

            //Copias
            Printer2 = new((CounterType)12)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", this.printerDevice)
            };
            // This counter leaves Mono unset, and its AddCounter result is ignored.
            Statistic.AddCounter(this.printerDevice, Printer2);

            // Exec records whether any of the three counters below was accepted by AddCounter.
            bool Exec = false;

            // These three reads end in .0, while the finishing counters above read index 1 of
            // related columns in the same family.
            Printer2 = new((CounterType)33)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", this.printerDevice)
            };
            // A single true result is enough to set Exec. A later false result does not reset it.
            if (Statistic.AddCounter(this.printerDevice, Printer2))
                Exec = true;

            Printer2 = new((CounterType)34)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", this.printerDevice)
            };
            if (Statistic.AddCounter(this.printerDevice, Printer2))
                Exec = true;

            Printer2 = new((CounterType)35)
            {
                Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", this.printerDevice)
            };
            if (Statistic.AddCounter(this.printerDevice, Printer2))
                Exec = true;

            // The scan count is read only when none of the three counters above was added, and
            // only a positive value is recorded.
            if (!Exec)
            {
                //Folhas Digitalizadas
                Printer2 = new((CounterType)4);
                // A reply that does not parse as an integer, or a zero reply, skips the scan
                // counter entirely.
                if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", this.printerDevice).ToString(), out int scan) && scan > 0)
                {
                    // Only Total is set on the scan counter, so Mono keeps whatever value the
                    // Counter constructor gave it.
                    Printer2.Total = scan;
                    Statistic.AddCounter(this.printerDevice, Printer2);
                }
            }

            // report is declared outside the loop and is overwritten by each row's parse.
            int report;

            // Table rows 1 through 10 are read; each row's function code picks which counter type
            // its value becomes.
            for (int counterItem = 1; counterItem <= 10; counterItem++)
            {
                // The value read here is a function code, not a count; the count comes from the
                // matching row in column 5.
                int value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1.{counterItem}", this.printerDevice);

                // Parsing an int's own string always succeeds, so every row reaches the switch,
                // and unknown codes fall through without effect.
                if (Int32.TryParse(value.ToString(), out report))
                {
                    // For example, if row 3 reports code 259, row 3 of column 5 is read and
                    // recorded as a type 5 counter with that count in both Total and Mono.
                    switch (report)
                    {
                        case 1:
                            // For code 1, the read value becomes the counter's totals.
                            Printer2 = new((CounterType)26)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 260: //Copias em Mono
                            // The count overwrites value, which held the function code until now.
                            // The object initializer assigns Total first and then copies the same
                            // number into Mono.
                            Printer2 = new((CounterType)6)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            // Each matching row calls AddCounter once. If two rows report the same
                            // code, AddCounter is called twice with the same counter type.
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 259: //Impressoes em Mono
                            Printer2 = new((CounterType)5)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 261: //Digitalizações
                            Printer2 = new((CounterType)7)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 516: //ScanOutgoingFaxTransmission (Scan + Fax Transmission) 
                            Printer2 = new((CounterType)30)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 517: //PrintIncomingFaxReception (Fax Prints)
                            Printer2 = new((CounterType)27)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 1541: //ScanOutgoingFaxTransmissionTransferTotal (Scan Only)
                            // Scan-only, color-scan and iLaser-print counters set only Total and
                            // leave Mono unset.
                            Printer2 = new((CounterType)31)
                            {
                                Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice)
                            };
                            // Rows whose code matches no case call AddCounter for nothing and
                            // leave the earlier counters untouched.
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 1540: //ScanColor
                            Printer2 = new((CounterType)10)
                            {
                                Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice)
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        // The count is read from column 5 at the same row index as the code, so
                        // rows can appear in any order.
                        case 1551: //iLaserControlComputerControl (iLaser Print)
                            Printer2 = new((CounterType)11)
                            {
                                Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice)
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 1547: //iLaserControlToSDK (iLaser color)
                            // As with the mono cases above, value is reused to carry the count
                            // into Mono.
                            Printer2 = new((CounterType)8)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        case 1559: //iLaserPrintSdkStaffBud (iLaser mono)
                            Printer2 = new((CounterType)9)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                        // This is the last recognized code. Any row after a match is still read
                        // and checked until all ten rows are done.
                        case 1553: //Print Color (ColorProductivity)
                            Printer2 = new((CounterType)28)
                            {
                                Total = value = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{counterItem}", this.printerDevice),
                                Mono = value
                            };
                            Statistic.AddCounter(this.printerDevice, Printer2);
                            break;
                    }
                }
            }
        }
    }
}
