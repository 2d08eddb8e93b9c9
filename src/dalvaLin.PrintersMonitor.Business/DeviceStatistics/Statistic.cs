/*
 * Picks a vendor-specific Statistic subclass for a printer reached over SNMP, then fills a shared
 * PrinterDevice with its identity and capabilities. GetInstance is the entry point: it may ping
 * the address, resolves it, and calls LoadManufacturer to reduce the system description to a short
 * token. It then dispatches on that token to a subclass factory, runs the capability probes, and
 * copies serial, MAC, location, contact, firmware and MIB name onto the device. Every instance
 * method queries and writes the single printerDevice field. LoadSuppliesList, LoadCountersList and
 * LoadModelName are separate steps that fill the device's lists and model. LoadModelName needs
 * Manufacturer to be set first.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics
{
    /// <summary>
    /// Base for the vendor statistics. The virtual members hold generic readings of standard MIB
    /// objects that subclasses can override. The static members build an instance, resolve the
    /// address and add counters and supplies to the device.
    /// </summary>
    public abstract class Statistic
    {
		/// <summary>
		/// Read by LoadManufacturer, ValidateSnmpCredential and one branch of LoadModelName.
		/// Subclasses cannot see it.
		/// </summary>
		private const string OidManufacturer    = @".1.3.6.1.2.1.1.1.0";
        protected const string OidModel         = @".1.3.6.1.2.1.25.3.2.1.3.1";
        protected const string OidGeneral       = @".1.3.6.1.2.1.43.10.2.1.4.1.1";
        /// <summary>
        /// Prefix ending in a dot; callers append a 1-based supply index. Supply 3's description,
        /// for example, is this prefix followed by "3".
        /// </summary>
        protected const string OidDescriptionInitial = @".1.3.6.1.2.1.43.11.1.1.6.1.";
        protected const string PrinterStatus    = @".1.3.6.1.2.1.25.3.5.1.2.1";
        /// <summary>
        /// Like the description prefix, each of these four takes a supply index appended.
        /// LoadSuppliesList reads capacity, level, type and unit for suffixes 1 up to the list
        /// count.
        /// </summary>
        private const string OidCapacity        = @".1.3.6.1.2.1.43.11.1.1.8.1.";
        private const string OidLevel           = @".1.3.6.1.2.1.43.11.1.1.9.1.";
        private const string OidType            = @".1.3.6.1.2.1.43.11.1.1.5.1.";
        private const string OidUnit            = @".1.3.6.1.2.1.43.11.1.1.7.1.";

		/// <summary>
		/// The one device record behind every query in this class. Each SNMP call targets it, and
		/// each probe writes its result to it rather than returning it.
		/// </summary>
		protected PrinterDevice printerDevice;

        public PrinterDevice PrinterDevice
        {
            get { return printerDevice; }
            protected set { printerDevice = value; }
        }

        // The model classes read and set the device under the names below; each is the field printerDevice.
        protected PrinterDevice _printerDevice { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice Device { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice printer { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice device { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice Printer { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice _device { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice MyPrinter { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice tormeTroerDevice { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice BaseDevice { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice DevicePrinter { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice BasePrinterDevice { get { return printerDevice; } set { printerDevice = value; } }
        protected PrinterDevice _thisDevice { get { return printerDevice; } set { printerDevice = value; } }

        /// <summary>
        /// The device argument is changed in place: IpAddressResolved, Manufacturer and the
        /// descriptive fields are all set on it. Throws PingException when a required ping fails.
        /// Throws ManufacturerNotFoundException when no vendor token is found and no USB check
        /// matches. Throws ManufacturerNotHomologatedException for an unlisted token with no USB
        /// match.
        /// </summary>
        public static Statistic GetInstance(PrinterDevice printerDevice, PrinterCustomFeatures customFeatures = null, bool enablePingTest = true)
        {
            // DoPing fills this with the reply status or the exception message, and that text
            // becomes the inner exception on failure.
            string pingDetails = string.Empty;

            // The ping runs only when both the enablePingTest parameter and the global
            // MonitorationSettings.EnablePingTest are set.
            if (enablePingTest && MonitorationSettings.EnablePingTest && !DoPing(printerDevice.AddressName, ref pingDetails))
            {
                throw new PingException("Couldn't ping to ip: " + printerDevice.AddressName, new Exception(pingDetails));
            }

            // Resolution runs only after the ping check has passed. A DNS host name becomes an
            // address string, while literal addresses pass through unchanged.
            printerDevice.IpAddressResolved = ResolveDNS(printerDevice.AddressName);

            Statistic retStatistic = null;

            // LoadManufacturer replaces Manufacturer with a short token. The token is empty when
            // the description has neither a space nor a hyphen, and the switch below relies on
            // that.
            LoadManufacturer(ref printerDevice);

            // The labels are lowercase because the token is lowered first. Several labels share
            // one factory, so different tokens for the same vendor reach the same subclass.
            switch (printerDevice.Manufacturer.ToLower())
            {
                case "lexmark":
                case "nucleus":
                case "laser":
                    retStatistic = LexmarkStatistics.GetLexmarkInstance(printerDevice);
                    break;
                case "xerox":
                    retStatistic = XeroxStatistics.GetXeroxInstance(printerDevice);
                    break;
                case "hp":
                case "hewlett-packard":
                    retStatistic = HPStatistics.GetHPInstance(printerDevice,false);
                    break;
                case "brother":
                    retStatistic = BrotherStatistics.GetBrotherInstance(printerDevice);
                    break;
                case "canon":
                    retStatistic = CanonStatistics.GetCanonInstance(printerDevice);
                    break;
                case "epson":
                    retStatistic = EpsonStatistics.GetEpsonInstance(printerDevice);
                    break;
                case "kyocera":
                case "olivetti":
                    retStatistic = KyoceraStatistics.GetKyoceraInstance(printerDevice);
                    break;
                case "okidata":
                case "oki":
                    retStatistic = OkidataStatistics.GetOkidataInstance(printerDevice);
                    break;
                case "sharp":
                    retStatistic = SharpStatistics.GetSharpInstance(printerDevice);
                    break;
                case "savin":
                case "ricoh":
                case "sp":
                case "nrg":
                case "ibm":
                case "gestetner":
                case "lanier":
                case "gelsprinter":
                    retStatistic = RicohStatistics.GetRicohInstance(printerDevice, customFeatures);
                    break;
                case "toshiba":
                case "loops":
                    retStatistic = ToshibaStatistics.GetToshibaInstance(printerDevice);
                    break;
                case "samsung":
                    retStatistic = SamsungStatistics.GetSamsungInstance(printerDevice, false);
                    break;
                case "minolta":
                case "generic":
                case "fiery":
                case "ip":
                case "bw":
                case "konica":
                case "konica minolta":
                    retStatistic = KonicaStatistics.GetKonicaInstance(printerDevice);
                    break;
                case "mf":
                    retStatistic = UnknownStatistics.GetUnknownInstance(printerDevice);
                    break;
                case "panasonic":
                    retStatistic = PanasonicStatistics.GetPanasonicInstance(printerDevice);
                    break;
                case "infoprint":
                    retStatistic = InfoprintStatistics.GetInfoprintInstance(printerDevice);
                    break;
                case "dell":
                    retStatistic = DellStatistics.GetDellInstance(printerDevice);
                    break;
                case "develop":
                    retStatistic = DevelopStatistics.GetDevelopInstance(printerDevice);
                    break;
                case "linux":
                    // For this label the vendor is confirmed through a vendor-specific OID, and
                    // only a reply containing the expected substring gets the factory.
                    // Manufacturer is renamed whatever the reply was.
                    string mfpRiso = SnmpHelper.GetResponse(@".1.3.6.1.4.1.24807.1.2.1.1.1.0", printerDevice).ToString();
                    if (mfpRiso.ToLower().Contains("riso"))
                    {
                        retStatistic = RisoStatistics.GetRisoInstance(printerDevice);
                    }
                    else
                    {
                        retStatistic = null;
                    }
                    printerDevice.Manufacturer = "Riso";
                    break;
                case "riso":
                    retStatistic = RisoStatistics.GetRisoInstance(printerDevice);
                    break;
                case "oce":
                    retStatistic = OceStatistics.GetOCEInstance(printerDevice);
                    break;
                case "pantum":
                    retStatistic = PantumStatistics.GetPantumInstance(printerDevice);
                    break;
                case "treck":
                    // Same confirm-then-relabel pattern: a reply containing the expected substring
                    // sets Manufacturer and uses the matching factory with its USB flag false.
                    string mfpTreck = SnmpHelper.GetResponse(".1.3.6.1.4.1.2699.1.2.1.2.1.1.2.1", printerDevice).ToString();
                    if (mfpTreck.ToLower().Contains("hp"))
                    {
                        printerDevice.Manufacturer = "HP";
                        retStatistic = HPStatistics.GetHPInstance(printerDevice, false);
                    }
                    else
                    {
                        retStatistic = null;
                    }
                    break;
                case "infotec":
                    retStatistic = InfotecStatistics.GetInfotectInstance(printerDevice);
                    break;
                case "sato":
                    retStatistic = SatoStatistics.GetSatotInstance(printerDevice);
                    break;
                case "bematech":
                    retStatistic = BematechStatistics.GetBematechtInstance(printerDevice);
                    break;
                case "ta_utax":
                case "utax_ta":
                    retStatistic = UtaxStatistics.GetUtaxInstance(printerDevice);
                    break;
                case "katun":
                    retStatistic = KatunStatistics.GetKatunInstance(printerDevice);
                    break;
                case "fujifilm":
                case "fuji":
                    retStatistic = FujiFilmStatistics.GetFujiFilmInstance(printerDevice);
                    break;
                // An empty token means LoadManufacturer found no separator. The device is then
                // tested as USB-attached through three vendor OIDs in a fixed order, and the first
                // match wins. Each branch creates the instance before setting Manufacturer, so the
                // factory still sees the empty token.
                case "":
                    if (CheckSamsungUSBPrinter(printerDevice))
                    {
                        retStatistic = SamsungStatistics.GetSamsungInstance(printerDevice, true);
                        printerDevice.Manufacturer = "Samsung";
                    }
                    else if (CheckHPUSBPrinter(printerDevice))
                    {
                        retStatistic = HPStatistics.GetHPInstance(printerDevice, true);
                        printerDevice.Manufacturer = "HP";
                    }
                    else if (CheckAlarisUSBPrinter(printerDevice))
                    {
                        retStatistic = AlarisStatistics.GetAlarisInstance(printerDevice, customFeatures);
                        printerDevice.Manufacturer = "Alaris";
                    }
                    else
                    {
                        // IpAddressResolved was already set above, so the message can name the
                        // resolved address.
                        throw new ManufacturerNotFoundException("Failed to get manufacturer from address: " + printerDevice.IpAddressResolved);
                    }
                    break;
                // Unlisted tokens get the same three USB checks in the same order. Only the
                // exception type and message differ from the empty-token case.
                default:
                    if (CheckSamsungUSBPrinter(printerDevice))
                    {
                        retStatistic = SamsungStatistics.GetSamsungInstance(printerDevice, true);
                        printerDevice.Manufacturer = "Samsung";
                    }
                    else if (CheckHPUSBPrinter(printerDevice))
                    {
                        retStatistic = HPStatistics.GetHPInstance(printerDevice, true);
                        printerDevice.Manufacturer = "HP";
                    }
                    else if (CheckAlarisUSBPrinter(printerDevice))
                    {
                        retStatistic = AlarisStatistics.GetAlarisInstance(printerDevice, customFeatures);
                        printerDevice.Manufacturer = "Alaris";
                    }
                    else
                    {
                        throw new ManufacturerNotHomologatedException("Manufacturer: " + printerDevice.Manufacturer + " isn't already homologated.");
                    }
                    break;
            }

            // Each probe stores its flag directly on printerDevice. GetIsColor reads Manufacturer,
            // so it must run after the switch has set the final token.
            retStatistic.GetIsColor();
            retStatistic.GetIsCopier();
            retStatistic.GetIsDuplex();
            retStatistic.GetIsFax();
            retStatistic.GetIsScan();
            
            // IsPrint is set unconditionally once an instance exists.
            printerDevice.IsPrint = true;
            // The serial is filtered twice: the base GetSerialNumber applies ClearSerialNumber,
            // and SerialSanitizer runs here as well. A subclass that overrides GetSerialNumber
            // therefore still has its serial sanitized.
            printerDevice.SerialNumber = SerialSanitizer(retStatistic.GetSerialNumber());
            // The device is passed explicitly; inside GetMacAddress the parameter shadows the
            // field of the same name.
            printerDevice.MacAddress = retStatistic.GetMacAddress(printerDevice);
            printerDevice.Location = retStatistic.GetLocation();
            printerDevice.Contact = retStatistic.GetContact();
            printerDevice.FirmwareVersion = retStatistic.GetFirmwareVersion();
            printerDevice.MibPrinterDeviceName = retStatistic.GetPrinterDeviceNamedFromMib();

            return retStatistic;
        }

        /// <summary>
        /// Trims the value, then removes every character that is not an ASCII letter, digit or
        /// space, so inner spaces survive. For example, " AB-12 3/4 " trims to "AB-12 3/4" and
        /// becomes "AB12 34". The argument must be non-null because Trim is called on it.
        /// </summary>
        internal static string SerialSanitizer(string dirtySerialNumber)
        {
            Regex regex = new Regex("(?:[^a-zA-Z0-9 ])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);
            return regex.Replace(dirtySerialNumber.Trim(), string.Empty);
        }

        /// <summary>
        /// The base class has no firmware query and returns empty. GetInstance stores whatever the
        /// chosen instance returns.
        /// </summary>
        public virtual string GetFirmwareVersion()
        {
            return string.Empty;
        }

        /// <summary>
        /// Writes the system name object with an SNMP set. GetPrinterDeviceNamedFromMib reads the
        /// same object back.
        /// </summary>
        public virtual void SetPrinterDeviceName(string name)
        {
            SnmpHelper.Set(@".1.3.6.1.2.1.1.5.0", name, printerDevice);
        }

        /// <summary>
        /// The reply may arrive as space-separated hex byte pairs. If every token is exactly two
        /// characters, each pair is parsed as a byte; otherwise the string's own default-encoding
        /// bytes are used. The bytes are decoded as UTF-8 only when some byte exceeds 127, and
        /// otherwise the raw reply is returned as is. Example: "43 C3 A9" gives bytes 0x43, 0xC3,
        /// 0xA9, which decode to "Cé".
        /// </summary>
        public virtual string GetPrinterDeviceNamedFromMib()
        {
            string printerDeviceName = SnmpHelper.GetResponse(@".1.3.6.1.2.1.1.5.0", printerDevice).ToString();

            string[] deviceStatusArray = printerDeviceName.Split(' ');

            int nCount = 0;

            foreach (string token in deviceStatusArray)
            {
                // nCount becomes 1 at the first token whose length is not 2, and the scan stops
                // there. An empty reply splits into one empty token, which also sets nCount.
                if (token.Length != 2)
                {
                    nCount += 1;
                    break;
                }
            }

            byte[] byteArray = new byte[deviceStatusArray.Length];
            int cod = -1;

            if (nCount == 0)
            {
                for (int i = 0; i < byteArray.Length; i++)
                {
                    try
                    {
                        // Tokens here are two characters long, so the parsed value always fits in
                        // the byte it is cast to.
                        cod = Convert.ToUInt16(deviceStatusArray[i], 16);
                    }
                    catch (FormatException)
                    {
                        // A non-hex pair abandons the hex path entirely: the whole array is
                        // rebuilt from the raw string, discarding any bytes already parsed.
                        byteArray = System.Text.Encoding.Default.GetBytes(printerDeviceName);
                        break;
                    }

                    byteArray[i] = (byte)cod;
                }
            }
            else
            {
                byteArray = System.Text.Encoding.Default.GetBytes(printerDeviceName);
            }

            char[] deviceDescrArray = new char[byteArray.Length];

            System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
            // Pure ASCII bytes skip decoding, and the raw reply is returned with its spaces
            // intact.
            if (IsCodePageExtended(byteArray))
            {
                // The char buffer has one slot per byte. A multi-byte UTF-8 sequence yields fewer
                // chars, so trailing slots stay '\0', and the filter below drops them.
                decoder.GetChars(byteArray, 0, byteArray.Length, deviceDescrArray, 0);

                string description = string.Empty;
                foreach (char letra in deviceDescrArray)
                {
                    // Keeps only characters above code 32, which also removes spaces. A decoded
                    // "AÇO 1" therefore comes back as "AÇO1".
                    if (letra > 32)
                    {
                        description = description + letra;
                    }
                }

                return description;
            }

            return printerDeviceName;
        }

        /// <summary>
        /// Same decoding steps as GetPrinterDeviceNamedFromMib, applied to the system location
        /// object. For example, the hex-pair reply "53 C3 A3 6F" decodes to "São".
        /// </summary>
        public virtual string GetLocation()
        {
            string loc = SnmpHelper.GetResponse(@".1.3.6.1.2.1.1.6.0", printerDevice).ToString();

            string[] locArray = loc.Split(' ');

            int nCount = 0;

            foreach (string token in locArray)
            {
                if (token.Length != 2)
                {
                    nCount += 1;
                    break;
                }
            }

            byte[] byteArray = new byte[locArray.Length];
            int cod = -1;

            if (nCount == 0)
            {
                for (int i = 0; i < byteArray.Length; i++)
                {
                    try
                    {
                        cod = Convert.ToUInt16(locArray[i], 16);
                    }
                    catch (FormatException)
                    {
                        byteArray = System.Text.Encoding.Default.GetBytes(loc);
                        break;
                    }

                    byteArray[i] = (byte)cod;
                }
            }
            else
            {
                byteArray = System.Text.Encoding.Default.GetBytes(loc);
            }

            char[] charArray = new char[byteArray.Length];

            System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
            if (IsCodePageExtended(byteArray))
            {
                decoder.GetChars(byteArray, 0, byteArray.Length, charArray, 0);

                string location = string.Empty;
                foreach (char letter in charArray)
                {
                    if (letter > 32)
                    {
                        location = location + letter;
                    }
                }

                return location;
            }

            return loc;
        }

        /// <summary>
        /// SNMP set on the object GetLocation reads. The text is written as given, with none of the
        /// hex decoding applied on read.
        /// </summary>
        public virtual void SetLocation(string strLocation)
        {
            SnmpHelper.Set(@".1.3.6.1.2.1.1.6.0", strLocation, printerDevice);
        }

        /// <summary>
        /// Same decoding steps as GetLocation, applied to the system contact object. For example,
        /// "41 C3 A7 C3 A3 6F" decodes to "Ação", while a plain ASCII reply is returned unchanged.
        /// </summary>
        public virtual string GetContact()
        {
            string rawContact = SnmpHelper.GetResponse(@".1.3.6.1.2.1.1.4.0", printerDevice).ToString();

            string[] contArray = rawContact.Split(' ');

            int nCount = 0;

            foreach (string token in contArray)
            {
                if (token.Length != 2)
                {
                    nCount += 1;
                    break;
                }
            }

            byte[] byteArray = new byte[contArray.Length];
            int cod = -1;

            if (nCount == 0)
            {
                for (int i = 0; i < byteArray.Length; i++)
                {
                    try
                    {
                        cod = Convert.ToUInt16(contArray[i], 16);
                    }
                    catch (FormatException)
                    {
                        byteArray = System.Text.Encoding.Default.GetBytes(rawContact);
                        break;
                    }

                    byteArray[i] = (byte)cod;
                }
            }
            else
            {
                byteArray = System.Text.Encoding.Default.GetBytes(rawContact);
            }

            char[] charArray = new char[byteArray.Length];

            System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
            if (IsCodePageExtended(byteArray))
            {
                decoder.GetChars(byteArray, 0, byteArray.Length, charArray, 0);

                string contact = string.Empty;
                foreach (char letter in charArray)
                {
                    if (letter > 32)
                    {
                        contact = contact + letter;
                    }
                }

                return contact;
            }

            return rawContact;
        }

        /// <summary>
        /// Any non-empty reply at the third entry of the host resources device-type column counts
        /// as a copier. An empty reply or any exception clears the flag; the returned type value
        /// itself is not examined.
        /// </summary>
        public virtual void GetIsCopier()
        {
            try
            {
                if (SnmpHelper.GetResponse(@".1.3.6.1.2.1.25.3.2.1.2.3", printerDevice).ToString() != string.Empty)
                {
                    printerDevice.IsCopier = true;
                }
                else
                {
                    printerDevice.IsCopier = false;
                }
            }
            catch
            {
                printerDevice.IsCopier = false;
            }
        }

        /// <summary>
        /// Walks a column at suffixes 1, 2, 3 and so on, and sets IsDuplex at the first value of 3,
        /// 4 or 5. The walk stops at a 0 value or at the first exception. IsDuplex is only ever set
        /// to true here, so a value already on the device stays when nothing matches. Example:
        /// replies 1 then 4 set the flag at suffix 2.
        /// </summary>
        public virtual void GetIsDuplex()
        {
            string oidBase = ".1.3.6.1.2.1.43.13.4.1.9.1.";
            int nCount = 1;
            int value = 0;
            while (true)
            {
                try
                {
                    value = SnmpHelper.GetResponseInt32(oidBase + nCount.ToString(), printerDevice);
                }
                catch
                {
                    break;
                }

                if (value == 3 || value == 4 || value == 5)
                {
                    printerDevice.IsDuplex = true;
                    return;
                }
                else if (value == 0)
                {
                    // A 0 reply is taken as the end of the rows.
                    break;
                }

                nCount += 1;
            }
        }

        /// <summary>
        /// Color is decided in stages. First, the entry at suffix 1 must parse as an integer, and
        /// any value other than "1" means color. If it is "1", suffixes 2 to 4 are read. If both
        /// stages give no color, the supply-description check below decides, except for one
        /// manufacturer token that stops at these stages.
        /// </summary>
        public virtual void GetIsColor()
        {
            bool colors = false;
            string oidBase = ".1.3.6.1.2.1.43.10.2.1.6.1.";
            int initialValue = 1;
            try
            {
                string back = SnmpHelper.GetResponse(oidBase + initialValue, printerDevice).ToString();
                // The parsed number is discarded. The call is there so that a non-numeric reply
                // throws, which reaches the outer catch and leaves colors false.
                System.Convert.ToInt32(back);
                colors = back != "1";//if supports more than 1 bit color, it's a color printer
                if (!colors)
                {//if verification fail will try another way
                    try
                    {
                        for (initialValue = 2; initialValue <= 4; initialValue++)
                        {
                            if (SnmpHelper.GetResponse(oidBase + initialValue, printerDevice).ToString() == string.Empty)
                            {
                                colors = false;
                                break;
                            }
                        }

                        // Any stop past suffix 2 counts as color. With suffix 2 non-empty and
                        // suffix 3 empty, the break leaves initialValue at 3, so colors becomes
                        // true. Only an empty suffix 2 keeps it false.
                        if (initialValue > 2)
                        {
                            colors = true;
                        }
                    }
                    catch
                    {
                        colors = false;
                    }
                }
            }
            catch
            {
                colors = false;
            }

            // For this one token the flag rests only on the checks above, and the
            // supply-description fallback is skipped.
            if (printerDevice.Manufacturer.ToLower() == "lexmark")
            {
                printerDevice.IsColor = colors;
                return;
            }
            if (colors)
            {
                printerDevice.IsColor = true;
                return;
            }

            try
            {//if previous check fail, try to get based on suplie description
                // Reads the description of supply 4, which is the OidDescriptionInitial prefix
                // plus "4". It means color when the trimmed text is longer than 3 characters,
                // lacks "black" and contains "toner", ignoring case. Example: "Cyan Toner" gives
                // true and "Black Toner" gives false.
                string back = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                printerDevice.IsColor = back.Trim().Length > 3 && back.ToLower().IndexOf("black") == -1 && back.ToLower().IndexOf("toner") > -1;
            }
            catch
            {
                printerDevice.IsColor = false;
            }
        }

        /// <summary>
        /// Same presence test as GetIsCopier, on the fourth entry of the device-type column.
        /// </summary>
        public virtual void GetIsFax()
        {
            try
            {
                if (SnmpHelper.GetResponse(@".1.3.6.1.2.1.25.3.2.1.2.4", printerDevice).ToString() != string.Empty)
                {
                    printerDevice.IsFax = true;
                }
                else
                {
                    printerDevice.IsFax = false;
                }                
            }
            catch
            {
                printerDevice.IsFax = false;
            }
        }

        /// <summary>
        /// Same presence test as GetIsCopier, on the fifth entry of the device-type column.
        /// </summary>
        public virtual void GetIsScan()
        {
            try
            {
                if (SnmpHelper.GetResponse(@".1.3.6.1.2.1.25.3.2.1.2.5", printerDevice).ToString() != string.Empty)
                {
                    printerDevice.IsScan = true;
                }
                else
                {
                    printerDevice.IsScan = false;
                }
            }
            catch
            {
                printerDevice.IsScan = false;
            }
        }

        /// <summary>
        /// Reads the general serial number object and keeps only its leading run of ASCII letters
        /// and digits.
        /// </summary>
        public virtual string GetSerialNumber()
        {
            string strSerieNumber = SnmpHelper.GetResponse(@".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            strSerieNumber = ClearSerialNumber(strSerieNumber);

            return strSerieNumber;
        }

        /// <summary>
        /// Tries the interface physical-address column for interface indexes 1, 2, 3 and 4 in turn.
        /// It returns the first value containing six hyphen-separated hex pairs. If no index
        /// matches, it returns whatever the last attempt left, which may be a non-MAC string or
        /// empty. Any exception only moves on to the next attempt.
        /// </summary>
        public virtual string GetMacAddress(PrinterDevice printerDevice)
        {
            string ret = string.Empty;
            // IsMatch searches anywhere in the string, so a longer value that contains a MAC is
            // returned whole.
            Regex regex = new Regex("([0-9a-fA-F][0-9a-fA-F]-){5}([0-9a-fA-F][0-9a-fA-F])", RegexOptions.IgnoreCase);
            try
            {
                ret = SnmpHelper.GetResponse(@".1.3.6.1.2.1.2.2.1.6.1", printerDevice).ToString().Trim();
                // A value made only of zeros, f's, hyphens and spaces is cleared. For example, "00
                // 00 00 00 00 00" and "FF-FF-FF-FF-FF-FF" both become empty, so neither is
                // reported.
                if (ret.Replace("0", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).Replace("f", string.Empty).Replace("F", string.Empty).Length == 0)
                {
                    ret = string.Empty;
                }
                // Turns "00 1A 2B 3C 4D 5E" into "00-1A-2B-3C-4D-5E", the form the pattern
                // expects.
                if (ret.IndexOf(' ') > 0)
                {
                    ret = ret.Replace(' ', '-');
                }
                if (regex.IsMatch(ret))
                {
                    return ret;
                }
                else
                {
                    // A non-empty value that is not pure hex causes the raw bytes to be
                    // re-fetched. BitConverter renders them as upper-case hyphenated pairs; bytes
                    // 0, 26, 43 give "00-1A-2B". A pure-hex value with no separators, such as
                    // "001A2B3C4D5E", is neither matched nor re-fetched.
                    if (ret.Length > 0 && !this.IsHex(ret))
                    {
                        ret = BitConverter.ToString(SnmpHelper.GetResponseArray(@".1.3.6.1.2.1.2.2.1.6.1", printerDevice) as byte[]).Trim();
                        if (regex.IsMatch(ret))
                        {
                            return ret;
                        }
                    }
                }
            }
            catch
            {
                ret = string.Empty;
            }
            // This block and the ones after it repeat the same steps, each ending on the next
            // index.
            try
            {
                ret = SnmpHelper.GetResponse(@".1.3.6.1.2.1.2.2.1.6.1", printerDevice).ToString().Trim();
                if (ret.Replace("0", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).Replace("f", string.Empty).Replace("F", string.Empty).Length == 0)
                {
                    ret = string.Empty;
                }
                if (ret.IndexOf(' ') > 0)
                {
                    ret = ret.Replace(' ', '-');
                }
                if (regex.IsMatch(ret))
                {
                    return ret;
                }
                else
                {
                    if (ret.Length > 0 && !this.IsHex(ret))
                    {
                        ret = BitConverter.ToString(SnmpHelper.GetResponseArray(@".1.3.6.1.2.1.2.2.1.6.1", printerDevice) as byte[]).Trim();
                        if (regex.IsMatch(ret))
                        {
                            return ret;
                        }
                    }
                }
            }
            catch
            {
                ret = string.Empty;
            }
            try
            {
                ret = SnmpHelper.GetResponse(@".1.3.6.1.2.1.2.2.1.6.2", printerDevice).ToString().Trim();
                if (ret.Replace("0", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).Replace("f", string.Empty).Replace("F", string.Empty).Length == 0)
                {
                    ret = string.Empty;
                }
                if (ret.IndexOf(' ') > 0)
                {
                    ret = ret.Replace(' ', '-');
                }
                if (regex.IsMatch(ret))
                {
                    return ret;
                }
                else
                {
                    if (ret.Length > 0 && !this.IsHex(ret))
                    {
                        ret = BitConverter.ToString(SnmpHelper.GetResponseArray(@".1.3.6.1.2.1.2.2.1.6.2", printerDevice) as byte[]).Trim();
                        if (regex.IsMatch(ret))
                        {
                            return ret;
                        }
                    }
                }
            }
            catch
            {
                ret = string.Empty;
            }
            try
            {
                ret = SnmpHelper.GetResponse(@".1.3.6.1.2.1.2.2.1.6.3", printerDevice).ToString();
                if (ret.Replace("0", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).Replace("f", string.Empty).Replace("F", string.Empty).Length == 0)
                {
                    ret = string.Empty;
                }
                if (ret.IndexOf(' ') > 0)
                {
                    ret = ret.Replace(' ', '-');
                }
                if (regex.IsMatch(ret))
                {
                    return ret;
                }
                else
                {
                    if (ret.Length > 0 && !this.IsHex(ret))
                    {
                        ret = BitConverter.ToString(SnmpHelper.GetResponseArray(@".1.3.6.1.2.1.2.2.1.6.3", printerDevice) as byte[]).Trim();
                        if (regex.IsMatch(ret))
                        {
                            return ret;
                        }
                    }
                }
            }
            catch
            {
                ret = string.Empty;
            }

            try
            {
                ret = SnmpHelper.GetResponse(@".1.3.6.1.2.1.2.2.1.6.4", printerDevice).ToString();
                if (ret.Replace("0", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).Replace("f", string.Empty).Replace("F", string.Empty).Length == 0)
                {
                    ret = string.Empty;
                }
                if (ret.IndexOf(' ') > 0)
                {
                    ret = ret.Replace(' ', '-');
                }
                if (regex.IsMatch(ret))
                {
                    return ret;
                }
                else
                {
                    if (ret.Length > 0 && !this.IsHex(ret))
                    {
                        ret = BitConverter.ToString(SnmpHelper.GetResponseArray(@".1.3.6.1.2.1.2.2.1.6.4", printerDevice) as byte[]).Trim();
                        if (regex.IsMatch(ret))
                        {
                            return ret;
                        }
                    }
                }
            }
            catch
            {
                ret = string.Empty;
            }

            // Reached only when no attempt returned a match.
            return ret;
        }

        /// <summary>
        /// Sends one echo request with a 5000 ms timeout. On success, description lists the status,
        /// round-trip time, echoed buffer as ASCII, TTL and don't-fragment flag, or "null" lines
        /// when options are absent. A non-success status leaves just the status name, and an
        /// exception leaves its message; both of those paths return false.
        /// </summary>
        public static bool DoPing(string ipAddress, ref string description)
        {
            // The lock is taken on the address string instance, so two calls share it only when
            // they pass the same string object.
            lock (ipAddress)
            {
                description = string.Empty;
                try
                {
                    Ping ping = new Ping();
                    PingReply reply = ping.Send(ipAddress, 5000);

                    if (reply.Status == IPStatus.Success)
                    {
                        description = reply.Status.ToString();
                        // RoundtripTime is formatted with "N" in the current culture, so 12 ms
                        // becomes "12.00" under an English culture.
                        description = description + "\r\n" + reply.RoundtripTime.ToString("N");
                        if (reply.Buffer != null)
                        {
                            description = description + "\r\n" + System.Text.Encoding.ASCII.GetString(reply.Buffer);
                        }
                        if (reply.Options != null)
                        {
                            description = description + "\r\nTtl: " + reply.Options.Ttl.ToString();
                            description = description + "\r\n" + reply.Options.DontFragment.ToString();
                        }
                        else
                        {
                            description = description + "\r\nTtl: null";
                            description = description + "\r\nnull";
                        }
                        return true;
                    }

                    description = reply.Status.ToString();
                    return false;
                }
                catch (Exception e)
                {
                    description = e.Message;
                    return false;
                }
            }
        }

        public static string ResolveDNS(string hostName)
        {
            try
            {
                switch (Uri.CheckHostName(hostName))
                {
                    case UriHostNameType.Dns:
                        return GetIpAddress(hostName);
                    case UriHostNameType.IPv6:
                        return hostName;
                    case UriHostNameType.Unknown:
                        return hostName;
                    default:
                        return hostName;
                }
            }
            catch
            {
                return Dns.GetHostEntry(hostName).AddressList[0].ToString();
            }
        }

        /// <summary>
        /// The separator is the first of space, hyphen or colon that appears after index 0; with
        /// none, the whole string is one token. Parsing stops at the first token that is not one or
        /// two hex digits, leaving later bytes as 0, and the bytes are decoded with the default
        /// encoding.
        /// </summary>
        public string HexToString (object obj)
        {
            string str = obj.ToString();
            string sep = string.Empty;
            str = str.Trim().TrimEnd().TrimStart();
            // Space takes priority over hyphen, and hyphen over colon. "41-42 43" therefore splits
            // on the space into "41-42" and "43", the first token fails the hex test, and the raw
            // string is returned.
            if (str.IndexOf(" ") > 0 || str.LastIndexOf(" ") > 0)
            {
                sep = " ";
            }
            else if (str.IndexOf("-") > 0 || str.LastIndexOf("-") > 0)
            {
                sep = "-";
            }
            else if (str.IndexOf(":") > 0 || str.LastIndexOf(":") > 0)
            {
                sep = ":";
            }

            string[] tokens = str.Split(sep.ToCharArray());
            byte[] bytes = new byte[tokens.Length];
            bool isHex = false;
            for (int i = 0; i < bytes.Length; i++)
            {
                if (this.IsHex(tokens[i]) && tokens[i].Length <= 2)
                {
                    isHex = true;
                }
                else
                {
                    break;
                }

                // Tokens longer than two hex digits, such as "ABC", are not parsed as bytes.
                bytes[i] = Convert.ToByte(tokens[i], 16); 
            }

            // isHex becomes true once the first token parses. "41 42 ZZ" therefore yields bytes
            // 0x41, 0x42, 0x00, which decode to "AB" followed by a NUL character.
            if (isHex)
            {
                return System.Text.Encoding.Default.GetString(bytes);
            }

            return str;
        }

        /// <summary>
        /// The whole string must be one run of hex digits, so an empty string fails. "ADF" returns
        /// false even though it is hex.
        /// </summary>
        public bool IsHex(string obj)
        {
            if (obj == "ADF")
            {
                return false;
            }
            return Regex.IsMatch(obj, @"\A\b[0-9a-fA-F]+\b\Z");
        }

        /// <summary>
        /// The base counter set is a single impressions counter. AddCounter ignores a total of 0 or
        /// less, so a zero reading adds nothing.
        /// </summary>
        public virtual void LoadCountersList()
        {
            Counter ct = new Counter(CounterType.Impressions);
            ct.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            AddCounter(printerDevice, ct);
        }

        /// <summary>
        /// Works in three passes over 1-based suffixes. Pass one reads descriptions until a read
        /// throws or a description is empty, adding each supply through AddSupply. The later passes
        /// map list position i to suffix i+1. That alignment holds only when the list starts empty,
        /// because an existing list is reused.
        /// </summary>
        public virtual void LoadSuppliesList()
        {
            printerDevice.SuppliesList ??= [];
            int nCount = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
				{
					object obj = SnmpHelper.GetResponse(OidDescriptionInitial + nCount.ToString(), printerDevice);					
                    
                    if (obj is string)
                    {
                        supply.Description = obj.ToString();
                        // Every "?" and "‡" becomes "ç", and "Æ" becomes "ã". For example,
                        // "Servi?o" reads "Serviço", and any literal question mark is replaced
                        // too.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (obj is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (obj as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
                            supply.Description = HexToString(obj);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }

                }
                catch
                {
                    break;
                }

                // An empty description is taken as the end of the supply rows.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                AddSupply(printerDevice, supply);
                nCount += 1;
            }

            string oidBaseColorIndex = @".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];
                // ClientControlID holds the description OID for the same suffix, written without
                // the leading dot.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidBaseColorIndex + Convert.ToString((i + 1)), printerDevice);
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString((i + 1));
            }

            string oidBaseColor = @".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];
                // A zero colorant index gets its name from keywords in the description, tested in
                // the order black, cyan, magenta, yellow, with Spanish and Portuguese forms for
                // some. Anything else becomes "NoApply". For example, "Toner Preto" becomes
                // "black".
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    try
                    {
                        // A failed read leaves ColorantValue as it was.
                        supply.ColorantValue = SnmpHelper.GetResponse(oidBaseColor + supply.ColorantIndex.ToString(), printerDevice).ToString();
                    }
                    catch
                    {
                    }
                }
            }

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                // MaxCapacity is read first and is overwritten with -2 when the unit is percent.
                // Percent supplies then take Level directly as StatusRemain instead of going
                // through CalcStatusSupply.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OidCapacity + Convert.ToString(i + 1), printerDevice);

                supply.Unit = SnmpHelper.GetResponseInt32(OidUnit + Convert.ToString(i + 1), printerDevice);
                if (supply.Unit == (int)SupplyUnit.Percent)
                {
                    supply.MaxCapacity = -2;
                }

                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OidType + Convert.ToString(i + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(OidLevel + Convert.ToString(i + 1), printerDevice);

                if (supply.Unit != (int)SupplyUnit.Percent)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    supply.StatusRemain = supply.Level;
                }

                // For any model containing "series printer", StatusRemain is taken from Level,
                // replacing the CalcStatusSupply result. Model must already hold a value when this
                // runs.
                if (printerDevice.Model.ToLower().IndexOf("series printer") > -1)
                {
                    supply.StatusRemain = supply.Level;
                }
            }
        }

        /// <summary>
        /// Needs Manufacturer to be set. It skips the manufacturer name and one following space in
        /// the model string. If both "," and ";" appear, the model is cut at the earlier one. After
        /// a few per-token rewrites, the model otherwise ends at the first space after its first
        /// digit.
        /// </summary>
        public static void LoadModelName(ref PrinterDevice printerDevice)
        {
            printerDevice.Model = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();

            int begin = printerDevice.Model.ToLower().IndexOf(printerDevice.Manufacturer.ToLower());
            if (begin > -1)
            {
                begin += printerDevice.Manufacturer.Length;
                // Skips exactly one space after the manufacturer name.
                if (printerDevice.Model.Substring(begin, 1) == " ")
                {
                    begin += 1;
                }
            }
            else
            {
                begin = 0;
            }

            int y = printerDevice.Model.IndexOf(",");
            int s = printerDevice.Model.IndexOf(";");
            int z = printerDevice.Model.IndexOf("-");
            int ending = 0;

            // Modelo estï¿½ entre "," e ";"
            if (y > -1 && s > -1)
            {
                // Example: "Acme X1,rev;2" with manufacturer "Acme" gives begin 5, and the comma
                // at 7 gives "X1".
                if (y < s)
                {
                    ending = y;
                }
                else
                {
                    ending = s;
                }

                printerDevice.Model = printerDevice.Model.Substring(begin, ending - begin);
                return;
            }

            // For this token, only the text after the first underscore is kept, and only when the
            // model has a hyphen; Manufacturer is then renamed.
            if (printerDevice.Manufacturer.ToLower().Contains("loops"))
            {
                if (z > -1)
                {
                    printerDevice.Model = printerDevice.Model.Substring(printerDevice.Model.IndexOf("_") + 1);
                    printerDevice.Manufacturer = "Toshiba";
                }
                return;
            }

            // Drops everything up to and including the six-letter token found in the model, trims
            // the rest, and sets the merged manufacturer name.
            if (printerDevice.Manufacturer.ToLower().Contains("konica"))
            {
                int n = printerDevice.Model.ToLower().IndexOf("konica");
                if (n > -1)
                {
                    printerDevice.Model = printerDevice.Model.Substring(n + 6).Trim();
                }
                printerDevice.Manufacturer = "Konica Minolta";
                return;
            }

            // Keeps the text from the first comma onward, then removes all commas and trims.
            if (printerDevice.Manufacturer.ToLower().Contains("oce"))
            {
                int d = printerDevice.Model.IndexOf(",");
                printerDevice.Model = printerDevice.Model.Substring(d);
                printerDevice.Model = printerDevice.Model.Replace(",", string.Empty).Trim();
                return;
            }

            // When the model contains both keywords, it is replaced by the full system description
            // before the digit scan.
            if (printerDevice.Model.ToLower().Contains("xerox") && printerDevice.Model.ToLower().Contains("fiery"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(OidManufacturer, printerDevice).ToString();
            }

            // Example: "Acme LX 420 Pro" gives begin 5. The first digit is at 8 and the next space
            // at 11, so the model becomes "LX 420".
            for (int d = begin; d < printerDevice.Model.Length; d++)
            {
                if ("0123456789".IndexOf(printerDevice.Model.Substring(d, 1)) > -1)
                {
                    ending = printerDevice.Model.IndexOf(" ", d);
                    if (ending == -1)
                    {
                        printerDevice.Model = printerDevice.Model.Substring(begin);
                    }
                    else
                    {
                        printerDevice.Model = printerDevice.Model.Substring(begin, ending - begin);
                    }

                    if (printerDevice.Model.Contains(";"))
                    {
                        printerDevice.Model = printerDevice.Model.Replace(";", string.Empty);
                    }
                    return;
                }
            }

            // If no digit follows begin, everything from begin is kept.
            printerDevice.Model = printerDevice.Model.Substring(begin);
            return;
        }

        /// <summary>
        /// Creates the list when it is missing. Only counters with a positive Total are added, and
        /// the return value says whether the counter was added.
        /// </summary>
        public static bool AddCounter(PrinterDevice printerDevice, Counter counter)
        {
            printerDevice.CountersList ??= [];

            if (counter.Total > 0)
            {
                printerDevice.CountersList.Add(counter);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null supplies are ignored, and the list holds at most 30 entries. Anything beyond that
        /// is dropped without notice.
        /// </summary>
        public static void AddSupply(PrinterDevice printerDevice, Supply supply)
        {
            printerDevice.SuppliesList ??= [];

            if (supply != null && printerDevice.SuppliesList.Count < 30)
            {
                printerDevice.SuppliesList.Add(supply);
            }
        }

		/// <summary>
		/// Valid means the system description can be read and contains a space or a hyphen. Any
		/// exception is logged as an error, with the full exception at debug level, and returns
		/// false.
		/// </summary>
		public static bool ValidateSnmpCredential(PrinterDevice printerDevice)
        {
            try
            {
                string sysDescr = SnmpHelper.GetResponse(OidManufacturer, printerDevice).ToString();
                if (sysDescr.IndexOf(" ") == -1)
                {
                    if (sysDescr.IndexOf("-") == -1)
                    {
                        return false;
                    }
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                ShowErrorMessage("Failed to validate SNMP Credential for " + printerDevice.Model, $"Exception: {ex}");
                return false;
            }
        }

        /// <summary>
        /// Returns the leading run of ASCII letters and digits, stopping at the first other
        /// character and keeping the original case. For example, "ab12-XY" gives "ab12".
        /// </summary>
        protected string ClearSerialNumber(string dirtySerialNumber)
        {
            string ret = string.Empty;
            for (int n = 0; n < dirtySerialNumber.Length; n++)
            {
                if ("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".LastIndexOf(dirtySerialNumber.ToUpper().Substring(n, 1)) >= 0)
                {
                    ret = ret + dirtySerialNumber.Substring(n, 1);
                }
                else
                {
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Logs the message at error level and, when one is given, the detail at debug level
        /// through the agent SDK log.
        /// </summary>
        protected static void ShowErrorMessage(string errorMessage, string debugMessage = null)
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Error(errorMessage);
            if (debugMessage != null)
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Debug(debugMessage);
            }
        }

        /// <summary>
        /// Writes the message at debug level only.
        /// </summary>
        protected static void DoMention(string message)
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(message);
        }

		/// <summary>
		/// True when the system description contains any listed number anywhere. This is a
		/// substring test, so "19200" also matches "920".
		/// </summary>
		private static bool CheckAlarisUSBPrinter(PrinterDevice printerDevice)
        {
            string modelUSBDevice = SnmpHelper.GetResponse(@"1.3.6.1.2.1.1.1.0", printerDevice).ToString();
            if (modelUSBDevice.Contains("920") ||
                modelUSBDevice.Contains("940") ||
                modelUSBDevice.Contains("1150") ||
                modelUSBDevice.Contains("1180") || 
                modelUSBDevice.Contains("1190") || 
                modelUSBDevice.Contains("1405") || 
                modelUSBDevice.Contains("1410") || 
                modelUSBDevice.Contains("1420") ||
                modelUSBDevice.Contains("1440") ||
                modelUSBDevice.Contains("2040") || 
                modelUSBDevice.Contains("2050") || 
                modelUSBDevice.Contains("2060") ||
                modelUSBDevice.Contains("2070") || 
                modelUSBDevice.Contains("2080") ||
                modelUSBDevice.Contains("2400") ||
                modelUSBDevice.Contains("2420") ||
                modelUSBDevice.Contains("2600") ||
                modelUSBDevice.Contains("2620") ||
                modelUSBDevice.Contains("2800") ||
                modelUSBDevice.Contains("2820") ||
                modelUSBDevice.Contains("2900") ||
                modelUSBDevice.Contains("3200") ||
                modelUSBDevice.Contains("3250") ||
                modelUSBDevice.Contains("3300") ||
                modelUSBDevice.Contains("3400") ||
                modelUSBDevice.Contains("3450") ||
                modelUSBDevice.Contains("3500") ||
                modelUSBDevice.Contains("4200") ||
                modelUSBDevice.Contains("4250") || 
                modelUSBDevice.Contains("4260") ||
                modelUSBDevice.Contains("4600") ||
                modelUSBDevice.Contains("4650") ||
                modelUSBDevice.Contains("4850") ||
                modelUSBDevice.Contains("5200") ||
                modelUSBDevice.Contains("5250") ||
                modelUSBDevice.Contains("5600") ||
                modelUSBDevice.Contains("5650") || 
                modelUSBDevice.Contains("5800") ||
                modelUSBDevice.Contains("5850"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same substring test against a vendor-specific OID, so "1332" would also match "332".
        /// </summary>
        private static bool CheckSamsungUSBPrinter(PrinterDevice printerDevice)
        {
            string modelUSBDevice = SnmpHelper.GetResponse(@".1.3.6.1.4.1.236.11.5.1.1.1.1.0", printerDevice).ToString();
            if (modelUSBDevice.Contains("3060") ||
				modelUSBDevice.Contains("775") ||
				modelUSBDevice.Contains("501") ||
				modelUSBDevice.Contains("6260") ||
				modelUSBDevice.Contains("4080") ||
				modelUSBDevice.Contains("4580") ||
				modelUSBDevice.Contains("4062") ||
				modelUSBDevice.Contains("332") ||
				modelUSBDevice.Contains("382") ||
				modelUSBDevice.Contains("402") ||
				modelUSBDevice.Contains("337") ||
				modelUSBDevice.Contains("387") ||
				modelUSBDevice.Contains("407") ||
				modelUSBDevice.Contains("453") ||
				modelUSBDevice.Contains("472") ||
				modelUSBDevice.Contains("5360"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Three-number substring test on a vendor OID. LoadManufacturer reads the same OID for its
        /// manufacturer key/value fields.
        /// </summary>
        private static bool CheckHPUSBPrinter(PrinterDevice printerDevice)
        {
            string modelUSBDevice = SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.1.1.7.0", printerDevice).ToString();
            if (modelUSBDevice.Contains("585") ||
				modelUSBDevice.Contains("551") ||
				modelUSBDevice.Contains("806"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as one byte exceeds 127. An empty array gives false.
        /// </summary>
        private bool IsCodePageExtended(byte[] byteArray)
        {
            bool isExtended = false;
            foreach (byte code in byteArray)
            {
                if (code > 127)
                {
                    isExtended = true;
                    break;
                }
                else
                {
                    isExtended = false;
                }
            }

            return isExtended;
        }
        /// <summary>
        /// Asks for IPv6 addresses first and returns the first one. An empty IPv6 list also throws
        /// at index 0, so that case falls back to a lookup of any family and returns its first
        /// address.
        /// </summary>
        private static string GetIpAddress(string hostName)
        {
            try
            {
                return Dns.GetHostEntry(hostName, AddressFamily.InterNetworkV6).AddressList[0].ToString();
            }
            catch (Exception)
            {
                return Dns.GetHostEntry(hostName).AddressList[0].ToString();
            }
        }

        /// <summary>
        /// Trims the start of the system description and keeps the text before the first space, or
        /// before the first hyphen when there is no space. For example, "Acme Laser 500" gives
        /// "Acme". With neither separator, Manufacturer becomes empty, which GetInstance treats as
        /// a USB device. A chain of rewrites then maps alternate tokens to one name, and each rule
        /// tests the value left by the rules before it.
        /// </summary>
        private static void LoadManufacturer(ref PrinterDevice printerDevice)
        {
            printerDevice.Manufacturer = SnmpHelper.GetResponse(OidManufacturer, printerDevice).ToString().TrimStart();

            int end = printerDevice.Manufacturer.IndexOf(" ");
            if (end == -1)
            {
                // Algumas impressoras desse fabricante sï¿½ nos retornam sem espaï¿½os. (Riso)
                end = printerDevice.Manufacturer.IndexOf("-");
                if (end == -1)
                {
                    printerDevice.Manufacturer = string.Empty;
                    return;
                }
            }

            string manufacturer = printerDevice.Manufacturer.Substring(0, end);

            #region Unificaï¿½ï¿½o de Fabricantes

            if (manufacturer.ToLower() == "network" && printerDevice.Manufacturer.ToLower().IndexOf("ricoh") > -1)
            {
                manufacturer = "Ricoh";
            }

            if (manufacturer.ToLower() == "131;crw-00552;")
            {
                manufacturer = "Xerox";
            }

            if (manufacturer.ToLower() == "impressora")
            {
                manufacturer = "Xerox";
            }

            if (manufacturer.ToLower() == "nucleus")
            {
                manufacturer = "Lexmark";
            }

            if (manufacturer.ToLower().Contains("konica"))
            {
                manufacturer = "Konica Minolta";
            }

            // These are Contains tests, not equality. Any first word holding "ip" or "bw" becomes
            // the merged name, as "Equip" would.
            if (manufacturer.ToLower().Contains("ip"))
            {
                manufacturer = "Konica Minolta";
            }

            if (manufacturer.ToLower().Contains("bw"))
            {
                manufacturer = "Konica Minolta";
            }

            if (manufacturer.ToLower() == "sp")
            {
                manufacturer = "Ricoh";
            }

            if (manufacturer.ToLower() == "gelsprinter")
            {
                manufacturer = "Ricoh";
            }

            if (manufacturer.ToLower() == "type" || manufacturer.ToLower() == "mfp")
            {
                manufacturer = "Ricoh";
            }

            // For this token the vendor OID is read as a key/value string. The text between "mfg:"
            // and the next ";" becomes the manufacturer, with "manufacturer:" as a second key. For
            // example, "MFG:Acme;MDL:X1;" gives "Acme". A missing key makes the search start -1,
            // which throws and moves to the next attempt.
            if (manufacturer.ToLower() == "hp")
            {
                printerDevice.Manufacturer = SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.1.1.7.0", printerDevice).ToString();
                try
                {
                    int posStart = printerDevice.Manufacturer.ToLower().TrimEnd().TrimStart().IndexOf("mfg:") + "mfg:".Length;
                    int posFim = printerDevice.Manufacturer.IndexOf(";", printerDevice.Manufacturer.ToLower().IndexOf("mfg:"));
                    manufacturer = printerDevice.Manufacturer.Substring(posStart, posFim - posStart).TrimEnd();

                    if (manufacturer.ToLower() == "hewlett-packard" || manufacturer.ToLower() == "hewlett packard")
                    {
                        manufacturer = "HP";
                    }
                    printerDevice.Manufacturer = manufacturer;
                    return;
                }
                catch
                {
                    try
                    {
                        int posStart = printerDevice.Manufacturer.ToLower().TrimEnd().TrimStart().IndexOf("manufacturer:") + "manufacturer:".Length;
                        int posFim = printerDevice.Manufacturer.IndexOf(";", printerDevice.Manufacturer.ToLower().IndexOf("manufacturer:"));
                        manufacturer = printerDevice.Manufacturer.Substring(posStart, posFim - posStart).TrimEnd();

                        if (manufacturer.ToLower() == "hewlett-packard" || manufacturer.ToLower() == "hewlett packard")
                        {
                            manufacturer = "HP";
                        }

                        printerDevice.Manufacturer = manufacturer;
                        return;
                    }
                    catch
                    {
                        // If both keys fail, the first space-delimited word of that reply is used,
                        // and the rules below still apply.
                        manufacturer = printerDevice.Manufacturer.Substring(0, printerDevice.Manufacturer.IndexOf(" "));
                    }
                }
            }

            // printerDevice.Manufacturer still holds the full reply at this point, so these rules
            // pair the first word with a fragment found elsewhere in it.
            if (manufacturer.ToLower() == "c" && printerDevice.Manufacturer.ToLower().Contains("mf335"))
            {
                manufacturer = "Develop";
            }

            if (manufacturer.ToLower() == "color" && printerDevice.Manufacturer.ToLower().Contains("mf30-1"))
            {
                manufacturer = "Develop";
            }

            if (manufacturer.ToLower() == "generic" && printerDevice.Manufacturer.ToLower().Contains("30c-9"))
            {
                manufacturer = "Develop";
            }

            if (manufacturer.ToLower().Contains("oce"))
            {
                manufacturer = manufacturer.Replace(",", string.Empty);
            }

            if (manufacturer.ToLower().Contains("pantum"))
            {
                manufacturer = "Pantum";
            }

            if (manufacturer.ToLower().Contains("fuji"))
            {
                manufacturer = "FUJIFILM";
            }

            if (manufacturer.ToLower().Contains("hewlett-packard"))
            {
                manufacturer = "HP";
            }

            if (manufacturer.ToLower().Contains("epson"))
            {
                manufacturer = "Epson";
            }

            // The full description held in Manufacturer is replaced by the token only here.
            printerDevice.Manufacturer = manufacturer;

            #endregion Unificaï¿½ï¿½o de Fabricantes
        }
    }
}
