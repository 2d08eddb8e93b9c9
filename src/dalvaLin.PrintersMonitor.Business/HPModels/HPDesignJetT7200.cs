/*
 * Describes another HP DesignJet model. It is colour only, with no copy, fax, duplex or scan. Its
 * firmware string is joined from two SNMP values and its serial number is trimmed. Supplies from
 * the base load are filtered and relabelled, with part numbers parsed from bracketed text and
 * three supply indexes given fixed colorant names. Counters come from the base class first and
 * then from the plotter engine.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignJetT7200 : HPStatistics
    {
        public HPDesignJetT7200(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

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
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Each SNMP reply goes through HexToString and loses its first two characters. The two
            // results are joined with "¬", the value ending in 5.0 first.
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2) + "¬" +
                HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
        }

        public override string GetSerialNumber()
        {
            return base.GetSerialNumber().Trim();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // A copy is enumerated so that entries can leave SuppliesList mid-loop. A removed
            // "part 2" entry is still updated below, but it is no longer in the list.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                if (supply.Description.ToLower().Contains("part 2"))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }

                // Lowercases the description and cuts it at the first "part". A description
                // without "part" is kept whole, but lowercased.
                supply.Description = supply.Description.ToLower().Split("part")[0];
                supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                supply.MaxCapacity = -2;

                if (supply.ClientControlID.Contains("1.3.6.1.2.1.43.11.1.1.6.1.5"))
                {
                    supply.ColorantValue = "MatteBlack";
                }
                if (supply.ClientControlID.Contains("1.3.6.1.2.1.43.11.1.1.6.1.7"))
                {
                    supply.ColorantValue = "DarkGray";
                }
                if (supply.ClientControlID.Contains("1.3.6.1.2.1.43.11.1.1.6.1.11"))
                {
                    supply.ColorantValue = "Gray";
                }
            }
        }

        /// <summary>
        /// When the description contains "hp", returns the text from two characters after the first
        /// "(", with ")" turned into spaces and the result trimmed. With no "(" the result starts
        /// at the second character.
        /// </summary>
        private string GetPartNumberOnSupply(string description)
        {
            if (description.ToLower().ToLower().Contains("hp"))
            {
                return description.Substring(description.IndexOf("(") + 2)
                    .Replace(")", " ")
                    .Trim();
            }
            else
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            new HPPlotterEngine(printerDevice).LoadCountersList();
        }
    }
}
