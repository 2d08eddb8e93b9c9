/*
 * Reports a device whose capability flags are fixed values: colour off, copier, fax, duplex and
 * scan on. Firmware, supplies and counters are read over SNMP for the device stored by the
 * constructor. LoadSuppliesList reads one OID as a hex byte dump and hands the bytes to
 * PrivateMibInfoMaintenance to build the supply list, falling back to the base loader when that
 * OID is empty. It then drops some entries and copies StatusRemain into Level for others matched
 * by keywords in several languages. LoadCountersList lets the base class build the counters, then
 * zeroes Mono and Color of the TotalPages counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Description of MFC8512DN.
    /// </summary>
    public class MFC8512DN : BrotherStatistics
    {
        /// <summary>
        /// Constructor to object printer of the class MFC8512DN
        /// </summary>
        /// <param name="printerDevice"></param>
        public MFC8512DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Copier feature
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Fax feature
        /// </summary>
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Color feature
        /// </summary>
        public override void GetIsColor()
        {
            // Set to false without asking the device. The other Get* overrides here likewise
            // assign fixed values.
            this.printerDevice.IsColor = false;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Duplex feature
        /// </summary>
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }//End Method

        /// <summary>
        /// Overrides method which sets printer to support Scan feature
        /// </summary>

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }//End Method       

        /// <summary>
        /// Method to get the firmware version of the printer
        /// </summary>
        /// <returns>Printer firmware version as string</returns>
        public override string GetFirmwareVersion()
        {
            // Any exception while reading or trimming the four values makes the method return
            // string.Empty instead of a partial result.
            try
            {
                // Model Code (PresentModelCode, MFC-8512DN)
                string iTemp = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", printerDevice));
                // Keeps the text after '=' minus one more character, turns quotes into spaces and
                // trims. For 'X = "1.04"', '=' is at 2, Substring(4) gives '"1.04"', and the
                // result is '1.04'. With no '=', IndexOf gives -1 and only the first character is
                // dropped.
                iTemp = iTemp.Substring(iTemp.IndexOf('=') + 2).Replace('"', ' ').Trim();

                // Firmware version main (PresentMainVersion, 1.04)
                string versionMain = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", printerDevice));
                versionMain = versionMain.Substring(versionMain.IndexOf('=') + 2).Replace('"', ' ').Trim();

                // Firmware version second (PresentMainVersion, 1.02)
                string versionSub = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", printerDevice));
                versionSub = versionSub.Substring(versionSub.IndexOf('=') + 2).Replace('"', ' ').Trim();

                // Firmware creation date
                string creationdate = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", printerDevice));
                creationdate = creationdate.Substring(creationdate.IndexOf('=') + 2).Replace('"', ' ').Trim();
                // Joins model and main version with a space, main and second version with '¬',
                // then a space and the creation value, e.g. 'X 1.04¬1.02 D'.
                return (iTemp + " " + versionMain + "¬" + versionSub + " " + creationdate);
            }
            catch
            {
                return string.Empty;
            }
        }//End Method     
        
        public override void LoadSuppliesList()
        {
            // The dump is read as text first. An empty or whitespace-only reply hands the whole
            // job to the base loader and skips every filtering step below.
            string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            if (response.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[]? hexa = null;

                // When the text shows no ' ff' or '-ff', the OID is re-read as raw bytes and
                // formatted by BitConverter as hyphen-separated hex such as '01-04-20-20'. The
                // replacements turn 20 bytes following 01-04, 01-03 and 01-02 into 00. Longest
                // patterns go first: running '01-04-20' first would change only the first 20 of
                // '01-04-20-20-20', and the longer pattern would then no longer match.
                if (!response.ToLower().Contains(" ff") && !response.ToLower().Contains("-ff"))
                {
                    response = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    response = response.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    response = response.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    response = response.Replace("01-02-20", "01-02-00");
                }

                // Hyphen-separated text splits into byte tokens. Text with no hyphen yields one
                // element, so it is split on spaces instead; '01 04 FF' gives three tokens.
                hexa = response.Trim().Split('-');
                if (hexa.Length == 1)
                {
                    hexa = response.Trim().Split(' ');
                }

                List<byte> lstBytes = new List<byte>();

                foreach (string strHexa in hexa)
                {
                    // Each token must be plain hex. Any other token, including an empty one from
                    // doubled spaces, throws, and the exception leaves the method through the
                    // rethrow.
                    lstBytes.Add(Byte.Parse(strHexa, System.Globalization.NumberStyles.HexNumber));

                }

                // DoParser runs before SuppliesList is read, and the device then holds the
                // parser's own list.
                PrivateMibInfoMaintenance privateMibInfoMaintenance = new PrivateMibInfoMaintenance(lstBytes);
                privateMibInfoMaintenance.DoParser();
                this.printerDevice.SuppliesList = privateMibInfoMaintenance.SuppliesList;
            }
            catch
            {
                throw;
            }

            // Iterating over a ToList copy lets Remove run inside the loop without invalidating
            // the enumerator, so every matching entry is removed, not just the first. The checks
            // are separate ifs, so one description can match several, and the last matching Type
            // assignment wins.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                if (supply.Description.ToLower().Contains("toner/ink") || supply.Description.ToLower().Contains("laser unit") || supply.Description.ToLower().Contains("fuser unit"))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }
                // Drum, toner and fuser descriptions are matched by words in several languages.
                // Each match copies StatusRemain into Level.
                if (supply.Description.ToLower().Contains("drum") || supply.Description.ToLower().Contains("tambor") || supply.Description.ToLower().Contains("trommel") || supply.Description.ToLower().Contains("bęben") || supply.Description.ToLower().Contains("tamburo") || supply.Description.ToLower().Contains("tambouriner") || supply.Description.ToLower().Contains("druma"))
                {
                    supply.Level = supply.StatusRemain;
                }
                if (supply.Description.ToLower().Contains("toner") || supply.Description.ToLower().Contains("virador") || supply.Description.ToLower().Contains("tòner"))
                {
                    supply.Level = supply.StatusRemain;
                }
                if (supply.Description.ToLower().Contains("fuser") || supply.Description.ToLower().Contains("fusor") || supply.Description.ToLower().Contains("utrwalacz") || supply.Description.ToLower().Contains("fusore"))
                {
                    supply.Level = supply.StatusRemain;
                }
                if (supply.Description.ToLower().Contains("laser") || supply.Description.ToLower().Contains("láser") || supply.Description.ToLower().Contains("léasair"))
                {
                    supply.Type = SupplyType.Laser;
                    supply.Level = supply.StatusRemain;
                }
                if (supply.Description.ToLower().Contains("pf kit mp") || supply.Description.ToLower().Contains("kit pf mp"))
                {
                    supply.Type = SupplyType.PFKit_MP;
                    supply.Level = supply.StatusRemain;
                }
                if (supply.Description.ToLower().Contains("pf kit 1") || supply.Description.ToLower().Contains("kit pf 1"))
                {
                    supply.Type = SupplyType.PFKit_MP;
                    supply.Level = supply.StatusRemain;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Because of the break, only the first TotalPages counter in the list is zeroed.
            base.LoadCountersList();

            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.TotalPages)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                    break;
                }
            }
        }

    }//End Class
}//End Namespace
