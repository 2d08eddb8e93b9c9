/*
 * Reuses the base LexmarkStatistics loaders and adjusts their output for this device. Supplies get
 * their serial numbers re-read by position and their types reclassified from their descriptions,
 * counters are extended by LexmarkScan, and duplex is reported as always true.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkMX722adhe : LexmarkStatistics
{
    public LexmarkMX722adhe(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        int i = 1;
        string text = ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.";
        {
            // Iterates a ToList copy so that Clear inside the loop does not break enumeration; if
            // any supply reports StatusRemain -3, the whole list is emptied and the loop stops,
            // even though supplies before it were already updated.
            foreach (Supply item in printerDevice.SuppliesList.ToList())
            {
                if (item.StatusRemain == -3)
                {
                    printerDevice.SuppliesList.Clear();
                    break;
                }

                Supply supply = item;
                string sID = text;
                // Serial numbers are read by list position (1, 2, ...), not by each supply's table
                // index.
                int num = i++;
                supply.SerialNumber = SnmpHelper.GetResponse(sID + num.ToString(), printerDevice).ToString();
                if (item.Description.ToLower().Contains("imaging unit"))
                {
                    item.Type = SupplyType.ImagingUnit;
                }

                if (item.Description.ToLower().Contains("adf"))
                {
                    item.Type = SupplyType.ADFMaintenanceKit;
                }

                // Skipped when "adf" is present, so a description containing both "adf" and
                // "maintenance" stays ADFMaintenanceKit.
                if (item.Description.ToLower().Contains("maintenance") && !item.Description.ToLower().Contains("adf"))
                {
                    item.Type = SupplyType.MaintenanceKit;
                }
            }

            return;
        }
    }

    public override void LoadCountersList()
    {
        // Loads the base counters first, then adds scan counters from LexmarkScan for the same
        // device.
        base.LoadCountersList();
        LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
        lexmarkScan.LoadCountersList();
    }
}
