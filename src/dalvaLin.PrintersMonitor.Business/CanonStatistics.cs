/*
 * Picks the Canon statistics engine for a device from its model name, and supplies Canon rules for
 * the device's feature flags and page counters. GetCanonInstance loads the model name first,
 * shortens one model family to a single name, and then maps the lowercased name to a concrete
 * subclass. Any name that matches no label gets CanonDefaultEngine2. The overrides for copier, fax
 * and scan flags and for counters read and write the inherited printerDevice, so Model must
 * already be set on it. LoadCountersList reads Canon SNMP objects, falls back to a second object
 * whenever the first returns zero, and passes each counter it builds to AddCounter.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Class <c>CanonStatistics</c> written to describe rules to read canon devices.
    /// </summary>
    public abstract class CanonStatistics : Statistic
    {
        /// <summary>
        /// Factory that turns a discovered device into its Canon engine. Every branch passes the
        /// same printerDevice, after LoadModelName and the optional rename below, so the engine
        /// wraps the normalized device.
        /// </summary>
        internal static CanonStatistics GetCanonInstance(PrinterDevice printerDevice )
        {
            // This call must run before Model is read below. The device is passed by ref, so the
            // call can reassign the local, and whatever the local holds afterward is what gets
            // matched and handed to the engine.
            LoadModelName(ref printerDevice);

            // Placeholder only: every path through the switch, including default, assigns a new
            // engine, so the returned value is never null.
            CanonStatistics canonEngine = null!;

            // Collapses any longer model string that contains this name into the bare form. For
            // example, "canon ir-adv c5035 series" becomes "ir-adv c5035" and then hits the
            // IRADVC5035B1 case. The assignment writes back to the device, so later code also sees
            // the shortened name.
            if (printerDevice.Model.ToLower().Contains("ir-adv c5035"))
            {
                printerDevice.Model = "ir-adv c5035";
            }

            // Matching uses the whole lowercased Model, with no trimming or partial match.
            // "LBP7660C" maps to LBP7660C, but "LBP7660C " with a trailing space falls through to
            // the default engine. Labels stacked on one branch share an engine.
            switch (printerDevice.Model.ToLower())
            {
                case "lbp7660c":
                    canonEngine = new LBP7660C(printerDevice);
                    break;
                case "ir-adv c5051-b1":
                    canonEngine = new IrAdvC5051B1(printerDevice);
                    break;
                case "lbp6670":
                    canonEngine = new LBP6670(printerDevice);
                    break;
                case "ir-adv 8105-u1":
                    canonEngine = new IrAdv8105U1(printerDevice);
                    break;
                case "ir1730":
                    canonEngine = new IR1730(printerDevice);
                    break;
                case "ir1740":
                    canonEngine = new IR1740IF(printerDevice);
                    break;
                case "ipr c1-q2":
                    canonEngine = new IPRC1Q2(printerDevice);
                    break;
                case "ir1023":
                    canonEngine = new IR1023(printerDevice);
                    break;
                case "ir 3100c":
                    canonEngine = new IR3100C(printerDevice);
                    break;
                // The shortened name produced above lands here, and the -b1 label goes to the same
                // engine.
                case "ir-adv c5035":
                case "ir-adv c5035-b1":
                    canonEngine = new IRADVC5035B1(printerDevice);
                    break;
                case "ir2200":
                    canonEngine = new IR2200(printerDevice);
                    break;
                case "ipr c1-t1":
                    canonEngine = new IPRC1T1(printerDevice);
                    break;
                case "ir5055":
                    canonEngine = new IR5055(printerDevice);
                    break;
                case "ir3245":
                    canonEngine = new IR3245(printerDevice);
                    break;
                case "ir1750":
                    canonEngine = new IR1750(printerDevice);
                    break;
                case "ir1025":
                    canonEngine = new IR1025(printerDevice);
                    break;
                case "ir-adv c2225":
                    canonEngine = new IRADVC2225(printerDevice);
                    break;
                case "ipr c700-f200":
                    canonEngine = new C700(printerDevice);
                    break;
                case "ir3235":
                    canonEngine = new IR3235(printerDevice);
                    break;
                // The literal model name "default" selects CanonDefaultEngine, which is a
                // different engine from the catch-all branch at the end.
                case "default":
                    canonEngine = new CanonDefaultEngine(printerDevice!);
                    break;
                case "ipr c1plus-t1":
                    canonEngine = new IPRC1Plus(printerDevice);
                    break;
                case "lbp5460":
                    canonEngine = new LBP5460(printerDevice);
                    break;
                // These models use CanonDefaultEngine2, the same engine the default branch builds.
                // Adding a label to this list therefore changes nothing unless the label would
                // otherwise have matched another case.
                case "default2":
                case "ir-adv 6565":
                case "ir-adv c7260":
                case "ir-adv 6255":
                case "ir-adv c3325":
                case "ir-adv c5235":
                case "ir-adv c5240":
                case "ir-adv 8505":
                case "ir2525":
                case "ir2530":
                case "ir3320":
                case "ir-adv 400":
                case "ir-adv 4025":
                case "ir-adv 4035":
                case "ir-adv 4051":
                case "ir-adv 4225":
                case "ir-adv 4235":
                case "ir-adv 4245":
                case "ir-adv 4251":
                case "ir-adv 6055":
                case "ir-adv 6075":
                case "ir-adv 6265":
                case "ir-adv 6275":
                case "ir-adv 6575":
                case "ir-adv 8295":
                case "ir-adv 8595":
                case "ir-adv c2020":
                case "ir-adv c2030":
                case "ir-adv c2230":
                case "ir-adv c3330":
                case "ir-adv c5250":
                case "ir-adv c5255":
                case "ir-adv c5535":
                case "ir-adv c5560":
                case "ir-adv c7065":
                case "ir-adv c7270":
                case "ir-adv c9280":
                    canonEngine = new CanonDefaultEngine2(printerDevice);
                    break;
                case "ipr c60-g100":
                    canonEngine = new IPRC60G100(printerDevice!);
                    break;
                case "lbp252":
                    canonEngine = new LBP252(printerDevice);
                    break;
                case "ir7105-s2":
                    canonEngine = new IR7105S2(printerDevice);
                    break;
                case "ir7095-s2":
                    canonEngine = new IR7095S2(printerDevice);
                    break;
                // All three Maxify model names share one engine.
                case "mb5100":
                case "mb2700":
                case "mb5400":
                    canonEngine = new CanonMaxifyEngine(printerDevice);
                    break;
                case "ir-adv c350":
                    canonEngine = new IRADVC350(printerDevice);
                    break;
                case "ir-adv c5045":
                    canonEngine = new IRADVC5045(printerDevice);
                    break;
                case "ipf770":
                    canonEngine = new CanoniPF770(printerDevice);
                    break;
                case "ipf6400s":
                    canonEngine = new CanoniPF6400s(printerDevice);
                    break;
                case "ir c3025":
                    canonEngine = new IRC3025(printerDevice);
                    break;
                case "ipf670":
                    canonEngine = new CanoniPF670(printerDevice);
                    break;
                case "pro-1000":
                    canonEngine = new CanonPRO1000(printerDevice);
                    break;
                case "ir-adv c5550":
                case "ir-adv c3530":
                case "ir-adv c355":
                    canonEngine = new CanoniRADVC5550(printerDevice);
                    break;
                case "ipf510":
                    canonEngine = new CanoniPF510(printerDevice);
                    break;
                case "pro-2000":
                    canonEngine = new CanonPRO2000(printerDevice);
                    break;
                case "lbp211/212":
                    canonEngine = new CanonLBP211(printerDevice);
                    break;
                case "ipf785":
                    canonEngine = new CanoniPF785(printerDevice);
                    break;
                case "ipf755":
                    canonEngine = new CanoniPF755(printerDevice);
                    break;
                case "lbp215":
                    canonEngine = new CanonLBP215(printerDevice);
                    break;
                case "mf732c/734c/735c":
                    canonEngine = new CanonMF732c(printerDevice);
                    break;
                case "lbp653c/654c":
                    canonEngine = new CanonLBP653c(printerDevice);
                    break;
                case "lbp214":
                    canonEngine = new CanonLBP214(printerDevice);
                    break;
                case "mf520":
                    canonEngine = new CanonMF520(printerDevice);
                    break;
                case "g6000":
                    canonEngine = new CanonG6000(printerDevice);
                    break;
                case "wg7000":
                    canonEngine = new CanonWG7000(printerDevice);
                    break;
                case "lbp6650":
                    canonEngine = new CanonLBP6650(printerDevice);
                    break;
                case "ipf605":
                    canonEngine = new CanoniPF605(printerDevice);
                    break;
                case "mf720c":
                    canonEngine = new CanonMF720c(printerDevice);
                    break;
                // The combined spelling and each single spelling of these two models all route to
                // CanonMF742C.
                case "mf742c/744c":
                case "mf742c":
                case "mf744c":
                    canonEngine = new CanonMF742C(printerDevice);
                    break;
                case "ir1643i":
                    canonEngine = new CanoniR1643i(printerDevice);
                    break;
                case "ir-adv c250":
                    canonEngine = new CanoniRADVC250(printerDevice);
                    break;
                case "ir1435":
                    canonEngine = new CanoniR1435(printerDevice);
                    break;
                case "mf440":
                    canonEngine = new CanonMF440(printerDevice);
                    break;
                case "lbp7210c":
                    canonEngine = new CanonLBP7210C(printerDevice);
                    break;
                case "ir c2380":
                    canonEngine = new CanoniRC2380(printerDevice);
                    break;
                case "gx7000":
                    canonEngine = new CanonGX7000(printerDevice);
                    break;
                case "gx6000":
                    canonEngine = new CanonGX6000(printerDevice);
                    break;
                case "g7000":
                    canonEngine = new CanonG7000(printerDevice);
                    break;
                case "ir-adv c3730":
                    canonEngine = new CanoniRADVC3730(printerDevice);
                    break;
                case "g3060":
                    canonEngine = new CanonG3060(printerDevice);
                    break;
                case "tm-300":
                    canonEngine = new CanonTM300(printerDevice);
                    break;
                case "mf741c/743c":
                    canonEngine = new CanonMF741C_743C(printerDevice);
                    break;
                case "ipf710":
                    canonEngine = new CanoniPF710(printerDevice);
                    break;
                case "tx-3000":
                    canonEngine = new CanonTX3000(printerDevice);
                    break;
                case "tx-4000":
                    canonEngine = new CanonTX4000(printerDevice);
                    break;
                case "ir-adv 4751":
                    canonEngine = new CanoniRADV4751(printerDevice);
                    break;
                case "ir-adv c3826":
                    canonEngine = new CANONiRADVC3826(printerDevice);
                    break;
                case "gm4000":
                    canonEngine = new CanonGM4000(printerDevice);
                    break;
                case "ir-adv 4735":
                    canonEngine = new CanoniRADV4735(printerDevice);
                    break;
                case "gm2000":
                    canonEngine = new CanonGM2000(printerDevice);
                    break;
                case "lbp7100cn":
                    canonEngine = new CanonLBP7100Cn(printerDevice);
                    break;
                case "ir c3226":
                    canonEngine = new CanonIRC3226(printerDevice);
                    break;
                case "ta-30":
                    canonEngine = new CanonTA30(printerDevice);
                    break;
                case "tm-200":
                    canonEngine = new CanonTM200(printerDevice);
                    break;
                case "g600":
                    canonEngine = new CanonG600(printerDevice);
                    break;
                case "gx5000":
                    canonEngine = new CanonGX5000(printerDevice);
                    break;
                case "tx-4100":
                    canonEngine = new CanonTX4100(printerDevice);
                    break;
                case "ipf825":
                    canonEngine = new CanoniPF825(printerDevice);
                    break;
                case "ipr v700-p400":
                    canonEngine = new CanoniPRV700P400(printerDevice);
                    break;
                case "lbp161/lbp162":
                    canonEngine = new CanonLBP161(printerDevice);
                    break;
                case "ir-adv c5051":
                    canonEngine = new CanonIRADVC5051(printerDevice);
                    break;
                case "ipf765":
                    canonEngine = new CanoniPF765(printerDevice);
                    break;
                // Any unlisted name, including an empty Model, gets CanonDefaultEngine2.
                default:
                    canonEngine = new CanonDefaultEngine2(printerDevice!);
                    break;
            }

            return canonEngine;
        }

        /// <summary>
        /// A model whose name contains "ir c2880" is flagged as a copier here without consulting
        /// the base logic, and every other model defers to the base detection. GetIsFax and
        /// GetIsScan repeat the same name test, so changing the matched name means changing all
        /// three.
        /// </summary>
        public override void GetIsCopier()
        {
            if (printerDevice.Model.ToLower().Contains("ir c2880"))
            {
                printerDevice.IsCopier = true;
            }
            else
            {
                base.GetIsCopier();
            }
        }

        /// <summary>
        /// Follows the same pattern as GetIsCopier, but sets the fax flag.
        /// </summary>
        public override void GetIsFax()
        {
            if (printerDevice.Model.ToLower().Contains("ir c2880"))
            {
                printerDevice.IsFax = true;
            }
            else
            {
                base.GetIsFax();
            }
        }

        /// <summary>
        /// Follows the same pattern as GetIsCopier, but sets the scan flag.
        /// </summary>
        public override void GetIsScan()
        {
            if (printerDevice.Model.ToLower().Contains("ir c2880"))
            {
                printerDevice.IsScan = true;
            }
            else
            {
                base.GetIsScan();
            }
        }

        /// <summary>
        /// Builds six counters in a fixed order: total, copy, fax, scan, printer and
        /// copier-printer. A zero read is treated as "not reported" and triggers the fallback
        /// object for colour, mono, copy and scan. A device that really reports zero therefore
        /// costs one extra query.
        /// </summary>
        public override void LoadCountersList()
        {
            // Records which loader handled the device before any query is sent.
            DoMention($"{printerDevice.Identify()} using Canon's counter loader.");

            Counter counterTotal = new Counter(CounterType.Total);
            // The overall total starts from the inherited OidGeneral, and the colour-plus-mono sum
            // may overwrite it further down.
            counterTotal.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.3", printerDevice);

            // If the first colour object returns zero, the second colour object is read instead.
            if (counterTotal.Color == 0)
            {
                counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.124", printerDevice);
            }

            counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.5", printerDevice);

            if (counterTotal.Mono == 0)
            {
                counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.109", printerDevice);
            }

            // Makes the total agree with its parts whenever at least one part was read. For
            // example, Total 1000 with Mono 700 and Color 250 gives a sum of 950, so Total becomes
            // 950. When both parts are zero, the general total is kept.
            if (counterTotal.Mono + counterTotal.Color > 0 && counterTotal.Total != counterTotal.Mono + counterTotal.Color)
            {
                counterTotal.Total = counterTotal.Mono + counterTotal.Color;
            }

            // The counter is added even if every read returned zero.
            AddCounter(printerDevice, counterTotal);

            Counter counterCopy = new Counter(CounterType.Copy);
            // Copy total uses the same zero-then-fallback rule and has no colour split.
            counterCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.103", printerDevice);

            if (counterCopy.Total == 0)
            {
                counterCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.112", printerDevice);
            }

            AddCounter(printerDevice, counterCopy);

            // Fax, and the printer and copier-printer counters further down, each have a single
            // source with no fallback, so a zero stays zero.
            Counter counterFax = new Counter(CounterType.Fax);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.201", printerDevice);
            AddCounter(printerDevice, counterFax);

            Counter counterScan = new Counter(CounterType.Scan);
            counterScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.203", printerDevice);

            if (counterScan.Total == 0)
            {
                counterScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.4.1.4.202", printerDevice);
            }

            // The colour/mono split is only computed when a scan total exists; otherwise Color and
            // Mono stay as the Counter was constructed. For example, Total 500 with Color 120
            // gives Mono 380, and Color 0 makes Mono the full 500.
            if (counterScan.Total > 0)
            {
                counterScan.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.4.1.4.203", printerDevice);
                if (counterScan.Color > 0)
                {
                    counterScan.Mono = counterScan.Total - counterScan.Color;
                }
                else
                {
                    counterScan.Mono = counterScan.Total;
                }
            }

            AddCounter(printerDevice, counterScan);

            Counter counterPrinter = new Counter(CounterType.Printer);
            counterPrinter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.301", printerDevice);
            AddCounter(printerDevice, counterPrinter);

            Counter counterCopierPrinter = new Counter(CounterType.CopierPrinter);
            counterCopierPrinter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.501", printerDevice);
            AddCounter(printerDevice, counterCopierPrinter);
        }

        /// <summary>
        /// Canon adds no supply logic of its own; this override only forwards to the shared
        /// implementation.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
