using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// This class serves to read Lexmark statistics
    /// and allow to extend some functionalities.
    /// 
    /// </summary>
    public class LexmarkMX931dse : LexmarkStatistics
    {
        /// <summary>
        /// Constructor with PrinterDevice. 
        /// </summary>
        /// <param name="printerDevice">The printer to read</param>
        public LexmarkMX931dse(PrinterDevice printerDevice)
        {
            // The device is stored before logging because every override on this model reads and
            // writes through printerDevice.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// To call the appropriate GetIsCopier method
        /// for the printer model being read.
        /// </summary>
        public override void GetIsCopier()
        {
            // The capabilities are fixed for this model and never read from the device: copy,
            // duplex, fax and scan are always on, and color is always off.
            printerDevice.IsCopier = true;
        }
        /// <summary>
        /// To call the appropriate GetIsDuplex method
        /// for the printer model being read.
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        /// <summary>
        /// To call the appropriate GetIsColor method
        /// for the printer model being read.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        /// <summary>
        /// To call the appropriate GetIsFax method
        /// for the printer model being read.
        /// </summary>
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        /// <summary>
        /// To call the appropriate GetIsScan method
        /// for the printer model being read.
        /// </summary>
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        /// <summary>
        /// To call the appropriate GetFirmwareVersion method
        /// for the printer model being read.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // Builds eleven "<column 6> <column 7>" pairs for table rows 1 through 11 and
                // joins them with "¬". A caller splitting the result must use that character, so
                // changing either separator changes the stored format.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬" + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " + 
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString();
            }
            catch
            {
                // Any single failed or null read discards the whole string, since all 22 reads are
                // done inside one expression. A partial firmware list is never returned.
                return string.Empty;
            }
        }
        /// <summary>
        /// To extend the functionallity related to LoadSuppliesList
        /// for the printer model being read.
        /// It calls the method from base class get the base fields
        /// and inflate/expand with compatible fields for the current device.
        /// 
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base list must be loaded first, because the loop below only adjusts entries that
            // already exist in printerDevice.SuppliesList.
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // The checks run in order and the first match wins. A description containing
                    // both "maintenance" and "adf" is treated as the maintenance kit and reads row
                    // 1.
                    if (supply.Description.ToLower().Contains("maintenance"))
                    {
                        // The base class loads these parts as Toner. Each part is retyped here by
                        // its description, and its serial number is read from its own row of the
                        // same column, rows 1 to 5.
                        supply.Type = SupplyType.MaintenanceKitOneUnderTwentyThousandPages;
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", printerDevice).ToString();
                    }
                    else if (supply.Description.ToLower().Contains("adf"))
                    {
                        // The ADF and multipurpose kits get the same type and differ only in the
                        // row their serial number is read from. A toner whose description matches
                        // none of the three words keeps its type and serial number.
                        supply.Type = SupplyType.MaintenanceKitBetweenTwentyAndSixtyThoudandPages;
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                    }
                    else if (supply.Description.ToLower().Contains("multipurpose"))
                    {
                        supply.Type = SupplyType.MaintenanceKitBetweenTwentyAndSixtyThoudandPages;
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", printerDevice).ToString();
                    }

                }
                else if (supply.Type == SupplyType.ImagingKit || supply.Type == SupplyType.OpcKit)
                {
                    // Imaging and OPC kits keep the type the base class gave them. Only the serial
                    // number is added, chosen by description, with "imaging" checked before
                    // "cartridge".
                    if (supply.Description.ToLower().Contains("imaging"))
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                    }

                    else if (supply.Description.ToLower().Contains("cartridge"))
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", printerDevice).ToString();
                    }
                }
            }
        }
        /// <summary>
        /// To extend the functionality related to Counters.
        /// </summary>
        public override void LoadCountersList()
        {
            // The base counters are loaded first, and the scan engine then adds its own counters
            // to the same device.
            base.LoadCountersList();
            LexmarkScan lexmarkScan = new(printerDevice);
            lexmarkScan.LoadCountersList();
        }
    }
}
