/*
 * Describes a colour multifunction model to the monitor. It marks the device as duplex, colour,
 * copier, fax and scanner, builds a firmware string from two SNMP reads, and post-processes the
 * supply list that the base class loads. Counters come from three engine loaders that run one
 * after another, each writing into the same Printer.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet700ColorMFPM775 : HPStatistics
    {
        public HPLaserJet700ColorMFPM775(PrinterDevice printerDevice)
        {
            Printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
        }

        public override void GetIsDuplex()
        {
            Printer.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            Printer.IsColor = true;
        }

        public override void GetIsCopier()
        {
            Printer.IsCopier = true;
        }

        public override void GetIsFax()
        {
            Printer.IsFax = true;
        }

        public override void GetIsScan()
        {
            Printer.IsScan = true;
        }

        /// <summary>
        /// Each SNMP value goes through HexToString and loses its first two characters, and the two
        /// parts are joined with '¬', the first read before the second. A converted value shorter
        /// than two characters makes Remove throw.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Printer).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Printer).ToString()).Remove(0, 2);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply item in Printer.SuppliesList)
            {
                // The Other-to-TransferKit step runs before the Spanish-text checks below, so
                // those checks can still override it.
                if (item.Type == SupplyType.CarePack)
                    item.MaxCapacity = -3;

                if (item.Type == SupplyType.Other)
                    item.Type = SupplyType.TransferKit;

                // The part number is the last space-separated word of the description: "Cartucho
                // negro AB123C" gives "AB123C". A word containing "none" in any case, or one
                // longer than nine characters, leaves the part number empty. A description with no
                // space makes Substring throw, and the catch turns that into an empty part number
                // as well.
                try
                {
                    int lastIndex = item.Description.LastIndexOf(" ");
                    int length = (item.Description.Length - lastIndex);
                    string strFind = item.Description.Substring(lastIndex, length).Trim();

                    if (strFind.ToLower().Contains("none"))
                        strFind = "";

                    if (strFind.Length <= 9)
                    {
                        item.PartNumber = strFind;
                    }
                    else
                    {
                        item.PartNumber = string.Empty;
                    }
                }
                catch (Exception)
                {
                    item.PartNumber = string.Empty;
                }

                // These text checks override any type set earlier in the loop, including
                // TransferKit.
                if (item.Description.ToLower().Contains("kit alimentador") || item.Description.ToLower().Contains("limpiar rodillos"))
                {
                    item.Type = SupplyType.MaintenanceKit;
                }

                if (item.Description.ToLower().Contains("unidad de recogida"))
                {
                    item.Type = SupplyType.FuserUnit;
                }
            }
        }

        /// <summary>
        /// The order matters only in that each loader adds its own counters to the same Printer
        /// after the previous one.
        /// </summary>
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(Printer).LoadCountersList();

            new HPDuplexEngine(Printer).LoadCountersList();

            new HPScan(Printer).LoadCountersList();
        }
    }
}
