/*
 * Reads an AltaLink 8145 by handing supplies and counters to the AltaLink engine and then
 * adjusting what it left in PrinterDevice. Supplies get a colorant from colour words in several
 * languages, and drums get one from an R1 to R4 marker. Waste, belt cleaner and second bias
 * entries get a part number cut from the description, and belt cleaner and second bias entries are
 * also retyped. The counter step removes one engine counter and adds another read from private
 * OIDs. Both Load methods walk lists the engine has just filled, so the engine call must come
 * first in each.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// AltaLink 8145: supplies and counters come from the AltaLink engine. Descriptions may be in
    /// several languages, so colour and waste words are matched in each of them.
    /// </summary>
    public class XeroxAltaLink8145 : XeroxStatistics
    {
        public XeroxAltaLink8145(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The engine takes the place of the base Xerox reader, and base.LoadSuppliesList is never
        /// called. Only the supplies the engine adds are adjusted below.
        /// </summary>
        public override void LoadSuppliesList()
        {
            XeroxAltaLinkEngine engine = new XeroxAltaLinkEngine(this.PrinterDevice);
            engine.LoadSuppliesList();

            // The loop walks a snapshot and only changes properties of existing supplies. Nothing
            // is added to or removed from the live list.
            foreach (Supply s in this.PrinterDevice.SuppliesList.ToList())
            {
                if (s.Type == SupplyType.Toner)
                {
                    // The four colour tests are independent ifs in the order black, cyan, magenta,
                    // yellow. When a description matches words from more than one group, the later
                    // group wins. Contains tests substrings, so a colour word found inside a
                    // longer word also counts as a match.
                    if (s.Description.ToLower().Contains("black") ||
                        s.Description.ToLower().Contains("negro") ||
                        s.Description.ToLower().Contains("preto") ||
                        s.Description.ToLower().Contains("czarny") ||
                        s.Description.ToLower().Contains("sort") ||
                        s.Description.ToLower().Contains("svart") ||
                        s.Description.ToLower().Contains("negre") ||
                        s.Description.ToLower().Contains("nero") ||
                        s.Description.ToLower().Contains("noir"))
                    {
                        s.ColorantValue = "Black";
                    }

                    if (s.Description.ToLower().Contains("cyan") ||
                        s.Description.ToLower().Contains("ciano") ||
                        s.Description.ToLower().Contains("cyjan") ||
                        s.Description.ToLower().Contains("cian"))
                    {
                        s.ColorantValue = "Cyan";
                    }

                    if (s.Description.ToLower().Contains("magenta"))
                    {
                        s.ColorantValue = "Magenta";
                    }

                    // "amarillo " has a trailing space, so "amarillo" at the very end of a
                    // description does not match.
                    if (s.Description.ToLower().Contains("yellow") ||
                        s.Description.ToLower().Contains("amarillo ") ||
                        s.Description.ToLower().Contains("amarelo") ||
                        s.Description.ToLower().Contains("żółty") ||
                        s.Description.ToLower().Contains("gul") ||
                        s.Description.ToLower().Contains("groc") ||
                        s.Description.ToLower().Contains("giallo") ||
                        s.Description.ToLower().Contains("jaune"))
                    {
                        s.ColorantValue = "Yellow";
                    }
                }
                else if (s.Type == SupplyType.Drum)
                {
                    // Drums use the same R1 to R4 mapping to Black, Cyan, Magenta and Yellow. If
                    // several markers appear, R4 is tested last and wins.
                    if (s.Description.ToLower().Contains("r1"))
                    {
                        s.ColorantValue = "Black";
                    }

                    if (s.Description.ToLower().Contains("r2"))
                    {
                        s.ColorantValue = "Cyan";
                    }

                    if (s.Description.ToLower().Contains("r3"))
                    {
                        s.ColorantValue = "Magenta";
                    }

                    if (s.Description.ToLower().Contains("r4"))
                    {
                        s.ColorantValue = "Yellow";
                    }
                }

                // This check and the two below apply to every supply whatever its type, after the
                // colorant step. Waste entries keep their type; only their part and serial numbers
                // change.
                if (s.Description.ToLower().Contains("waste") ||
                    s.Description.ToLower().Contains("desperdicio") ||
                    s.Description.ToLower().Contains("desperdício") ||
                    s.Description.ToLower().Contains("marnotrawstwo") ||
                    s.Description.ToLower().Contains("spild") ||
                    s.Description.ToLower().Contains("avfall") ||
                    s.Description.ToLower().Contains("malbaratament") ||
                    s.Description.ToLower().Contains("sciupare") ||
                    s.Description.ToLower().Contains("gaspillage"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.SerialNumber = string.Empty;
                }

                // Belt cleaner and second bias are matched in English only. The type change
                // happens after the drum branch, so a retyped drum keeps any colorant already set.
                if (s.Description.ToLower().Contains("belt cleaner"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.Type = SupplyType.Cleaner;
                    s.SerialNumber = string.Empty;
                }

                if (s.Description.ToLower().Contains("second bias"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.Type = SupplyType.SecondBias;
                    s.SerialNumber = string.Empty;
                }
            }
        }

        /// <summary>
        /// The engine fills CountersList before the removal and addition below, and
        /// base.LoadCountersList is not called.
        /// </summary>
        public override void LoadCountersList()
        {
            XeroxAltaLinkEngine engine = new XeroxAltaLinkEngine(this.PrinterDevice);
            engine.LoadCountersList();

            // Iterating a copy lets Remove change the live list without breaking the enumeration.
            // The break limits removal to the first matching counter, so any later ones stay.
            foreach (Counter cTmp in this.PrinterDevice.CountersList.ToList())
            {
                // Only the first counter of type 1001 is removed.
                if ((int)cTmp.Type == 1001)
                {
                    this.PrinterDevice.CountersList.Remove(cTmp);
                    break;
                }
            }

            // A counter of type 2433 is added from three private OIDs, and its total is read
            // rather than summed.
            Counter c = new Counter((CounterType)2433);
            // Total is read from its own OID, so it need not equal Mono plus Color.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.200", this.PrinterDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.201", this.PrinterDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.202", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, c);
        }

        private string GetPartNumberFromDescription(string description)
        {
            try
            {
                // The search is for " 0", so a leading zero at the very start of the text is not
                // matched. If none is found, Remove throws and the result is empty.
                int start = description.IndexOf(" 0");
                // IndexOf gives the position of the space, which Remove keeps and Trim then drops.
                // Example: "Waste 0123" gives start 5, Remove leaves " 0123", and Trim returns
                // "0123".
                return description.Remove(0, start).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
