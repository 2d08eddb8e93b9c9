/*
 * Identifies one vendor's printers over SNMP and reads their identity, counters and supplies,
 * whether the printer is reached over the network or over USB. GetSamsungInstance first settles
 * the model string on the shared PrinterDevice. On the network path it uses LoadModelName and
 * ModelType; on the USB path it reads a vendor OID. It then maps the lowercase name to a
 * model-specific subclass. The instance methods read the color capability, firmware, MAC address
 * and serial number, build impression counters by walking a vendor table row by row, and adjust
 * the supply list after the base class has loaded it. Every read goes through SnmpHelper against
 * the same PrinterDevice, whose Model text is changed in place and steers later steps such as
 * supply capacity overrides.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Text.RegularExpressions;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Abstract base for the vendor's model classes; each instance member here runs for a subclass
    /// unless that subclass overrides it, and the static members run before any instance exists to
    /// decide which subclass to build.
    /// </summary>
    public abstract class SamsungStatistics : Statistic
    {
        #region "OIDs"

        /// <summary>
        /// Each constant is a table column prefix ending in a dot, so appending a row index reads
        /// one cell; for example OID_CURRENT + "5" reads the row code of row 5, and the other four
        /// columns of that row are read the same way in LoadCountersList.
        /// </summary>
        const string OID_CURRENT = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.2.1.";
        const string OID_MEDIA_SIZE = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.3.1.";
        const string JOB_TYPE_OID = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.5.1.";
        const string JOB_COLOR_OID = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.6.1.";
        const string OID_COUNTER_VALUE = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.";

        #endregion "OIDs"

        /// <summary>
        /// Sets capability flags from the model's family prefix, which is the lowercased text
        /// before the first hyphen. A model without a hyphen, or whose prefix matches none of the
        /// four cases, leaves every flag as it was. Flags are only set to true here, never cleared.
        /// </summary>
        private static void ModelType(ref PrinterDevice printerDevice)
        {
            // Lowercasing first lets the prefix labels below match regardless of how the device
            // capitalizes its name.
            string sModel = printerDevice.Model.ToLower();
            if (sModel.Contains("-"))
            {
                // Remove from the hyphen's index keeps only the prefix, so a model "ab-1234"
                // becomes "ab" before the switch.
                sModel = sModel.Remove(sModel.IndexOf("-"));
                switch (sModel)
                {
                    case "clp":
                        {
                            printerDevice.IsColor = true;
                            break;
                        }

                    // This prefix is recognized but sets no flag, so such models keep whatever
                    // flags they already had.
                    case "ml":
                        {
                            break;
                        }

                    case "scx":
                        {
                            printerDevice.IsFax = true;
                            printerDevice.IsCopier = true;
                            printerDevice.IsScan = true;
                            break;
                        }

                    case "clx":
                        {
                            printerDevice.IsColor = true;
                            printerDevice.IsFax = true;
                            printerDevice.IsCopier = true;
                            printerDevice.IsScan = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Factory that normalizes printerDevice.Model and returns the model-specific statistics
        /// object. The model text is rewritten in place on the device that is passed in, so callers
        /// see the cleaned name afterwards. isUSB changes both how the name is read and, for
        /// several models, which class is built.
        /// </summary>
        internal static SamsungStatistics GetSamsungInstance(PrinterDevice printerDevice, bool isUSB = false)
        {
            if (isUSB)
            {
                // On the USB path the name comes straight from a vendor OID rather than from the
                // system description, and ModelType is not run, so no capability flags are set
                // from the prefix here.
                printerDevice.Model = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.1.0", printerDevice).ToString();
                // Removing "Series" and then trimming turns a reply like "XY-1000 Series" into
                // "XY-1000" so it can match a case label below.
                printerDevice.Model = printerDevice.Model.Replace("Series", string.Empty).Trim();
            }
            else
            {
                LoadModelName(ref printerDevice);
                ModelType(ref printerDevice);
            }

            // These three checks run after either path and before the switch. Each replaces a
            // short family name with a fuller one read from another OID, and the switch then sees
            // the replacement, so a new case label must match the rewritten text. The comparisons
            // use ToLower, so they ignore case.
            if (printerDevice.Model.ToLower().Equals("scx-483x"))
            {
                // The manufacturer name is removed from the reply before trimming; string.Replace
                // is case-sensitive, so only an occurrence with the same capitalization is
                // dropped.
                printerDevice.Model = SnmpHelpers.SnmpHelper.GetResponse(OidModel, printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
                printerDevice.Model = printerDevice.Model.Replace("Series", string.Empty).Trim();
            }

            if (printerDevice.Model.ToLower().Equals("ml-451x"))
            {
                printerDevice.Model = SnmpHelpers.SnmpHelper.GetResponse(OidModel, printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
                printerDevice.Model = printerDevice.Model.Replace("Series", string.Empty).Trim();
            }

            if (printerDevice.Model.ToLower().Equals("m403x") || printerDevice.Model.ToLower().Equals("c48x"))
            {
                // For these two names the replacement comes from a vendor OID and is not stripped
                // of "Series" or the manufacturer, so a matching case label must equal the raw
                // reply lowercased.
                printerDevice.Model = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.1.4.0", printerDevice).ToString();
            }

            // The switch compares the lowercased model, so labels must be written in lowercase; a
            // name that matches no label falls through to default.
            SamsungStatistics printerCounter = null;
            switch (printerDevice.Model.ToLower())
            {
                // Several spellings of one family share a class, so an alias is added by adding a
                // label to the group.
                case "scx-6545":
                case "scx-6545nx":
                case "scx-6545x":
                case "scx-6555":
                case "scx-6x45":
                case "scx-6x45x":
                    {
                        printerCounter = new Samsung6545(printerDevice);
                        break;
                    }

                case "clx-8385x":
                    {
                        printerCounter = new SamsungCLX8385X(printerDevice);
                        break;
                    }

                case "clx-8385":
                    {
                        printerCounter = new SamsungCLX8385(printerDevice);
                        break;
                    }

                case "clx-3300":
                    {
                        printerCounter = new SamsungCLX3300(printerDevice);
                        break;
                    }

                case "clx-9350":
                case "scx-8030":
                    {
                        // This class also takes a model-type argument, which lets one class serve
                        // both names listed above it.
                        printerCounter = new SamsungJsonModelArray(printerDevice, SamsungModels.Enums.SamsumgModelType.ColorMultifunctional);
                        break;
                    }

                case "clx-9251":
                    {
                        printerCounter = new SamsungCLX9251(printerDevice);
                        break;
                    }

                case "scx-483x":
                    {
                        printerCounter = new SamsungSCX483x(printerDevice);
                        break;
                    }

                case "ml-551x":
                    {
                        printerCounter = new SamsungML551X(printerDevice);
                        break;
                    }

                case "ml-451x 501x":
                    {
                        printerCounter = new SamsungML451x(printerDevice);
                        break;
                    }

                // Here and in the other cases that test isUSB, the USB variant class is built when
                // the device was reached through the USB path, otherwise the network class.
                case "clp-775":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungCLP755_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungCLP755(printerDevice);
                        }

                        break;
                    }

                case "ml-371x":
                    {
                        printerCounter = new SamsungML371X(printerDevice);
                        break;
                    }

                case "sl-m3325nd":
                    {
                        printerCounter = new SamsungSLM3325ND(printerDevice);
                        break;
                    }

                case "clx-6260":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungCLX6260_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungCLX6260(printerDevice);
                        }

                        break;
                    }

                case "m4580fx":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungM4580FX_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungM4580FX(printerDevice);
                        }

                        break;
                    }

                case "c460":
                    {
                        printerCounter = new SamsungC460(printerDevice);
                        break;
                    }

                case "m5370lx":
                case "clx-9250":
                case "scx-4x28":
                    {
                        printerCounter = new SamsungDefaultEngine(printerDevice);
                        break;
                    }

                case "x4300lx":
                    {
                        printerCounter = new Samsungx4300lx(printerDevice);
                        break;
                    }

                case "ml-375x":
                    {
                        printerCounter = new SamsungML375x(printerDevice);
                        break;
                    }

                case "ml-2850":
                    {
                        printerCounter = new SamsungML2850(printerDevice);
                        break;
                    }

                case "scx-8128":
                    {
                        printerCounter = new SamsungSCX8128(printerDevice);
                        break;
                    }

                case "m4370lx":
                    {
                        printerCounter = new SamsungM4370LX(printerDevice);
                        break;
                    }

                case "m4080fx":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungM4080FX_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungM4080FX(printerDevice);
                        }

                        break;
                    }

                case "scx-6x55x":
                    {
                        printerCounter = new SamsungSCX6x55X(printerDevice);
                        break;
                    }

                case "scx-6x55":
                    {
                        printerCounter = new SamsungSCX6x55(printerDevice);
                        break;
                    }

                case "x4220rx":
                    {
                        printerCounter = new Samsungx4220rx(printerDevice);
                        break;
                    }

                case "m283x":
                    {
                        printerCounter = new SamsungM283x(printerDevice);
                        break;
                    }

                case "k7500lx":
                    {
                        printerCounter = new SamsungK7500LX(printerDevice);
                        break;
                    }

                case "sl-m4072fd":
                    {
                        printerCounter = new SamsungSLM4072FD(printerDevice);
                        break;
                    }

                case "sl-m3820nd":
                    {
                        printerCounter = new SamsungSLM3820ND(printerDevice);
                        break;
                    }

                case "c4062fx":
                    {
                        printerCounter = new SamsungC4062FX(printerDevice);
                        break;
                    }

                case "k7400lx":
                    {
                        printerCounter = new SamsungK7400LX(printerDevice);
                        break;
                    }

                case "m5360rx":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungM5360RX_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungM5360RX(printerDevice);
                        }

                        break;
                    }

                case "k4250rx":
                    {
                        printerCounter = new SamsungK4250RX(printerDevice);
                        break;
                    }

                case "c480w":
                    {
                        printerCounter = new SamsungC480W(printerDevice);
                        break;
                    }

                case "scx-472x":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungSCX472_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungSCX472x(printerDevice);
                        }

                        break;
                    }

                case "3060":
                case "c3060":
                case "c3060fr":
                    {
                        printerCounter = new SamsungC3060FR(printerDevice);
                        break;
                    }

                case "sl-m4020nd":
                    {
                        printerCounter = new SamsungSLM4020nd(printerDevice);
                        break;
                    }

                case "m332x 382x 402x":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungM332x382x402x_SnmpUsb(printerDevice);
                        }

                        break;
                    }

                case "m337x 387x 407x":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungM337x387x407x_SnmpUsb(printerDevice);
                        }

                        break;
                    }

                case "c4010nd":
                case "c401x":
                case "c401":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungC4010ND_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungC4010ND(printerDevice);
                        }

                        break;
                    }

                case "m453x":
                case "m4530":
                case "m4530nd":
                    {
                        if (isUSB)
                        {
                            printerCounter = new SamsungM4530ND_SnmpUsb(printerDevice);
                        }
                        else
                        {
                            printerCounter = new SamsungM4530ND(printerDevice);
                        }

                        break;
                    }
                case "sl-m4070fr":
                    {
                        printerCounter = new SamsungSLM4070FR(printerDevice);
                        break;
                    }
                // Any model name not listed above is handled by the default model class until a
                // specific case is added for it.
                default:
                    {
                        printerCounter = new SamsungDefaultModel(printerDevice);
                        break;
                    }
            }

            return printerCounter;
        }

        /// <summary>
        /// Decides color capability from the Printer MIB marker colorant column, starting with
        /// marker 1, and writes the result to _printerDevice.IsColor. An exception during any of
        /// the reads leaves the device marked mono.
        /// </summary>
        public override void GetIsColor()
        {
            bool isColor = false;
            // The trailing dot lets the marker index be appended, giving the cell for marker 1, 2,
            // 3 or 4.
            string oid = ".1.3.6.1.2.1.43.10.2.1.6.1.";
            int i = 1;
            try
            {
                string value = SnmpHelper.GetResponse(oid + i.ToString(), _printerDevice).ToString();
                // The conversion result is discarded; its job is to throw on a non-numeric reply,
                // which sends control to the outer catch and leaves isColor false.
                Convert.ToInt32(value);
                // Any numeric reply other than "1" marks the device color; for example a reply of
                // "4" sets color at once and skips the probe of the other indices.
                isColor = (value != "1");
                if (!isColor)
                {
                    try
                    {
                        // When marker 1 reports "1", indices 2 to 4 are probed. An empty reply at
                        // index 2 breaks with i still 2, so the check below keeps the device mono.
                        for (i = 2; i <= 4; i++)
                        {
                            if (SnmpHelper.GetResponse(oid + i.ToString(), _printerDevice).ToString() == string.Empty)
                            {
                                isColor = false;
                                break;
                            }
                        }
                        // i exceeds 2 whenever index 2 answered with a non-empty value, either
                        // after a later break or after the loop ends with i at 5, and the device
                        // is then marked color.
                        if (i > 2)
                        {
                            isColor = true;
                        }
                    }
                    catch
                    {
                        isColor = false;
                    }
                }
            }
            catch
            {
                isColor = false;
            }

            // Written once at the end so every path, including both catch blocks, stores a
            // definite value.
            _printerDevice.IsColor = isColor;
        }

        /// <summary>
        /// Get the firmware version.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Returns the text of one vendor scalar as received, without trimming or a fallback
            // OID.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.1.7.0", _printerDevice).ToString();
        }

        /// <summary>
        /// Extracts the model from the SNMP system description. The start is just after the
        /// manufacturer name plus one following space when the name is found, else position 0. The
        /// end is the earlier of the first comma and the first semicolon when both exist; otherwise
        /// it is the first space after the first digit. Example with Manufacturer "Maker": "Maker
        /// XY-1234 Series V2" starts at 6, finds the digit "1" at 9 and the next space at 13,
        /// giving "XY-1234".
        /// </summary>
        public static void LoadModelName(ref PrinterDevice printerDevice)
        {
            printerDevice.Model = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString();
            // Both sides are lowercased, so the manufacturer is found regardless of case in the
            // description.
            int iModelStarterPosition = printerDevice.Model.ToLower().IndexOf(printerDevice.Manufacturer.ToLower());
            if (iModelStarterPosition > -1)
            {
                iModelStarterPosition += printerDevice.Manufacturer.Length;
                if (printerDevice.Model.Substring(iModelStarterPosition, 1) == " ")
                {
                    iModelStarterPosition += 1;
                }
            }
            else
            {
                iModelStarterPosition = 0;
            }

            int iFirstDelimiter = printerDevice.Model.IndexOf(",");
            int iSecondDelimiter = printerDevice.Model.IndexOf(";");
            int iModelLastPosition = 0;
            // Example: "Maker XY-1; V2, build" has the semicolon at 10, before the comma, so the
            // model is the text from 6 to 10, "XY-1".
            if (iFirstDelimiter > -1 && iSecondDelimiter > -1)
            {
                //You have all delimiters, get the first to use to substring
                if (iFirstDelimiter < iSecondDelimiter)
                {
                    iModelLastPosition = iFirstDelimiter;
                }
                else
                {
                    iModelLastPosition = iSecondDelimiter;
                }

                printerDevice.Model = printerDevice.Model.Substring(iModelStarterPosition, iModelLastPosition - iModelStarterPosition);
                // The first Replace drops the vendor word with its trailing space and the second
                // drops it without one, so the vendor word is removed whether or not a space
                // follows it.
                printerDevice.Model = printerDevice.Model.Replace("Samsung ", string.Empty).Replace("Samsung", string.Empty).Trim();
            }
            else
            {
                //You have the model, now you have to look in the model name, or version, firmware, or whatever is present right after the model name.
                //If you find any number, that is the first data from version, so, get substring by the position where the number was found.
                const string numbers = "0123456789";
                // Scans from the start offset for the first digit, treating it as part of the
                // model number; the cut is made at the next space after that digit.
                for (int i = iModelStarterPosition; i < printerDevice.Model.Length; i++)
                {
                    if (numbers.IndexOf(printerDevice.Model.Substring(i, 1)) > -1)
                    {
                        iModelLastPosition = printerDevice.Model.IndexOf(" ", i);
                        // With no space after the digit, the model runs to the end of the
                        // description, so everything from the start offset is kept.
                        if (iModelLastPosition == -1)
                        {
                            printerDevice.Model = printerDevice.Model.Substring(iModelStarterPosition);
                        }
                        else
                        {
                            printerDevice.Model = printerDevice.Model.Substring(iModelStarterPosition, iModelLastPosition - iModelStarterPosition);
                        }

                        // A semicolon can remain inside the cut text when it comes before the next
                        // space. For example "Maker XY-1;V2 rest" first yields "XY-1;V2", and
                        // removing the semicolon gives "XY-1V2".
                        if (printerDevice.Model.Contains(";"))
                        {
                            printerDevice.Model = printerDevice.Model.Replace(";", string.Empty);
                        }

                        printerDevice.Model = printerDevice.Model.Replace("Samsung ", string.Empty).Replace("Samsung", string.Empty).Trim();
                        return;
                    }
                }

                // With no digit at all, the rest of the description after the start offset becomes
                // the model, without the vendor-word removal or trimming applied in the other
                // branches.
                printerDevice.Model = printerDevice.Model.Substring(iModelStarterPosition);
            }
        }

        /// <summary>
        /// Looks for the interface whose description contains "embedded ethernet controller",
        /// checking interface indices 1 and 2, and reads that interface's physical address. A
        /// hyphen-separated address that matches is returned at once. Anything else, or an
        /// exception while reading, falls back to the base implementation.
        /// </summary>
        public override string GetMacAddress(PrinterDevice printerDevice)
        {
            string result = string.Empty;

            for (int i = 1; i <= 10; i++)
            {
                for (int i2 = 1; i2 <= 2; i2++)
                {
                    // The interface description is lowercased before the substring test, so the
                    // capitalization in the device's reply does not matter.
                    if (SnmpHelper.GetResponse(".1.3.6.1.2.1.2.2.1.2." + i2.ToString(), _printerDevice).ToString().ToLower().Contains("embedded ethernet controller"))
                    {
                        string address = string.Empty;
                        string ipv4 = string.Empty;
                        Regex regexIp = new Regex(@"\b(?:\d{1,3}\.){3}\d{1,3}\b", default, TimeSpan.FromMilliseconds(300));
                        if (!regexIp.IsMatch(printerDevice.IpAddressResolved))
                        {
                            _ = System.Net.Dns.GetHostEntry(printerDevice.IpAddressResolved).AddressList;
                        }

                        Regex mac = new Regex("([0-9a-fA-F][0-9a-fA-F]-){5}([0-9a-fA-F][0-9a-fA-F])", RegexOptions.IgnoreCase);
                        try
                        {
                            address = SnmpHelper.GetResponse(".1.3.6.1.2.1.2.2.1.6." + i2.ToString(), _printerDevice).ToString().Trim();

                            // Stripping zeros, hyphens, spaces and F characters leaves nothing for
                            // an all-zero or all-FF address, for example "FF FF FF FF FF FF", so
                            // such placeholder values are cleared and cannot be returned.
                            if (address.Replace("0", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).Replace("f", string.Empty).Replace("F", string.Empty).Length == 0)
                            {
                                address = string.Empty;
                            }

                            // A space-separated reply such as "00 1A 2B 3C 4D 5E" becomes
                            // "00-1A-2B-3C-4D-5E". The test is greater than 0, so a space at index
                            // 0 would not trigger it, but Trim above has already removed leading
                            // spaces.
                            if (address.IndexOf(' ') > 0)
                            {
                                address = address.Replace(' ', '-');
                            }

                            // The pattern needs six hex pairs joined by hyphens; IsMatch is
                            // unanchored, so a longer string that contains such a run also passes
                            // and is returned whole.
                            if (mac.IsMatch(address))
                            {
                                return address;
                            }
                            else if (!IsHex(address))
                            {
                                // When the text form is not hex, the raw bytes are read and
                                // formatted with BitConverter.ToString, which yields uppercase
                                // pairs joined by hyphens, the shape the pattern expects.
                                address = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.2.1.2.2.1.6." + i2.ToString(), printerDevice) as byte[]).Trim();
                                if (mac.IsMatch(address))
                                {
                                    return address;
                                }
                            }
                        }
                        catch
                        {
                            // If the array reply is not a byte[], the as cast yields null and
                            // BitConverter throws, which also lands here; any exception in this
                            // block ends the search and defers to the base method.
                            return base.GetMacAddress(printerDevice);
                        }
                    }
                }
            }

            // Reached when no interface description matched or no candidate address passed the
            // pattern.
            return base.GetMacAddress(printerDevice);
        }

        /// <summary>
        /// Reads the Printer MIB general serial number for entry 1. When the first reply is blank
        /// or whitespace, it retries with an extra ".1" suffix. The result is then normalized
        /// through ClearSerialNumber.
        /// </summary>
        public override string GetSerialNumber()
        {
            string sReturn = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();

            if (sReturn.Trim().Length == 0)
            {
                sReturn = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1" + ".1", _printerDevice).ToString();
            }

            sReturn = ClearSerialNumber(sReturn);

            // http://h10032.www1.hp.com/ctg/Manual/c04036314.pdf
            if (sReturn == "00000000000")
            {
                // A serial of eleven zeros is treated as absent and returned as an empty string.
                sReturn = string.Empty;
            }

            return sReturn;
        }

        /// <summary>
        /// Builds impression counters from the vendor's per-row counter table. For each row from 1
        /// to 99 it reads a row code, a job type, a color mode and a media size. The row's value is
        /// fetched only when that combination maps to a counter. After the loop each counter's
        /// Total is set to Mono plus Color, and all counters are handed to AddCounter.
        /// </summary>
        public override void LoadCountersList()
        {
            dalvaLin.Monitor.Business.Counters.Counter counterTotal = new Counter(CounterType.TotalImpressions);
            // The overall total is read from the inherited OidGeneral and registered before the
            // table walk; it is not derived from the row values.
            counterTotal.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            AddCounter(_printerDevice, counterTotal);

            dalvaLin.Monitor.Business.Counters.Counter counterLarge = new Counter(CounterType.LargeImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterScan = new Counter(CounterType.ScanImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterPrinted = new Counter(CounterType.PrintedImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterCopyCount = new Counter(CounterType.CopyImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterOther = new Counter(CounterType.OtherImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterPrintCount = new Counter(CounterType.PrintImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterScanSendCount = new Counter(CounterType.ScanSendImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterFaxes = new Counter(CounterType.FaxImpressions);
            dalvaLin.Monitor.Business.Counters.Counter counterScanSendColorPages = new Counter(CounterType.ScanSendColorPages);
            dalvaLin.Monitor.Business.Counters.Counter counterScanSendPages = new Counter(CounterType.ScanSendPages);

            string response;
            // The row count is fixed, so each call makes at least four requests per row, 396 in
            // all, however many rows the device actually has.
            for (int i = 1; i < 100; i++)
            {
                // The row code is turned into a string so the switch can match it against string
                // labels; codes that are not listed fall to default and add nothing.
                response = SnmpHelper.GetResponseInt32(OID_CURRENT + i.ToString(), _printerDevice).ToString();
                int iJobType = SnmpHelper.GetResponseInt32(JOB_TYPE_OID + i.ToString(), _printerDevice);
                int iColor = SnmpHelper.GetResponseInt32(JOB_COLOR_OID + i.ToString(), _printerDevice);
                int iMedia = SnmpHelper.GetResponseInt32(OID_MEDIA_SIZE + i.ToString(), _printerDevice);
                // Within each code, the job type picks the target counters: 1 or 2, or 1 or 3 for
                // code "3". Color 3 adds to Mono and color 1 adds to Color. Any other job type or
                // color value leaves the row uncounted. Media size 2 also adds the value to the
                // large counter in the branches that test it.
                switch (response)
                {
                    case "4":
                        {
                            //do nothing, because it is sum of the total of rows
                            break;
                        }

                    case "7":
                        {
                            //do nothing, because it could report some small's proofs, like best copy or print adjust (page alignment).
                            break;
                        }

                    case "8":
                    case "9":
                    case "10":
                        {
                            //do nothing
                            break;
                        }

                    case "1": //Copy
                        {
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterCopyCount.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterCopyCount.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }
                            else if (iJobType == 2) //Print
                            {
                                if (iColor == 3) //Mono
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Mono += iTotal;
                                    counterCopyCount.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Color += iTotal;
                                    counterCopyCount.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }

                            break;
                        }

                    // Example: a row with code "2", job type 2, color 3, media 2 and value 1200
                    // adds 1200 to PrintCount.Mono, Printed.Mono and Large.Mono. With job type 1
                    // only Printed and Large grow.
                    case "2": //Print
                        {
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrinted.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrinted.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }
                            else if (iJobType == 2) //Print
                            {
                                if (iColor == 3) //Mono
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Mono += iTotal;
                                    counterPrinted.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Color += iTotal;
                                    counterPrinted.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }

                            break;
                        }

                    // Code "3" feeds the fax counter; job type 3, not 2, is the branch that also
                    // adds to the print count.
                    case "3":
                        {
                            // iTotal is declared once for the whole case because every branch
                            // assigns it before reading it.
                            int iTotal;
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterFaxes.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterFaxes.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }
                            else if (iJobType == 3)
                            {
                                if (iColor == 3) //Mono
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Mono += iTotal;
                                    counterFaxes.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Color += iTotal;
                                    counterFaxes.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }

                            break;
                        }

                    // Scan rows never touch the large counter, whatever the media size.
                    case "5":
                        {
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    counterScan.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }

                                if (iColor == 1) //Color
                                {
                                    counterScan.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }
                            }
                            else if (iJobType == 2) //Print
                            {
                                if (iColor == 3) //Mono
                                {
                                    counterPrintCount.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterScan.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }

                                if (iColor == 1) //Color
                                {
                                    counterPrintCount.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterScan.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }
                            }

                            break;
                        }

                    case "6":
                        {
                            int iTotal;
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterOther.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterOther.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }
                            else if (iJobType == 2) //Print
                            {
                                if (iColor == 3) //Mono
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Mono += iTotal;
                                    counterOther.Mono += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Mono += iTotal;
                                    }
                                }

                                if (iColor == 1) //Color
                                {
                                    iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterPrintCount.Color += iTotal;
                                    counterOther.Color += iTotal;
                                    if (iMedia == 2)
                                    {
                                        counterLarge.Color += iTotal;
                                    }
                                }
                            }

                            break;
                        }

                    // Code "11" feeds the send-count counter, while codes "12" and "21" both feed
                    // the send-pages counter, so values from both codes add up there. None of
                    // these codes touches the large or print counters.
                    case "11":
                        {
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    counterScanSendCount.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }

                                if (iColor == 1) //Color
                                {
                                    counterScanSendCount.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }
                            }
                            else if (iJobType == 2) //Print
                            {
                                if (iColor == 3) //Mono
                                {
                                    counterScanSendCount.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }

                                if (iColor == 1) //Color
                                {
                                    counterScanSendCount.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }
                            }

                            break;
                        }

                    case "12":
                        {
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    counterScanSendPages.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }

                                if (iColor == 1) //Color
                                {
                                    counterScanSendPages.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }
                            }
                            else if (iJobType == 2) //Print
                            {
                                if (iColor == 3) //Mono
                                {
                                    counterScanSendPages.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }

                                if (iColor == 1) //Color
                                {
                                    counterScanSendPages.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                }
                            }

                            break;
                        }

                    case "21":
                        {
                            if (iJobType == 1) //Copy
                            {
                                if (iColor == 3) //Mono
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterScanSendPages.Mono += iTotal;
                                }

                                if (iColor == 1) //Color
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterScanSendPages.Color += iTotal;
                                }
                            }
                            else if (iJobType == 2) //Print
                            {
                                if (iColor == 3) //Mono
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterScanSendPages.Mono += iTotal;
                                }

                                if (iColor == 1) //Color
                                {
                                    int iTotal = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + i.ToString(), _printerDevice);
                                    counterScanSendPages.Color += iTotal;
                                }
                            }

                            break;
                        }
                    default:
                        break;
                }
            }

            // Totals are set only here, after all rows are read, so each of these counters' Total
            // equals the sum of its Mono and Color fields.
            counterCopyCount.Total = (counterCopyCount.Mono + counterCopyCount.Color);
            counterPrinted.Total = (counterPrinted.Mono + counterPrinted.Color);
            counterPrintCount.Total = (counterPrintCount.Mono + counterPrintCount.Color);
            counterFaxes.Total = (counterFaxes.Mono + counterFaxes.Color);
            counterOther.Total = (counterOther.Mono + counterOther.Color);
            counterScan.Total = (counterScan.Mono + counterScan.Color);
            counterLarge.Total = (counterLarge.Mono + counterLarge.Color);
            counterScanSendCount.Total = (counterScanSendCount.Mono + counterScanSendCount.Color);
            counterScanSendPages.Total = (counterScanSendPages.Mono + counterScanSendPages.Color);
            counterScanSendColorPages.Total = (counterScanSendColorPages.Mono + counterScanSendColorPages.Color);

            // These counters are registered in this fixed order, after the general total that was
            // added before the loop.
            AddCounter(_printerDevice, counterLarge);
            AddCounter(_printerDevice, counterScan);
            AddCounter(_printerDevice, counterPrinted);
            AddCounter(_printerDevice, counterCopyCount);
            AddCounter(_printerDevice, counterOther);
            AddCounter(_printerDevice, counterPrintCount);
            AddCounter(_printerDevice, counterFaxes);
            AddCounter(_printerDevice, counterScanSendCount);
            AddCounter(_printerDevice, counterScanSendColorPages);
            AddCounter(_printerDevice, counterScanSendPages);
        }

        /// <summary>
        /// Lets the base class load the supplies, then adjusts each one in place. It sets a fixed
        /// capacity for one model family, derives a level from capacity for supplies of unknown
        /// unit, and splits serial and part numbers out of the description text.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply s in _printerDevice.SuppliesList)
            {
                // Percent-unit supplies on models whose name contains this family text get a fixed
                // capacity of 8000; the model is lowercased for the test, so case in the stored
                // name does not matter.
                if (s.Unit == eSupplyUnit.Percent && _printerDevice.Model.ToLower().Contains("scx-5x30"))
                {
                    s.MaxCapacity = 8000;
                }

                if (s.Unit == eSupplyUnit.Unknown)
                {
                    try
                    {
                        // The level is capacity times 3.09, rounded to a whole number with
                        // Math.Round's default half-to-even rule; for example a MaxCapacity of
                        // 2000 gives 6180. If a conversion throws, the existing level is tripled
                        // instead.
                        double dCalc = Convert.ToDouble(s.MaxCapacity) * 3.09;
                        s.Level = Convert.ToInt32(Math.Round(Convert.ToDecimal(dCalc), 0));
                    }
                    catch
                    {
                        s.Level = s.Level * 3;
                    }
                }

                // A failure anywhere in the parsing below clears only the serial number;
                // description and part-number changes already made for this supply stay.
                try
                {
                    // Parses descriptions of the form "name P/N:part S/N:CRUM-serial". Example:
                    // "Toner P/N:AB-1 S/N:CRUM-XYZ" gives SerialNumber "XYZ", PartNumber "AB-1"
                    // and Description "Toner". The offset 9 skips the eight-character marker plus
                    // one separator character.
                    if (s.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int iNumber = s.Description.ToLower().IndexOf("s/n:crum");
                        s.SerialNumber = s.Description.Substring(iNumber + 9);
                        s.Description = s.Description.Substring(0, iNumber);
                        try
                        {
                            // With no colon, IndexOf returns -1, so the part number becomes the
                            // whole trimmed description. The next Substring then gets a length of
                            // -1 and throws, and the inner catch sets the part number to empty
                            // while the description stays uncut.
                            s.PartNumber = s.Description.Substring(s.Description.ToLower().IndexOf(":") + 1).Trim();
                            s.Description = s.Description.Substring(0, s.Description.ToLower().IndexOf(":")).Trim();

                            if (s.Description.ToLower().Contains("p/n"))
                            {
                                s.Description = s.Description.Substring(0, s.Description.ToLower().IndexOf("p/n")).Trim();
                            }
                        }
                        catch
                        {
                            s.PartNumber = string.Empty;
                        }
                    }

                    // Same parsing for the variant with a space before the colon; the offset is 10
                    // because this marker is one character longer.
                    if (s.Description.ToLower().IndexOf("s/n :crum") > -1)
                    {
                        int iNumber = s.Description.ToLower().IndexOf("s/n :crum");
                        s.SerialNumber = s.Description.Substring(iNumber + 10);
                        s.Description = s.Description.Substring(0, iNumber);
                        try
                        {
                            s.PartNumber = s.Description.Substring(s.Description.ToLower().IndexOf(":") + 1).Trim();
                            s.Description = s.Description.Substring(0, s.Description.ToLower().IndexOf(":")).Trim();

                            if (s.Description.ToLower().Contains("p/n"))
                            {
                                s.Description = s.Description.Substring(0, s.Description.ToLower().IndexOf("p/n")).Trim();
                            }
                        }
                        catch
                        {
                            s.PartNumber = string.Empty;
                        }
                    }

                    // A serial marked as none is cleared and cut off the description, so the
                    // generic check below no longer finds that marker.
                    if (s.Description.ToLower().IndexOf("s/n:none") > -1)
                    {
                        int iNumber = s.Description.ToLower().IndexOf("s/n");
                        s.SerialNumber = string.Empty;
                        s.Description = s.Description.Substring(0, iNumber);
                    }

                    // Handles any other "s/n" form by taking the text four characters past the
                    // marker as the serial. For example "Drum S/N:123" gives the serial "123" and
                    // the description "Drum ". The earlier branches cut the description at their
                    // marker, so that occurrence is not seen again here.
                    if (s.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int iNumber = s.Description.ToLower().IndexOf("s/n");
                        s.SerialNumber = s.Description.Substring(iNumber + "S/N:".Length);
                        s.Description = s.Description.Substring(0, iNumber);
                    }

                    // A non-empty part number other than eleven zeros is compared
                    // case-insensitively with a list of known part numbers, each of which sets a
                    // fixed capacity. Unknown part numbers keep the capacity from the base load.
                    // Empty or all-zero part numbers are reset to empty.
                    if (s.PartNumber.Length > 0 && s.PartNumber != "00000000000")
                    {
                        switch (s.PartNumber.ToLower())
                        {
                            case "clp-t660":
                                s.MaxCapacity = 35000;
                                break;

                            case "clp-k660":
                                s.MaxCapacity = 5500;
                                break;

                            case "clp-c660":
                            case "clp-m660":
                            case "clp-y660":
                                s.MaxCapacity = 5000;
                                break;

                            case "scx-4720":
                                s.MaxCapacity = 5000;
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        s.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    s.SerialNumber = string.Empty;
                }
            }
        }
    }
}
