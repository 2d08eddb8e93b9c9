/*
 * Reads one device's usage counters over SNMP and registers each through Statistic.AddCounter. The
 * constructor keeps the device in printerDevice, and every query in LoadCountersList uses it. Five
 * counters come from fixed OIDs. The rest come from a table: it is probed index by index until an
 * empty reply, then walked again. Each row's numeric code in the .2 column is mapped to a counter
 * type, and that row's value is read from the .3 column at the same index.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Description of MFC7840W.
    /// </summary>
    public class MFC7840W : BrotherStatistics
    {
        /// <summary>
        /// Constructor to object printer of the class MFC7840W
        /// </summary>
        /// <param name="printerDevice"></param>
        public MFC7840W(PrinterDevice printerDevice)
        {
            // LoadCountersList reads every value from this device and registers every counter
            // against it.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }//End Method

        public override void LoadCountersList()
        {

            // Receives the parsed row code from int.TryParse. It is overwritten on each row and is
            // 0 when parsing fails.
            int number = 0;

            Counter Cont1b;
            Cont1b = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.TotalPages);
            Cont1b.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // Mono is set equal to Total, so the whole reading is also recorded as Mono. The fax,
            // print and copy counters below do the same.
            Cont1b.Mono = Cont1b.Total;
            Statistic.AddCounter(printerDevice, Cont1b);

            Counter Cont2b;
            Cont2b = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Fax);
            Cont2b.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            Cont2b.Mono = Cont2b.Total;
            Statistic.AddCounter(printerDevice, Cont2b);

            Counter Cont3b;
            Cont3b = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Scan);
            Cont3b.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            // The scan total is the sum of three sibling OIDs ending in .1, .2 and .3. For
            // readings 120, 30 and 0 it is 150. Unlike its neighbours, this counter leaves Mono
            // unset.
            Cont3b.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Cont3b.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, Cont3b);

            Counter Cont4b;
            Cont4b = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Print);
            Cont4b.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            Cont4b.Mono = Cont4b.Total;
            Statistic.AddCounter(printerDevice, Cont4b);

            Counter Cont5b;
            Cont5b = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Copy);
            Cont5b.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            Cont5b.Mono = Cont5b.Total;
            Statistic.AddCounter(printerDevice, Cont5b);

            // Probes the table. x is incremented before each request, so the first index asked for
            // is 1, and the loop ends at the first index whose reply is an empty string. x then
            // holds that first empty index, so rows 1 to x-1 exist. With rows 1 to 4 present and 5
            // empty, x is 5 and the loop below visits j = 1..4. If index 1 is already empty, x is
            // 1 and no table counter is added.
            int x = 0;
            do
            {
                x++;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + x, printerDevice).ToString()));
            // j starts at 1 and stops before x, so it covers exactly the indexes the probe found
            // present.
            for (int j = 1; j < x; j++)
            {
                string y;
                // Each row's code is requested again rather than kept from the probe. A row whose
                // reply is not an integer is skipped.
                bool result = int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + j, printerDevice).ToString(), out number);
                if (result)
                {
                    // Re-formatting the parsed number normalises the text before matching. For
                    // example, a reply of "026" or " 26 " parses to 26 and matches case "26".
                    y = number.ToString();
                    switch (y)
                    {
                        // Several codes share one counter type. Each matching row creates and adds
                        // its own counter, so two rows with codes 26 and 893 produce two Jam
                        // counters. Codes with no case here are ignored.
                        case "26":
                        case "893":
                        case "894":
                        case "898":
                            Counter Cont26;
                            Cont26 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Jam);
                            // The value is read from column .3 at the same index j as the code
                            // from column .2, so code and value come from one row.
                            Cont26.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont26);
                            break;

                        case "27":
                            Counter Cont27;
                            Cont27 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.ScanJobs);
                            Cont27.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont27);
                            break;

                        case "25":
                        case "910":
                            Counter Cont25;
                            Cont25 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.CopyPages);
                            Cont25.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont25);
                            break;

                        case "46":
                            Counter Cont46;
                            Cont46 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Copy2SidePages);
                            Cont46.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont46);
                            break;

                        case "100":
                        case "899":
                        case "45":
                            Counter Cont45;
                            Cont45 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.ScanPages);
                            Cont45.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont45);
                            break;

                        case "890":
                            Counter Cont890;
                            Cont890 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Print2SidedPages);
                            Cont890.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont890);
                            break;

                        case "891":
                            Counter Cont891;
                            Cont891 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.PrintJobs);
                            Cont891.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont891);
                            break;

                        case "892":
                        case "2":
                            Counter Cont892;
                            Cont892 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.FaxPages);
                            Cont892.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont892);
                            break;

                        case "3":
                        case "909":
                            Counter Cont3;
                            Cont3 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.CopyJobs);
                            Cont3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont3);
                            break;

                        case "895":
                        case "1":
                            Counter Cont895;
                            Cont895 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.PrintPages);
                            Cont895.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont895);
                            break;

                        case "903":
                            Counter Cont903;
                            Cont903 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.Color);
                            Cont903.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont903);
                            break;

                        case "999":
                            Counter Cont999;
                            Cont999 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.ColorPages);
                            Cont999.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + j, printerDevice);
                            Statistic.AddCounter(printerDevice, Cont999);
                            break;
                    }
                }
            }
        }

    }
}//End Namespace
