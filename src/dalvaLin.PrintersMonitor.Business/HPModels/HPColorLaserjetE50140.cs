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
    /// <summary>
    /// Capabilities are fixed for this model instead of being read from the device.
    /// </summary>
    public class HPColorLaserjetE50140 : HPStatistics
    {
        public HPColorLaserjetE50140(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = false;
        }

        public override void GetIsFax()
        {
            bx.IsFax = false;
        }

        public override void GetIsColor()
        {
            bx.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = false;
        }

        /// <summary>
        /// Joins the two firmware parts with '¬'; Remove(0,2) drops the first two characters of
        /// each decoded value.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            //Return format: Major Version¬Minor Version
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", bx).ToString()).Remove(0,2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", bx).ToString()).Remove(0, 2);
        }

        /// <summary>
        /// The default HP counters are loaded first, then the job counters below are added to them.
        /// </summary>
        public override void LoadCountersList()
        {
            new HPDefaultModel(bx).LoadCountersList();

            //Counters            
            // print
            Counter counterPrint = new Counter(CounterType.TotalB);
            counterPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", bx);
            // Only Total is read; Mono and Color are always set to zero for these job counters.
            counterPrint.Color = 0;
            counterPrint.Mono = 0;
            Statistic.AddCounter(bx, counterPrint);
            //copy
            Counter counterCopy = new Counter(CounterType.Total_Legal);
            counterCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", bx);
            counterCopy.Color = 0;
            counterCopy.Mono = 0;
            Statistic.AddCounter(bx, counterCopy);
            // printed_faxes
            Counter counterPrintedFaxes = new Counter(CounterType.Total_A5);
            counterPrintedFaxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", bx);
            counterPrintedFaxes.Color = 0;
            counterPrintedFaxes.Mono = 0;
            Statistic.AddCounter(bx, counterPrintedFaxes);
            // transmitted_faxes
            Counter counterTransmittedFaxes = new Counter(CounterType.Total_A4);
            counterTransmittedFaxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", bx);
            counterTransmittedFaxes.Color = 0;
            counterTransmittedFaxes.Mono = 0;
            Statistic.AddCounter(bx, counterTransmittedFaxes);
            //Total Sheets B/W
            Counter TotalSheetsBW = new Counter(CounterType.TotalSheetsBW);
            TotalSheetsBW.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", bx);
            TotalSheetsBW.Color = 0;
            TotalSheetsBW.Mono = 0;
            Statistic.AddCounter(bx, TotalSheetsBW);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList(); 

            //Fill part numbers
            foreach (Supply supply in bx.SuppliesList)
            {
                supply.PartNumber = GetPartNumber(supply);
            }
        }

        /// <summary>
        /// The part number is the text after "hp" in the description, with three characters removed
        /// (the "hp" plus one separator). A description without "hp" throws inside the try, and an
        /// empty string is returned.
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
                // Descriptions containing "none" give no part number.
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
