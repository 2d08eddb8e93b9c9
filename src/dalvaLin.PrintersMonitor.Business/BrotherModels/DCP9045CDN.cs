/*
 * Builds supply and counter statistics for one networked device from SNMP reads, while its
 * capability flags are fixed rather than queried. The constructor stores the device in the
 * inherited field, and every other method reads and writes that field. LoadSuppliesList keeps the
 * inherited generic supplies and appends selected entries parsed from one private byte string.
 * LoadCountersList reads fixed job counters, then walks a table of paper-size codes up to its
 * first empty row and turns each recognised code into a size counter. All results reach the same
 * device object through Statistic.AddCounter and Statistic.AddSupply.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP9045CDN : BrotherStatistics
    {
        /// <summary>
        /// The methods below work on this stored device. The constructor itself sends no SNMP
        /// request; it only logs which device is about to be read.
        /// </summary>
        public DCP9045CDN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each of the five capability methods sets its flag to true without asking the device, so
        /// the flags describe the model rather than the unit's actual configuration.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Runs the base loader first, then appends parsed supplies to whatever the base produced.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // This reply is read as text first, and only to decide whether it can be parsed as it
            // is or the raw bytes must be fetched again.
            var supplyInfo = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            // An empty or whitespace reply means the private maintenance OID is unsupported, so
            // only the generic supplies read above are kept.
            if (supplyInfo.Trim() != string.Empty)
            {
                try
                {
                    string[] suppliesData = null;

                    // A reply that already contains " ff" or "-ff" is treated as a ready hex dump
                    // and parsed directly. Any other reply is fetched again as raw bytes and
                    // formatted by BitConverter.ToString into uppercase dash-separated pairs such
                    // as "01-04-20". If that reply is not a byte array, the as cast yields null
                    // and BitConverter.ToString throws.
                    if (!supplyInfo.ToLower().Contains(" ff") && !supplyInfo.ToLower().Contains("-ff"))
                    {
                        supplyInfo = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                        // The replacements run longest first. If "01-04-20" were replaced first,
                        // "01-04-20-20-20" would become "01-04-00-20-20", and the longer pattern
                        // could no longer match. Example: "01-04-20-20-41" misses the three-pair
                        // pattern, matches the two-pair one, and becomes "01-04-00-00-41".
                        supplyInfo = supplyInfo.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                        supplyInfo = supplyInfo.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                        supplyInfo = supplyInfo.Replace("01-02-20", "01-02-00");
                    }

                    // Dashes are tried first. A reply with no dash comes back as one piece, so "01
                    // 04 20" falls through to the space split and gives three pieces. A
                    // single-byte reply also takes this path, with the same result.
                    suppliesData = supplyInfo.Trim().Split('-');

                    if (suppliesData.Length == 1)
                    {
                        suppliesData = supplyInfo.Trim().Split(' ');
                    }

                    List<byte> bytes = new List<byte>();

                    foreach (string s in suppliesData)
                    {
                        // Each piece must be a valid hex byte. An empty piece, for example one
                        // left by two adjacent spaces, makes byte.Parse throw a FormatException.
                        bytes.Add(byte.Parse(s, System.Globalization.NumberStyles.HexNumber));
                    }

                    // The parser gets the bytes in reply order, and DoParser is called before
                    // SuppliesList is read.
                    var engine = new PrivateMibInfoMaintenance(bytes);
                    engine.DoParser();

                    // Only supplies of type PrintUnit, or whose description contains "laser" in
                    // any letter case, are added to the device. Every other parsed entry is
                    // dropped, and the base supplies added earlier stay in place.
                    foreach (var supply in engine.SuppliesList)
                    {
                        if (supply.Type == SupplyType.PrintUnit)
                        {
                            Statistic.AddSupply(printerDevice, supply);
                        }

                        if (supply.Description.ToLower().Contains("laser"))
                        {
                            Statistic.AddSupply(printerDevice, supply);
                        }
                    }
                }
                catch
                {
                    // Errors from the read, the hex parse or the parser reach the caller
                    // unchanged. By then the base supplies have already been added to the device.
                    throw;
                }
            }
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.PagesTotal);
            // OidGeneral comes from the base class. Only Total is filled for this counter, with no
            // mono or color split.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            var counter3 = new Counter(CounterType.PagesCopies);
            // Copy and print counters each take total, color and mono from three separate private
            // values. Nothing here checks that mono plus color equals total.
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter3);

            var counter2 = new Counter(CounterType.PagesPrinted);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter2);

            var counter4 = new Counter(CounterType.PagesFax);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter4);

            var counter5 = new Counter(CounterType.PagesScan);
            // The scan total is the sum of three separate values. For example, 100, 40 and 5 give
            // a Total of 145.
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            counter5.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            counter5.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter5);

            // This loop probes table rows from 1 upward and stops at the first row whose reply is
            // empty. If rows 1 to 3 answer and row 4 is empty, index ends at 4 and the loop below
            // reads rows 1 to 3. If row 1 is already empty, index ends at 1 and no size counters
            // are made. Every row is queried twice: once here and once below.
            var index = 0;

            do
            {
                index++;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + index.ToString(), printerDevice).ToString()));

            for (int i = 1; i < index; i++)
            {
                // A row whose reply is not an integer is skipped, and so is any code that no case
                // lists.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString(), out int paperSize))
                {
                    // Several codes share one case and so give the same counter type. If the table
                    // holds two codes from one group, for example both 26 and 893, AddCounter
                    // receives two counters of that type.
                    switch (paperSize)
                    {
                        case 999:
                            var label = new Counter(CounterType.PagesLabel);
                            label.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            // Mono copies Total only when the device is not flagged as color.
                            // GetIsColor in this class sets that flag, so once it has run, each
                            // size counter carries Total alone.
                            if (!printerDevice.IsColor)
                            {
                                label.Mono = label.Total;
                            }
                            Statistic.AddCounter(printerDevice, label);
                            break;

                        case 26:
                        case 893:
                        case 894:
                            var letter = new Counter(CounterType.PagesLetter);
                            letter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                letter.Mono = letter.Total;
                            }
                            Statistic.AddCounter(printerDevice, letter);
                            break;

                        case 898:
                            var oficio = new Counter(CounterType.PagesOficio);
                            oficio.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                oficio.Mono = oficio.Total;
                            }
                            Statistic.AddCounter(printerDevice, oficio);
                            break;

                        case 27:
                            var legal = new Counter(CounterType.PagesLegal);
                            legal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                legal.Mono = legal.Total;
                            }
                            Statistic.AddCounter(printerDevice, legal);
                            break;

                        case 25:
                        case 910:
                            var executive = new Counter(CounterType.PagesExecutive);
                            executive.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                executive.Mono = executive.Total;
                            }
                            Statistic.AddCounter(printerDevice, executive);
                            break;

                        case 46:
                            var statement = new Counter(CounterType.PagesStatement);
                            statement.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                statement.Mono = statement.Total;
                            }
                            Statistic.AddCounter(printerDevice, statement);
                            break;

                        case 45:
                        case 100:
                        case 899:
                            var folio = new Counter(CounterType.PagesFolio);
                            folio.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                folio.Mono = folio.Total;
                            }
                            Statistic.AddCounter(printerDevice, folio);
                            break;

                        case 890:
                            var junior = new Counter(CounterType.PagesJunior);
                            // Here Total is added to rather than assigned, so the result also
                            // depends on the starting value the Counter constructor gives it.
                            junior.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                junior.Mono = junior.Total;
                            }
                            Statistic.AddCounter(printerDevice, junior);
                            break;

                        case 891:
                            var convelop5 = new Counter(CounterType.PagesEnvelopeDl);
                            convelop5.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                convelop5.Mono = convelop5.Total;
                            }
                            Statistic.AddCounter(printerDevice, convelop5);
                            break;

                        case 2:
                        case 892:
                            var envelopeB5 = new Counter(CounterType.PagesB5);
                            envelopeB5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                envelopeB5.Mono = envelopeB5.Total;
                            }
                            Statistic.AddCounter(printerDevice, envelopeB5);
                            break;

                        case 3:
                        case 909:
                            var envelopeC5 = new Counter(CounterType.PagesC5);
                            envelopeC5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                envelopeC5.Mono = envelopeC5.Total;
                            }
                            Statistic.AddCounter(printerDevice, envelopeC5);
                            break;

                        case 1:
                        case 895:
                            var envelope10 = new Counter(CounterType.PagesEnvelope10);
                            envelope10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                envelope10.Mono = envelope10.Total;
                            }
                            Statistic.AddCounter(printerDevice, envelope10);
                            break;

                        case 903:
                            var mexico = new Counter(CounterType.PagesMexico);
                            mexico.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                mexico.Mono = mexico.Total;
                            }
                            Statistic.AddCounter(printerDevice, mexico);
                            break;
                    }
                }
            }
        }
    }
}
