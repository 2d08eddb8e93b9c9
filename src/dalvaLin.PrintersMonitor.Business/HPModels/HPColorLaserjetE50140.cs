/*
 * Statistics reader for the HP Color LaserJet E50140. It answers the capability questions with
 * fixed values instead of querying the device. The firmware version and the extra counters come
 * from HP-specific SNMP values read through SnmpHelper. Counter loading first delegates to
 * HPDefaultModel and then adds five more totals. Supply loading reuses the base list and fills in
 * part numbers taken from each supply's description text.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserjetE50140 : HPStatistics
    {
        public HPColorLaserjetE50140(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability overrides set constant flags on printerDevice without any SNMP request,
        /// so the result is the same for every device handled by this class.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// Two SNMP values are read. Each passes through the inherited HexToString and has its
        /// first two characters removed, and the results are joined with "¬" as the separator.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            //Return format: Major Version¬Minor Version
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0,2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
        }

        public override void LoadCountersList()
        {
            // A separate HPDefaultModel for the same device loads its counters first; the SNMP
            // counters below are then added to the same device's statistics.
            new HPDefaultModel(printerDevice).LoadCountersList();

            //Counters            
            // print
            Counter counterPrint = new Counter(CounterType.TotalB);
            // Only Total is filled from SNMP for these counters; Color and Mono are set to 0. Each
            // value is filed under the CounterType chosen here.
            counterPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice);
            counterPrint.Color = 0;
            counterPrint.Mono = 0;
            Statistic.AddCounter(printerDevice, counterPrint);
            //copy
            Counter counterCopy = new Counter(CounterType.Total_Legal);
            counterCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice);
            counterCopy.Color = 0;
            counterCopy.Mono = 0;
            Statistic.AddCounter(printerDevice, counterCopy);
            // printed_faxes
            Counter counterPrintedFaxes = new Counter(CounterType.Total_A5);
            counterPrintedFaxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice);
            counterPrintedFaxes.Color = 0;
            counterPrintedFaxes.Mono = 0;
            Statistic.AddCounter(printerDevice, counterPrintedFaxes);
            // transmitted_faxes
            Counter counterTransmittedFaxes = new Counter(CounterType.Total_A4);
            counterTransmittedFaxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice);
            counterTransmittedFaxes.Color = 0;
            counterTransmittedFaxes.Mono = 0;
            Statistic.AddCounter(printerDevice, counterTransmittedFaxes);
            //Total Sheets B/W
            Counter TotalSheetsBW = new Counter(CounterType.TotalSheetsBW);
            TotalSheetsBW.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice);
            TotalSheetsBW.Color = 0;
            TotalSheetsBW.Mono = 0;
            Statistic.AddCounter(printerDevice, TotalSheetsBW);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList(); 

            //Fill part numbers
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Runs after base.LoadSuppliesList so the list is already populated; an empty
                // string is stored whenever no part number can be extracted.
                supply.PartNumber = GetPartNumber(supply);
            }
        }

        /// <summary>
        /// Keeps the text from the first case-insensitive "hp" onward and drops its first three
        /// characters ("hp" plus one separator). Example: "Black Cartridge HP CF360A" becomes "HP
        /// CF360A" and then "CF360A".
        /// </summary>
        private string GetPartNumber(Supply supply)
        {
            try
            {
                String str = supply.Description;
                int index = str.ToLower().IndexOf("hp");
                str = str.Substring(index, str.Length - index);
                if (str.ToLower().Contains("hp"))
                {
                    str = str.Substring(3);
                }
                // A remaining "none" anywhere in the text, in any case, yields an empty part
                // number.
                if (str.ToLower().Contains("none"))
                {
                    return string.Empty;
                }
                return str;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
