/*
 * Gathers model data for one printer: capability flags are fixed, and firmware text comes from
 * thirteen SNMP value pairs. A private-supplies engine loads the supplies, which then get serials
 * from an NPAP query matched by position. Counters come from the base load followed by the scan
 * engine.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXM9165 : LexmarkStatistics
    {

        public LexmarkXM9165(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            string oidRX = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string oidTX = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            string firmWare = string.Empty;

            int numberOfElements = 13;
            // Builds "A B¬C D¬..." from indices 1 to 13, adding ¬ only between pairs; nothing
            // catches here, so a failing query propagates to the caller instead of yielding an
            // empty string.
            for (int i = 1; i <= numberOfElements; i++)
            {
                firmWare += SnmpHelper.GetResponse(oidRX + i.ToString(), printerDevice).ToString() + " " + SnmpHelper.GetResponse(oidTX + i.ToString(), printerDevice).ToString();
                if (i != numberOfElements)
                {
                    firmWare += "¬";                 
                }
            }

            return firmWare;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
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
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {

            // The base supply load is not called; this engine fills SuppliesList, which must be
            // populated before NPAP serials are mapped onto it by index.
            LexmarkGetPrivateSupplies lexmarkGetPrivateSupplies = new(printerDevice);
            lexmarkGetPrivateSupplies.LoadSuppliesList();

            GetNpapSerialSupplies(printerDevice);

            foreach (var item in printerDevice.SuppliesList)
            {
                // Serials under three characters, such as "0", are cleared; later type checks
                // override earlier ones when a description matches several phrases.
                if (item.SerialNumber.Length < 3)
                {
                    item.SerialNumber = string.Empty;
                }
                if (item.Description.ToLower().Contains("maintenance"))
                {
                    item.Type = SupplyType.Kit;
                }
                if (item.Description.ToLower().Contains("separator roll"))
                {
                    item.Type = SupplyType.AdfKit;
                }
                if (item.Description.ToLower().Contains("hole punch box"))
                {
                    item.Type = SupplyType.PunchBoxPunchScrapContainer;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            LexmarkScan lexmarkScan = new(printerDevice);
            lexmarkScan.LoadCountersList();

        }

        /// <summary>
        /// An NPAP failure is swallowed and leaves an empty list, which only matches an empty
        /// supplies list and so changes nothing. Serials are copied only when both counts are
        /// equal, from position i to supply i. Only values other than "0" and longer than three
        /// characters replace the existing serial.
        /// </summary>
        private static void GetNpapSerialSupplies(PrinterDevice printerDevice)
        {
            List<string> serialNumbers = new();
            try
            {
                NpapHelper npap = new(printerDevice.IpAddressResolved);
                npap.LoadSuppliesSerialNumber();
                serialNumbers = npap.SuppliesSerialNumbers;
            }
            catch { }

            if (serialNumbers.Count == printerDevice.SuppliesList.Count)
            {
                for (int i = 0; i < serialNumbers.Count; i++)
                {
                    if (!serialNumbers[i].Equals("0") && serialNumbers[i].Length > 3)
                    {
                        printerDevice.SuppliesList[i].SerialNumber = serialNumbers[i];
                    }
                }
            }
        }

    }

}
