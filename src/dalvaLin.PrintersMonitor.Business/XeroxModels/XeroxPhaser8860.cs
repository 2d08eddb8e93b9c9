/*
 * Reads page, duplex and colour-level counters for one Phaser 8860 over SNMP, and adjusts the
 * supply list that the base class builds. The constructor stores the printer on the inherited
 * field, and every SNMP read in the class goes through that field, so the constructor must run
 * before any load method. LoadCountersList and GetColorLevelListCounters query the same paper-type
 * and duplex OIDs. The first adds its counters to the device through Statistic, and the second
 * only returns them in a new list. LoadSuppliesList depends on the base call having filled
 * SuppliesList before it rewrites "p/n" part numbers.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{

    /// <summary>
    /// Phaser 8860. All counters come from SNMP, and colour is derived as total minus mono.
    /// </summary>
    public class XeroxPhaser8860 : XeroxStatistics, IColorLevelBehavior
    {
        public XeroxPhaser8860(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
            : base()
        {
            // The base constructor is called with no device, so this assignment is what gives the
            // inherited field its printer.
            base.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counterPrinter130 = new Counter(CounterType.PrintJobsOnEquipment130);
            // OidGeneral is inherited. Only Total is set, so Mono and Color keep whatever defaults
            // Counter gives them.
            counterPrinter130.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterPrinter130);

            //total
            Counter counterTotal = new Counter(CounterType.PagesPrinted);
            // ".20.1" is the total that the colour difference below subtracts from.
            counterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", this.printerDevice);
            counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", this.printerDevice);
            // Derived colour count. For example, total 1000 and mono 300 give 700. It goes
            // negative if the total read fails and returns 0.
            counterTotal.Color = counterTotal.Total - counterTotal.Mono;
            Statistic.AddCounter(this.printerDevice, counterTotal);

            //Print Impressions
            Counter counterPages = new Counter(CounterType.PrintedPages);
            counterPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.39", this.printerDevice);
            counterPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", this.printerDevice);
            // Same subtraction as the pages-printed counter, with ".20.39" as total and ".20.9" as
            // mono. For example, 500 and 120 give a colour count of 380.
            counterPages.Color = counterPages.Total - counterPages.Mono;
            Statistic.AddCounter(this.printerDevice, counterPages);

            // The ".80" read is stored as colour duplex and ".81" as mono duplex. The 8560DN reads
            // the same OIDs as colour-level counters.
            Counter colorLevel3Duplex = new Counter(CounterType.ColorDuplexPages);
            colorLevel3Duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, colorLevel3Duplex);

            Counter colorLevel1Duplex = new Counter(CounterType.MonochromeDuplexPages);
            colorLevel1Duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.81", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, colorLevel1Duplex);

            // The three paper-type counters read ".20.90" to ".20.92", one OID per type in order:
            // plain, transparency, colour.
            Counter colorLevel1 = new Counter(CounterType.PaperType_Plain);
            colorLevel1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.90", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, colorLevel1);


            Counter colorLevel2 = new Counter(CounterType.PaperType_Transparency);
            colorLevel2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.91", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, colorLevel2);

            Counter colorLevel3 = new Counter(CounterType.PaperType_Color);
            colorLevel3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.92", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, colorLevel3);
        }

        /// <summary>
        /// Returns the same colour-level and duplex counters as LoadCountersList, read afresh over
        /// SNMP without an HTTP fallback.
        /// </summary>
        public List<Counter> GetColorLevelListCounters()
        {
            // Each call makes five fresh SNMP reads. Nothing is cached from LoadCountersList.
            List<Counter> lexlist = new List<Counter>();
            Counter lexcounter = new Counter();

            lexcounter = new Counter(CounterType.PaperType_Plain);
            lexcounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.90", this.printerDevice);
            lexlist.Add(lexcounter);


            lexcounter = new Counter(CounterType.PaperType_Transparency);
            lexcounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.91", this.printerDevice);
            lexlist.Add(lexcounter);


            lexcounter = new Counter(CounterType.PaperType_Color);
            lexcounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.92", this.printerDevice);
            lexlist.Add(lexcounter);

            // The duplex counters come after the paper-type ones here, the reverse of their order
            // in LoadCountersList. The list order is plain, transparency, colour, colour duplex,
            // mono duplex.
            Counter colorLevel3Duplex = new Counter(CounterType.ColorDuplexPages);
            colorLevel3Duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", this.printerDevice);
            lexlist.Add(colorLevel3Duplex);

            Counter colorLevel1Duplex = new Counter(CounterType.MonochromeDuplexPages);
            colorLevel1Duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.81", this.printerDevice);
            lexlist.Add(colorLevel1Duplex);

            return lexlist;
        }

        /// <summary>
        /// After the base processing, "p/n" descriptions are split once more. The last token
        /// becomes the part number and the description becomes the text before the first comma plus
        /// it.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base call must come first because it fills SuppliesList. Any PartNumber it set
            // on a "p/n" supply is overwritten below.
            base.LoadSuppliesList();
            foreach (Supply lexSup in this.printerDevice.SuppliesList)
            {
                if (lexSup.Description.ToLower().IndexOf("p/n") > -1)
                {
                    // The part number is the text after the last space. For example, "Ink, P/N
                    // 108R00746" has its last space at 8 and length 18, so the substring is 10
                    // characters, and Trim gives "108R00746".
                    int lexPosicaoInicial = lexSup.Description.LastIndexOf(" ");
                    int lexTamanhoString = lexSup.Description.Length;
                    lexTamanhoString = lexSup.Description.Length - lexPosicaoInicial;
                    string lexPartNumber = lexSup.Description.Substring(lexPosicaoInicial, lexTamanhoString).Trim();
                    lexSup.PartNumber = lexPartNumber;
                    // A description containing "p/n" but no comma keeps its text as it is.
                    int lexPosicaoVirgula = lexSup.Description.IndexOf(",");
                    // Continuing the example, the comma is at 3, so the description becomes "Ink
                    // (108R00746)".
                    if (lexPosicaoVirgula > -1)
                        lexSup.Description = lexSup.Description.Substring(0, lexPosicaoVirgula) + " (" + lexSup.PartNumber + ")";
                }
            }
        }

    }

}
