/*
 * Reads an AltaLink 8130. The capability flags are fixed, and the firmware string is built from
 * ten rows of the installed-software table. Supplies come from the shared Xerox reader and are
 * then relabelled, while counters are handed to the AltaLink engine. LoadSuppliesList calls the
 * base loader first, because its loop only edits entries that load created: it sets colorant, part
 * and serial fields and may retype an entry as Cleaner or SecondBias. GetPartNumberFromDescription
 * and GetFirmware both cut a prefix off a string and fall back to an empty string when their
 * marker is missing.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// AltaLink 8130: every capability is reported as present without querying the device. Counters
    /// come from the shared AltaLink engine.
    /// </summary>
    public class XeroxAltaLink8130 : XeroxStatistics
    {
        public XeroxAltaLink8130(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability override sets its flag to true with no SNMP read, so every device
        /// handled by this class reports as copier, fax, colour, duplex and scanner whatever the
        /// device itself says.
        /// </summary>
        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // The first ten installed-software names are read, one per row.
            string firmware1 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.1", this.PrinterDevice).ToString();
            string firmware2 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", this.PrinterDevice).ToString();
            string firmware3 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", this.PrinterDevice).ToString();
            string firmware4 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.4", this.PrinterDevice).ToString();
            string firmware5 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.5", this.PrinterDevice).ToString();
            string firmware6 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.6", this.PrinterDevice).ToString();
            string firmware7 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.7", this.PrinterDevice).ToString();
            string firmware8 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.8", this.PrinterDevice).ToString();
            string firmware9 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.9", this.PrinterDevice).ToString();
            string firmware10 = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.10", this.PrinterDevice).ToString();

            // GetFirmware runs on each value separately. A name with no "; " becomes an empty
            // string but still takes its slot between the ¬ separators, so the joined result keeps
            // the ten rows in order. For example "Controller; 1.2" becomes "; 1.2", and the final
            // Replace leaves "1.2".
            string newfirmware1 = GetFirmware(firmware1);
            string newfirmware2 = GetFirmware(firmware2);
            string newfirmware3 = GetFirmware(firmware3);
            string newfirmware4 = GetFirmware(firmware4);
            string newfirmware5 = GetFirmware(firmware5);
            string newfirmware6 = GetFirmware(firmware6);
            string newfirmware7 = GetFirmware(firmware7);
            string newfirmware8 = GetFirmware(firmware8);
            string newfirmware9 = GetFirmware(firmware9);
            string newfirmware10 = GetFirmware(firmware10);

            // The ten values are joined with "¬". Each keeps the text from its first "; " onward,
            // and every "; " is then removed.
            return (newfirmware1 + "¬" + newfirmware2 + "¬" + newfirmware3 + "¬" + newfirmware4 + "¬" + newfirmware5 + "¬" + newfirmware6 + "¬" + newfirmware7 + "¬" + newfirmware8 + "¬" + newfirmware9 + "¬" + newfirmware10).Replace("; ", "");
        }

        public override void LoadSuppliesList()
        {
            // base.LoadSuppliesList fills PrinterDevice.SuppliesList. The loop below only rewrites
            // fields of the entries it added, so it must run first.
            base.LoadSuppliesList();

            // ToList iterates a copy, so changing Type inside the loop is independent of the live
            // list.
            foreach (Supply s in this.PrinterDevice.SuppliesList.ToList())
            {
                // The colour tests are separate ifs, not else-ifs, checked in the order black,
                // yellow, magenta, cyan. A description naming several colours ends with the last
                // one matched. A toner whose description names none of them keeps the colorant and
                // part number the base reader gave it.
                if (s.Type == SupplyType.Toner)
                {
                    if (s.Description.ToLower().Contains("black"))
                    {
                        s.ColorantValue = "Black";
                        // The part number is taken from the first "0" in the description onward.
                        // If there is no "0", Remove throws and the result is empty.
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                    }

                    if (s.Description.ToLower().Contains("yellow"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                        s.ColorantValue = "Yellow";
                    }

                    if (s.Description.ToLower().Contains("magenta"))
                    {
                        s.ColorantValue = "Magenta";
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                    }

                    if (s.Description.ToLower().Contains("cyan"))
                    {
                        s.ColorantValue = "Cyan";
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                    }
                }
                else if (s.Type == SupplyType.Drum)
                {
                    // Drum descriptions carry an R1 to R4 marker, which maps to Black, Cyan,
                    // Magenta and Yellow. If several markers match, the last one wins.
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

                // The waste, belt cleaner and second bias checks run for every supply whatever its
                // type, after the toner and drum branch. A Drum entry that is then retyped as
                // Cleaner or SecondBias keeps the colorant it was just given.
                if (s.Description.ToLower().Contains("waste"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.SerialNumber = "";
                }

                if (s.Description.ToLower().Contains("belt cleaner"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.SerialNumber = "";

                    s.Type = SupplyType.Cleaner;
                }

                if (s.Description.ToLower().Contains("second bias"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.SerialNumber = "";

                    s.Type = SupplyType.SecondBias;
                }
            }
        }

        /// <summary>
        /// Counters are loaded only by the engine, working on the same PrinterDevice.
        /// base.LoadCountersList is not called here.
        /// </summary>
        public override void LoadCountersList()
        {
            XeroxAltaLinkEngine engine = new XeroxAltaLinkEngine(this.PrinterDevice);
            engine.LoadCountersList();
        }

        /// <summary>
        /// Returns the description from its first "0" onward, or empty if it has none.
        /// </summary>
        private string GetPartNumberFromDescription(string description)
        {
            try
            {
                // The lower-cased copy is used only to find the index, so the returned text keeps
                // its original case. Example: "Waste 0123" gives start 6, and Remove returns
                // "0123". When there is no "0", IndexOf gives -1, Remove(0, -1) throws, and the
                // catch returns the empty string.
                int start = description.ToLower().IndexOf("0");
                return description.Remove(0, start).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }

        private string GetFirmware(string description)
        {
            try
            {
                // Returns the text from the first "; " onward, or empty if there is none.
                int start = description.IndexOf("; ");
                return description.Remove(0, start).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
