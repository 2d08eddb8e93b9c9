/*
 * Reports a device with fixed capability flags: colour off, copier, fax, duplex and scan on.
 * Counters come from the base class, with Mono and Color of TotalPages zeroed. Supplies are parsed
 * from a hex byte dump read over SNMP, and an empty reply falls back to the base loader. Otherwise
 * the bytes go through PrivateMibInfoMaintenance, and entries mentioning 'fuser unit', 'ink' or
 * 'laser unit' are dropped before the list is stored on the device.
 */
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
    /// Description of MFC8520DN.
    /// </summary>
    public class MFC8520DN : BrotherStatistics
    {
        /// <summary>
        /// Constructor to object printer of the class MFC8520DN
        /// </summary>
        /// <param name="printerDevice"></param>
        public MFC8520DN(PrinterDevice printerDevice)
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

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // There is no break, so every TotalPages counter is zeroed. The live list can be
            // enumerated directly because nothing is removed from it.
            foreach (var counter in this.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPages)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
        public override void LoadSuppliesList()
        {
            string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            // On an empty or whitespace reply, the base loader fills the supplies and the dump
            // parsing is skipped.
            if (response.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[]? hexa = null;

                // Text without an ff byte is re-read as raw bytes and formatted as hyphenated hex.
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
                // One element means the text had no hyphens, so spaces are used as separators,
                // e.g. '01 04 FF' gives three tokens.
                if (hexa.Length == 1)
                {
                    hexa = response.Trim().Split(' ');
                }

                List<byte> lstBytes = new List<byte>();

                foreach (string strHexa in hexa)
                {
                    lstBytes.Add(Byte.Parse(strHexa, System.Globalization.NumberStyles.HexNumber));

                }

                PrivateMibInfoMaintenance privateMibInfoMaintenance = new PrivateMibInfoMaintenance(lstBytes);
                privateMibInfoMaintenance.DoParser();
                // The device gets a copy of the parsed list, so the loop below enumerates the copy
                // while removing from the parser's list. The enumerator stays valid and every
                // matching entry goes, not just the first.
                this.printerDevice.SuppliesList = new List<Supply>(privateMibInfoMaintenance.SuppliesList);

                foreach (var supply in this.printerDevice.SuppliesList)
                {
                    if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                    {
                        privateMibInfoMaintenance.SuppliesList.Remove(supply);
                    }

                    // 'ink' matches any description containing those letters, including
                    // 'toner/ink'.
                    if (supply.Description.ToLower().IndexOf("ink") > -1)
                    {
                        privateMibInfoMaintenance.SuppliesList.Remove(supply);
                    }

                    if (supply.Description.ToLower().IndexOf("laser unit") > -1)
                    {
                        privateMibInfoMaintenance.SuppliesList.Remove(supply);
                    }
                }

                // The copy is replaced by the parser's filtered list, so the device ends up
                // holding that list itself.
                this.printerDevice.SuppliesList = privateMibInfoMaintenance.SuppliesList;
            }
            catch
            {
                throw;
            }
        }
    }//End Class
}//End Namespace
