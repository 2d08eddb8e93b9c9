/*
 * Reports a device with fixed capability flags: colour off, copier, fax, duplex and scan on. The
 * firmware string and supplies are read over SNMP for the device stored by the constructor, and
 * counters come from the base class with TotalPages Mono and Color zeroed. Supplies are parsed
 * from a hex byte dump by PrivateMibInfoMaintenance, falling back to the base loader on an empty
 * reply. Then the first 'fuser unit', 'laser unit' and 'ink' entries are removed, and the
 * remaining entries get types from keywords.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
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
    /// Description of MFC8712DW.
    /// </summary>
    public class MFC8712DW : BrotherStatistics
    {
        /// <summary>
        /// Constructor to object printer of the class MFC8712DW
        /// </summary>
        /// <param name="printerDevice"></param>
        public MFC8712DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }//End Method



        /// <summary>
        /// Method to get the firmware version of the printer
        /// </summary>
        /// <returns>Printer firmware version as string</returns>
        public override string GetFirmwareVersion()
        {
            // The suffix starts at 5, so the four passes below read suffixes 5, 6, 7 and 8 and
            // append each after '¬'. This gives 'F¬a¬b¬c¬d', where F is the first reply. No
            // exception is caught here, so a failed read leaves the method.
            int counter = 5;
            string oid = ".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.";
            string delimiter = "¬";
            string fm = "";

            fm = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.1240.6.5.0", printerDevice).ToString();
            for (int i = 0; i < 4; i++)
            {
                string temp = SnmpHelper.GetResponse(oid + counter.ToString(), printerDevice).ToString();
                fm = fm + delimiter + temp;
                counter++;
            }
            return (fm);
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
        
        public override void LoadSuppliesList()
        {
            string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            // On an empty or whitespace reply, the base loader fills the supplies and nothing
            // below runs.
            if (response.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[]? hexa = null;

                // Text without ff bytes is re-read as raw bytes and formatted as hyphenated hex.
                // Its 20 bytes after 01-04, 01-03 and 01-02 become 00, longest pattern first so
                // the shorter ones do not pre-empt it.
                if (!response.ToLower().Contains(" ff") && !response.ToLower().Contains("-ff"))
                {
                    response = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    response = response.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    response = response.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    response = response.Replace("01-02-20", "01-02-00");
                }

                hexa = response.Trim().Split('-');
                if (hexa.Length == 1)
                {
                    hexa = response.Trim().Split(' ');
                }

                List<byte> lstBytes = new List<byte>();
                string cleanedHexa = string.Empty;
                foreach (string strHexa in hexa)
                {
                    // Tokens containing '0x' lose their first two characters before parsing, so
                    // '0x1F' becomes '1F', byte 31. Other tokens are parsed as plain hex, and a
                    // token that is not hex throws and is rethrown.
                    if (strHexa.Contains("0x"))
                    {
                        cleanedHexa = strHexa.Remove(0, 2);
                        lstBytes.Add(Byte.Parse(cleanedHexa, System.Globalization.NumberStyles.HexNumber));
                    }
                    else
                    {
                        lstBytes.Add(Byte.Parse(strHexa, System.Globalization.NumberStyles.HexNumber));
                    }
                }

                PrivateMibInfoMaintenance privateMibInfoMaintenance = new PrivateMibInfoMaintenance(lstBytes);
                privateMibInfoMaintenance.DoParser();
                // The device gets its own copy of the parsed list, and the loops below edit that
                // copy.
                this.printerDevice.SuppliesList = new List<Supply>(privateMibInfoMaintenance.SuppliesList);

                // Removing from a List during foreach invalidates its enumerator, so each of these
                // loops breaks right after removing. Only the first entry per keyword is removed.
                foreach (var supply in this.printerDevice.SuppliesList)
                {
                    if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                    {
                        this.printerDevice.SuppliesList.Remove(supply);
                        break;
                    }
                }

                foreach (var supply in this.printerDevice.SuppliesList)
                {
                    if (supply.Description.ToLower().IndexOf("laser unit") > -1)
                    {
                        this.printerDevice.SuppliesList.Remove(supply);
                        break;
                    }
                }

                foreach (var supply in this.printerDevice.SuppliesList)
                {
                    // 'ink' matches any description containing those letters, such as 'toner/ink'.
                    if (supply.Description.ToLower().IndexOf("ink") > -1)
                    {
                        this.printerDevice.SuppliesList.Remove(supply);
                        break;
                    }
                }

                // The two checks are separate, so a description containing both 'laser' and 'pf'
                // ends as PFKit_MP. Entries matching neither keep their type.
                foreach (var supply in this.printerDevice.SuppliesList)
                {
                    if (supply.Description.ToLower().Contains("laser"))
                    {
                        supply.Type = SupplyType.Laser;
                    }

                    if (supply.Description.ToLower().Contains("pf"))
                    {
                        supply.Type = SupplyType.PFKit_MP;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // With no break and no removal, every TotalPages counter in the live list is zeroed.
            foreach (var counter in this.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPages)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
    }//End Class
}//End Namespace
